/*
 * Each Fact builds a Desktop of xlogo platform windows, starts the built program under mono,
 * drives it with xdotool keys and mouse moves, and checks the character window's place, the sound
 * lines the program prints, or its exit. StandOnAWindow is the common start, where the character
 * falls onto underStart. Leaving each using block releases any held keys and kills the processes.
 * The last test runs a copy of the output folder whose sonic.ini names PlugInPlayer, which is
 * defined at the end.
 */
namespace WindowsZoneLite
{
    using System.Drawing;
    using System.IO;
    using Xunit;

    /// <summary>
    /// One test a job of shared/JOBS.md, each through the built program as its user runs it.
    /// </summary>
    public class JobTests
    {
        static readonly Rectangle screen = Desktop.Screen;
        /// <summary>
        /// For example, a screen 1280 wide gives a centre of 640. The floor is a full-width strip
        /// from y 600 to 700.
        /// </summary>
        static readonly int centre = screen.Width / 2;
        static readonly Rectangle floor = new Rectangle(0, 600, screen.Width, 100);

        /// <summary>
        /// This window is 200 wide and centred under the start point, with its top at 500, so a
        /// straight fall ends with the character's Bottom at 500.
        /// </summary>
        static readonly Rectangle underStart = new Rectangle(centre - 100, 500, 200, 100);

        /// <summary>
        /// Runs the program and waits until the character stands on the window under the start
        /// point.
        /// </summary>
        static void StandOnAWindow(Desktop desktop)
        {
            desktop.Run();
            // A Bottom equal to the window's Top means the character rests on it rather than
            // overlapping it.
            Desktop.WaitFor(() => desktop.Character.Bottom == underStart.Top, "the character stands on the window");
        }

        [Fact]
        public void StartFallsFromTheTopCentreOntoAWindow()
        {
            using (Desktop desktop = new Desktop(underStart))
            {
                StandOnAWindow(desktop);
                // The character's horizontal centre equals the screen's centre, so it fell
                // straight down.
                Assert.Equal(centre, desktop.Character.Left + desktop.Character.Width / 2);
            }
        }

        [Fact]
        public void LandsOnATopAndStopsAtASideAndTheScreenEdge()
        {
            // The wall is override-redirect, so the test expects the character to stop at the wall
            // rather than push it. Its left edge is centre + 100.
            using (Desktop desktop = new Desktop(floor).Wall(new Rectangle(centre + 100, 500, 50, 100)))
            {
                desktop.Run();
                Desktop.WaitFor(() => desktop.Character.Bottom == floor.Top, "the character lands on the floor");
                Desktop.Xdotool("keydown Right");
                Desktop.WaitFor(() => desktop.Character.Right == centre + 100, "the character stops at the wall");
                Desktop.Xdotool("keyup Right keydown Left");
                Desktop.WaitFor(() => desktop.Character.Left == screen.Left, "the character stops at the screen's edge");
            }
        }

        [Fact]
        public void KeysRunJumpRollAndSpindash()
        {
            using (Desktop desktop = new Desktop(floor))
            {
                desktop.Run();
                Desktop.WaitFor(() => desktop.Character.Bottom == floor.Top, "the character lands on the floor");
                int start = desktop.Character.Left;
                Desktop.Xdotool("keydown Right");
                // The test needs a shift of more than 20 px to the right.
                Desktop.WaitFor(() => desktop.Character.Left > start + 20, "Right moves the character right");
                Desktop.Xdotool("keyup Right");
                // The character must be standing still before Down is pressed. In GroundRules,
                // Down at low speed ducks, while Down at speed rolls.
                desktop.WaitStill();
                // Down stays held while space is tapped for 0.1 s. The next line expects
                // spindash.wav, and releasing Down then expects dashrelease.wav.
                Desktop.Xdotool("keydown Down keydown space sleep 0.1 keyup space");
                desktop.Printed("sound: spindash.wav");
                Desktop.Xdotool("keyup Down");
                desktop.Printed("sound: dashrelease.wav");
                Desktop.WaitFor(() => desktop.Character.Left > start + 200, "the spindash dashes right");
                desktop.WaitStill();
                start = desktop.Character.Left;
                Desktop.Xdotool("keydown Left");
                // A run of more than 40 px gives enough speed for Down to roll (roll.wav). After
                // Left is released, space jumps, and the character's Bottom must rise over 20 px
                // above the floor.
                Desktop.WaitFor(() => desktop.Character.Left < start - 40, "Left runs");
                Desktop.Xdotool("keydown Down");
                desktop.Printed("sound: roll.wav");
                Desktop.Xdotool("keyup Down keyup Left keydown space");
                desktop.Printed("sound: jump.wav");
                Desktop.WaitFor(() => desktop.Character.Bottom < floor.Top - 20, "the character jumps");
            }
        }

        [Fact]
        public void RunningIntoAWindowPushesIt()
        {
            // The box is 80×80 and stands on the floor (520 + 80 = 600). Its left edge is 100 px
            // right of the centre. Platforms[1] is the box, because platforms are opened in
            // argument order.
            Rectangle box = new Rectangle(centre + 100, 520, 80, 80);
            using (Desktop desktop = new Desktop(floor, box))
            {
                desktop.Run();
                Desktop.WaitFor(() => desktop.Character.Bottom == floor.Top, "the character lands on the floor");
                Desktop.Xdotool("keydown Right");
                Desktop.WaitFor(() => desktop.Platforms[1].Rectangle.Left > box.Left + 10, "the window is pushed right");
            }
        }

        [Fact]
        public void AMovingWindowCarriesTheCharacterAndAClosedOneDropsIt()
        {
            // The full-width window at y 800 catches the character once its first platform is
            // closed.
            using (Desktop desktop = new Desktop(underStart, new Rectangle(0, 800, screen.Width, 100)))
            {
                StandOnAWindow(desktop);
                int left = desktop.Character.Left;
                // This moves underStart's left edge from centre − 100 to centre, and its top from
                // 500 to 400. The character should therefore move 100 right and end with Bottom
                // 400.
                Desktop.Xdotool(string.Format("windowmove {0} {1} 400", desktop.Platforms[0].HWnd, centre));
                Desktop.WaitFor(() => desktop.Character.Bottom == 400 && desktop.Character.Left == left + 100, "the window carries the character");
                Desktop.Xdotool(string.Format("windowkill {0}", desktop.Platforms[0].HWnd));
                Desktop.WaitFor(() => desktop.Character.Bottom == 800, "the character falls to the window below");
            }
        }

        [Fact]
        public void DraggingPicksUpAndThrows()
        {
            using (Desktop desktop = new Desktop(underStart))
            {
                StandOnAWindow(desktop);
                Point grip = desktop.Character.Center();
                // The left button is pressed on the character's centre, and the cursor is dragged
                // 200 px up.
                Desktop.Xdotool(string.Format("mousemove {0} {1} mousedown 1 mousemove_relative -- 0 -200", grip.X, grip.Y));
                Desktop.WaitFor(() => desktop.Character.Center() == new Point(grip.X, grip.Y - 200), "the character follows the cursor");
                // Four 10 px moves, 10 ms apart, total only 40 px. The test still expects the
                // character to end more than 100 px right of the grip, carried on by the motion of
                // the last moves.
                Desktop.Xdotool("mousemove_relative 10 0 sleep 0.01 mousemove_relative 10 0 sleep 0.01 mousemove_relative 10 0 sleep 0.01 mousemove_relative 10 0 mouseup 1");
                Desktop.WaitFor(() => desktop.Character.Left > grip.X + 100, "the character is thrown right");
            }
        }

        [Fact]
        public void FallingOffTheScreenDiesAndRespawns()
        {
            // With no platforms, the character falls off the screen, dies (die.wav) and should
            // reappear near the top.
            using (Desktop desktop = new Desktop())
            {
                desktop.Run();
                desktop.Printed("sound: die.wav");
                Desktop.WaitFor(() => desktop.Character.Bottom <= screen.Top + 100, "the character is back at its start point");
            }
        }

        [Fact]
        public void QuitFromTheCharactersMenuEndsTheProgram()
        {
            using (Desktop desktop = new Desktop(underStart))
            {
                StandOnAWindow(desktop);
                Point grip = desktop.Character.Center();
                Desktop.Xdotool(string.Format("mousemove {0} {1} click 3", grip.X, grip.Y));
                // The right-click menu is found as the visible top-level window whose top-left
                // corner is at the cursor.
                Rectangle menu = Desktop.Shown(w => w.Rectangle.Left == grip.X && w.Rectangle.Top == grip.Y, "the menu opens").Rectangle.ToRectangle();
                // This clicks 20 px right of and 12 px below the menu's corner, where the test
                // expects the quit item.
                Desktop.Xdotool(string.Format("mousemove {0} {1} click 1", menu.Left + 20, menu.Top + 12));
                Assert.True(desktop.Program.WaitForExit(30000), "the program ends");
                Assert.Equal(0, desktop.Program.ExitCode);
            }
        }

        [Fact]
        public void APlugInNamedInSonicIniMakesThePlayer()
        {
            string folder = Path.Combine(Path.GetTempPath(), "WindowsZoneLite.PlugIn");
            Directory.CreateDirectory(Path.Combine(folder, "art"));
            // Only the top-level files are copied, so art/blank.png is copied on its own below.
            foreach (string file in Directory.GetFiles(Desktop.Folder, "*", SearchOption.TopDirectoryOnly))
            {
                File.Copy(file, Path.Combine(folder, Path.GetFileName(file)), true);
            }
            File.Copy(Path.Combine(Desktop.Folder, "art", "blank.png"), Path.Combine(folder, "art", "blank.png"), true);
            // The two plug-in keys come before the copied sonic.ini text, ahead of any [group], so
            // they belong to the file itself.
            File.WriteAllText(Path.Combine(folder, "sonic.ini"), "PlayerDLL=WindowsZoneLite.Tests.dll\nPlayerClass=WindowsZoneLite.PlugInPlayer\n" + File.ReadAllText(Path.Combine(Desktop.Folder, "sonic.ini")));
            using (Desktop desktop = new Desktop())
            {
                desktop.Run(folder);
                desktop.Printed("player: PlugInPlayer");
            }
        }
    }

    /// <summary>
    /// A plug-in player: it says so, and loads the same animations.
    /// </summary>
    public class PlugInPlayer : Player
    {
        /// <summary>
        /// This static FromINI(string) is what the plug-in loading is expected to call on the class
        /// named by PlayerClass. The printed line is what the test waits for.
        /// </summary>
        public static Player FromINI(string file)
        {
            System.Console.WriteLine("player: PlugInPlayer");
            return new PlugInPlayer() { animationset = Animation.FromINI(file) };
        }
    }
}
