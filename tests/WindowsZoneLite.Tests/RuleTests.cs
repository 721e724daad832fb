/*
 * These tests drive Player in the test process. Stand fills the static GameData with Window
 * wrappers around a Desktop's real xlogo windows and puts a Pad on the first one. Tick saves every
 * last position and then runs one Act. Pad keeps the buttons the test sets and records which
 * animation ended. Because GameData is shared, Stand resets it each time, and the tests depend on
 * running one after another.
 */
namespace WindowsZoneLite
{
    using System.Collections.ObjectModel;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using ManagedWinapi.Windows;
    using Xunit;

    /// <summary>
    /// The rules the jobs rest on, in this process, with real X windows as the game's windows.
    /// </summary>
    public class RuleTests
    {
        /// <summary>
        /// The floor spans x 100 to 500, with its top at 600 and its bottom at 700.
        /// </summary>
        static readonly Rectangle floor = new Rectangle(100, 600, 400, 100);

        /// <summary>
        /// A player whose buttons the test sets instead of the keyboard.
        /// </summary>
        class Pad : Player
        {
            public int ended = -1;

            /// <summary>
            /// This is left empty so that buttons written into mycontroller stay as the test set
            /// them.
            /// </summary>
            public override void UpdateControllerData()
            {
            }

            public override void AnimationEnded(int anim)
            {
                ended = anim;
            }
        }

        static Pad NewPad()
        {
            // The physics values are set here rather than read from the ini. Only the animations
            // come from sonic.ini in the output folder.
            return new Pad() { gravity = 0.21875m, jumpspeed = 6.5m, topspeed = 6, acceleration = 0.046875m, deceleration = 0.5m, brakes = 0.5m, animationset = Animation.FromINI(Path.Combine(Desktop.Folder, "sonic.ini")) };
        }

        /// <summary>
        /// A new player standing at x on the desktop's first window; the desktop's windows are the
        /// game's.
        /// </summary>
        static Pad Stand(Desktop desktop, int x)
        {
            // Sounds are turned off here, so no "sound:" lines are printed in this process.
            GameData.playsounds = false;
            GameData.screenbounds = Desktop.Screen;
            // The list is cleared so windows left over from an earlier test are not part of this
            // game.
            GameData.hwnds.Clear();
            foreach (SystemWindow window in desktop.Platforms)
            {
                GameData.hwnds.Add(new Window(window));
            }
            Pad pad = NewPad();
            GameData.p1 = pad;
            pad.X = x;
            pad.Bottom = GameData.hwnds[0].Top;
            // Setting lastpos equal to Bounds means the first tick sees no movement of the player.
            pad.lastpos = pad.Bounds;
            pad.ground = true;
            pad.objectstand = GameData.hwnds[0];
            return pad;
        }

        /// <summary>
        /// One timer tick, as Form1 runs it but for reading the real windows' places.
        /// </summary>
        static Pad Tick(Pad pad)
        {
            foreach (Window window in GameData.hwnds)
            {
                // Tick does not reread curbnds from X, so tests that need a window elsewhere set
                // curbnds and lastpos themselves, as at 864 and 952.
                window.lastpos = window.Bounds;
            }
            pad.lastpos = pad.Bounds;
            pad.Act();
            return pad;
        }

        [Fact]
        public void AnimateEndRules()
        {
            Animation.Frame frame = new Animation.Frame(new Bitmap(1, 1), 1, Point.Empty, Rectangle.Empty);
            Pad pad = new Pad() { animationset = new Collection<Animation>() {
                new Animation(new[] { frame, frame }, Animation.EndType.DoNothing, 0),
                new Animation(new[] { frame, frame, frame }, Animation.EndType.Loop, 1),
                new Animation(new[] { frame, frame }, Animation.EndType.GoTo, 1),
                new Animation(new[] { frame, frame }, Animation.EndType.Call, 0) } };
            // Each animation starts at its last frame. DoNothing (0) stays at frame 1. Loop (1)
            // returns to frame 1, its third argument. GoTo (2) moves to animation 1, frame 0. Call
            // (3) stays on its last frame and passes 3 to AnimationEnded.
            int[][] after = { new[] { 0, 1 }, new[] { 1, 1 }, new[] { 1, 0 }, new[] { 3, 1 } };
            for (int anim = 0; anim < 4; anim++)
            {
                pad.animnum = anim;
                pad.framenum = pad.CurrentAnimation.FrameCount - 1;
                pad.Animate();
                Assert.Equal(after[anim], new[] { pad.animnum, pad.framenum });
            }
            Assert.Equal(3, pad.ended);
        }

        [Fact]
        public void BoundsImageBoundsAndLeftMirrorFacingLeft()
        {
            // The frame is 40×20, with the point (5, 20) and the box LTRB(2, 0, 12, 20).
            Animation.Frame frame = new Animation.Frame(new Bitmap(40, 20), 1, new Point(5, 20), Rectangle.FromLTRB(2, 0, 12, 20));
            Pad pad = new Pad() { animationset = new Collection<Animation>() { new Animation(new[] { frame }, Animation.EndType.DoNothing, 0) } };
            pad.X = 100;
            pad.Y = 50;
            // At X = 100 and Y = 50, Left is 100 − 5 + 2 = 97, Right is 100 − 5 + 12 = 107, and
            // Top is 50 − 20 = 30. The image starts at (95, 30).
            Assert.Equal(Rectangle.FromLTRB(97, 30, 107, 50), pad.Bounds);
            Assert.Equal(new Rectangle(95, 30, 40, 20), pad.ImageBounds);
            pad.facingright = false;
            // Facing left mirrors the frame around X: the box runs from 100 + 5 − 12 = 93 to 103,
            // and the image from 100 + 5 − 40 = 65.
            Assert.Equal(Rectangle.FromLTRB(93, 30, 103, 50), pad.Bounds);
            Assert.Equal(new Rectangle(65, 30, 40, 20), pad.ImageBounds);
            pad.Left = 200;
            Assert.Equal(200, pad.Bounds.Left);
        }

        [Fact]
        public void CheckCollisionFindsTheSideCrossedAndSkipsHiddenAndMinimisedWindows()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                Pad pad = Stand(desktop, 300);
                // The player's bounds are X-16..X+16 and Y-40..Y.
                System.Func<int, int, int, int, Side[]> hits = (lastx, lasty, x, y) =>
                {
                    pad.X = lastx;
                    pad.Y = lasty;
                    pad.lastpos = pad.Bounds;
                    pad.X = x;
                    pad.Y = y;
                    return pad.CheckCollision().Select(c => c.CollisionSide).ToArray();
                };
                // Moving from Y 600 to 605 takes the player's bottom across the floor's top, so
                // the Top side is hit. The next lines cross the bottom (700), the left edge (100)
                // and the right edge (500) in the same way.
                Assert.Equal(new[] { Side.Top }, hits(300, 600, 300, 605));
                Assert.Equal(new[] { Side.Bottom }, hits(300, 740, 300, 735));
                Assert.Equal(new[] { Side.Left }, hits(84, 650, 90, 650));
                Assert.Equal(new[] { Side.Right }, hits(516, 650, 510, 650));
                // Only the game's copy of the window moves, to the screen's left edge. A crossing
                // of its left side that starts off the screen is then expected to find nothing.
                GameData.hwnds[0].curbnds.X = GameData.hwnds[0].lastpos.X = Desktop.Screen.Left;
                Assert.Empty(hits(-20, 650, -10, 650));
                // Setting WM_STATE to 3 makes the real window read as minimised, and removing it
                // restores the hit. Unmapping the window then makes it read as hidden.
                System.Diagnostics.Process.Start("xprop", "-id " + desktop.Platforms[0].HWnd + " -f WM_STATE 32c -set WM_STATE 3").WaitForExit();
                Assert.Empty(hits(300, 600, 300, 605));
                System.Diagnostics.Process.Start("xprop", "-id " + desktop.Platforms[0].HWnd + " -remove WM_STATE").WaitForExit();
                Assert.Equal(new[] { Side.Top }, hits(300, 600, 300, 605));
                Desktop.Xdotool("windowunmap --sync " + desktop.Platforms[0].HWnd);
                Assert.Empty(hits(300, 600, 300, 605));
            }
        }

        [Fact]
        public void StandingPastAnEdgeBalances()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                Assert.Equal((int)Player.Animations.Stand, Tick(Stand(desktop, 300)).animnum);
                // With X at the floor's right edge (500), half of the body (X ± 16) hangs past it.
                // Balance1 is expected there, and Balance2 at the left edge.
                Assert.Equal((int)Player.Animations.Balance1, Tick(Stand(desktop, floor.Right)).animnum);
                Assert.Equal((int)Player.Animations.Balance2, Tick(Stand(desktop, floor.Left)).animnum);
            }
        }

        [Fact]
        public void GroundRules()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                Pad pad = Stand(desktop, 300);
                pad.xspeed = -10;
                pad.mycontroller.ButtonsHeld.Right = true;
                Tick(pad);
                Assert.Equal((int)Player.Animations.Brake, pad.animnum);
                // Holding against motion brakes: −10 + 0.5 (deceleration) = −9.5.
                Assert.Equal(-9.5m, pad.xspeed);

                pad = Stand(desktop, 300);
                pad.xspeed = 0.5m;
                pad.mycontroller.ButtonsHeld.Down = true;
                Tick(pad);
                Assert.Equal((int)Player.Animations.Duck, pad.animnum);
                // Down at a low speed (0.5) ducks and stops the player. Down at 3 rolls instead,
                // leaving 2.75 after one tick.
                Assert.Equal(0, pad.xspeed);

                pad = Stand(desktop, 300);
                pad.xspeed = 3;
                pad.mycontroller.ButtonsHeld.Down = true;
                Tick(pad);
                Assert.True(pad.rolling);
                Assert.Equal((int)Player.Animations.Roll, pad.animnum);
                Assert.Equal(2.75m, pad.xspeed);

                pad = Stand(desktop, 300);
                pad.mycontroller.ButtonsHeld.Down = true;
                // Five presses of Jump while Down is held are expected to bring spindashcount to
                // 8, and a tick without a press keeps it there. Releasing Down then rolls at 16.
                for (int press = 0; press < 5; press++)
                {
                    pad.mycontroller.ButtonsPressed.Jump = true;
                    Tick(pad);
                }
                Assert.Equal((int)Player.Animations.Spindash, pad.animnum);
                Assert.Equal(8, pad.spindashcount);
                pad.mycontroller.ButtonsPressed.Jump = false;
                Tick(pad);
                Assert.Equal(8, pad.spindashcount);
                pad.mycontroller.ButtonsHeld.Down = false;
                Tick(pad);
                Assert.False(pad.spindashing);
                Assert.Equal((int)Player.Animations.Roll, pad.animnum);
                Assert.Equal(16, pad.xspeed);
            }
        }

        [Fact]
        public void PushMovesAWindowAPixelATickButNotPastTheScreenEdge()
        {
            using (Desktop desktop = new Desktop(floor, new Rectangle(400, 560, 40, 40)))
            {
                // With X at 384, the player's Right is 400, the box's left edge. The box spans x
                // 400 to 440 and stands on the floor.
                Pad pad = Stand(desktop, 384);
                pad.xspeed = 1;
                pad.mycontroller.ButtonsHeld.Right = true;
                Tick(pad);
                Assert.Equal(401, GameData.hwnds[1].Left);
                // This checks that the push also moved the real X window, not only the game's
                // copy.
                Desktop.WaitFor(() => desktop.Platforms[1].Rectangle.Left == 401, "the real window moves");
                Assert.Equal(GameData.hwnds[1].Left, pad.Right);

                // With spindashing set, Down held and a speed of zero, the box is still pushed one
                // more pixel.
                pad.spindashing = true;
                pad.xspeed = 0;
                pad.mycontroller.ButtonsHeld.Down = true;
                Tick(pad);
                Assert.Equal(402, GameData.hwnds[1].Left);

                GameData.hwnds[1].curbnds.X = GameData.hwnds[1].lastpos.X = Desktop.Screen.Right - 40;
                // The box's right edge is at the screen's edge, and the player's Right (X + 16)
                // touches its left edge. The push must then leave the box where it is.
                pad.X = Desktop.Screen.Right - 56;
                pad.xspeed = 1;
                Tick(pad);
                Assert.Equal(Desktop.Screen.Right - 40, GameData.hwnds[1].Left);
            }
        }

        [Fact]
        public void LettingGoOfJumpCapsTheRise()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                Pad pad = Stand(desktop, 300);
                pad.ground = false;
                pad.Y = 300;
                pad.jumping = true;
                pad.yspeed = -6.5m;
                pad.mycontroller.ButtonsHeld.Jump = true;
                // While Jump is held, gravity alone applies: −6.5 + 0.21875 = −6.28125.
                Assert.Equal(-6.28125m, Tick(pad).yspeed);
                pad.mycontroller.ButtonsHeld.Jump = false;
                // Once Jump is released, the rise is cut to −4 before gravity is added, giving
                // −3.78125.
                Assert.Equal(-4 + 0.21875m, Tick(pad).yspeed, 20);
            }
        }

        [Fact]
        public void FallingOffTheScreenDiesThenResets()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                Pad pad = Stand(desktop, 300);
                GameData.playerrestart = new Point(640, -10);
                pad.ground = false;
                pad.Y = Desktop.Screen.Bottom;
                // Reaching the screen's bottom starts dying, with yspeed −14 and the Die
                // animation. Falling 100 px further resets the player to playerrestart, with the
                // Pickup animation.
                Tick(pad);
                Assert.True(pad.dying);
                Assert.Equal(-14, pad.yspeed);
                Assert.Equal((int)Player.Animations.Die, pad.animnum);
                pad.Y = Desktop.Screen.Bottom + 100;
                Tick(pad);
                Assert.False(pad.dying);
                Assert.Equal(new PointF(640, -10), pad.Position);
                Assert.Equal((int)Player.Animations.Pickup, pad.animnum);
            }
        }

        [Fact]
        public void APlugInThatIsNoPublicConcretePlayerFallsBackToSonicIni()
        {
            string ini = Path.Combine(Desktop.Folder, "plugin.ini");
            // The four names cover a class that is abstract, a nested private class (written in
            // the CLR's Outer+Inner form), a class that does not derive from Player, and a class
            // that does not exist. Each name must give a plain Player with sonic.ini's gravity.
            foreach (string name in new[] { "WindowsZoneLite.AbstractPlayer", "WindowsZoneLite.RuleTests+HiddenPlayer", "WindowsZoneLite.NotAPlayer", "WindowsZoneLite.Missing" })
            {
                File.WriteAllText(ini, "PlayerDLL=WindowsZoneLite.Tests.dll\nPlayerClass=" + name + "\n" + File.ReadAllText(Path.Combine(Desktop.Folder, "sonic.ini")));
                Player player = Player.FromINI(ini);
                Assert.Equal(typeof(Player), player.GetType());
                Assert.Equal(0.21875m, player.gravity);
            }
            // The ini is written to the shared output folder and removed here, after every name
            // has been checked.
            File.Delete(ini);
        }

        /// <summary>
        /// This class has the plug-in's static FromINI but is not public, so the plug-in must be
        /// rejected.
        /// </summary>
        class HiddenPlayer : Player
        {
            public static Player FromINI(string file)
            {
                return new HiddenPlayer();
            }
        }
    }

    public abstract class AbstractPlayer : Player
    {
        public static Player FromINI(string file)
        {
            return null;
        }
    }

    public class NotAPlayer
    {
        public static Player FromINI(string file)
        {
            return null;
        }
    }
}
