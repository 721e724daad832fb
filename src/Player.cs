/*
 * Reads a character's settings from an INI file and runs its per-frame movement, collision and
 * animation logic against the game objects and the screen bounds, driven by keyboard state.
 * FromINI either hands off to a Player subclass loaded from a DLL, or fills in the physics values
 * and the starting animation itself. Each Act call first refreshes the Controller's held and
 * just-pressed buttons. It then applies ground or air physics, moves the player, and resolves
 * solid collisions into ground, wall and ceiling contact. Last, it picks an animation from the
 * resulting state. Die and Reset move the player through a fall-off-screen-and-respawn cycle that
 * Act finishes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Globalization;
using System.IO;
using Rat234;
using System.Reflection;
using System.Windows.Forms;

namespace WindowsZoneLite
{
    public class Player : GameObject
    {
        /// <summary>
        /// Physics values read by FromINI; each defaults to 0 when the INI has no such key.
        /// </summary>
        public decimal gravity;
        public decimal jumpspeed;
        public decimal topspeed;
        public decimal acceleration;
        public decimal deceleration;
        public decimal brakes;
        public bool rolling;
        public bool spindashing;
        public bool dying;
        public bool jumping;
        /// <summary>
        /// Charge built by repeated jump presses during a spindash; Ground caps it at 8 and uses it
        /// to set the release speed.
        /// </summary>
        public decimal spindashcount;

        /// <summary>
        /// The numeric values are stored in animnum and compared with &lt;= in Act, so the order of
        /// Stand through Run matters.
        /// </summary>
        public enum Animations
        {
            Stand = 0,
            Walk1 = 1,
            Walk2 = 2,
            Run = 3,
            Roll = 4,
            Brake = 5,
            Pickup = 6,
            Lookup = 7,
            Duck = 8,
            Spindash = 9,
            Push = 10,
            Die = 11,
            Hurt = 12,
            Balance1 = 13,
            Balance2 = 14
        }

        /// <summary>
        /// Builds a player from an INI file, or defers to a Player subclass named in that file.
        /// </summary>
        public static Player FromINI(string file)
        {
            Player newplayer = new Player();
            IniFile ini = IniFile.FromFile(file);
            string oldcurdir = Environment.CurrentDirectory;
            // The working directory is switched to the INI's folder so that a relative PlayerDLL
            // path resolves next to the INI; it is restored on both paths below.
            Environment.CurrentDirectory = Path.GetDirectoryName(Path.Combine(Environment.CurrentDirectory, file));
            if (ini.ValueExists("PlayerDLL"))
            {
                Assembly playerdll = Assembly.LoadFrom(ini.GetValue("PlayerDLL").Value);
                // With throwOnError false and ignoreCase true, an unknown class name gives null
                // rather than an exception, and the base player is built instead.
                Type playerclass = playerdll.GetType(ini.GetValue("PlayerClass").Value, false, true);
                Environment.CurrentDirectory = oldcurdir;
                // Only a public, non-abstract subclass of Player is used; its own static FromINI
                // is called with the same file argument, after the directory has been restored.
                if (playerclass != null && (playerclass.IsPublic && (playerclass.Attributes & TypeAttributes.Abstract) != TypeAttributes.Abstract) && playerclass.IsSubclassOf(typeof(Player)))
                {
                    return (Player)playerclass.InvokeMember("FromINI",
                                BindingFlags.IgnoreCase | BindingFlags.DeclaredOnly |
                                BindingFlags.Static | BindingFlags.Public | BindingFlags.InvokeMethod, null, null, new object[] { file });
                }
            }
            Environment.CurrentDirectory = oldcurdir;
            newplayer.animationset = Animation.FromINI(file);
            // Values are parsed with the invariant culture, so the INI must use '.' as the decimal
            // separator whatever the system locale.
            newplayer.gravity = Decimal.Parse(ini.GetValueOrDefault("gravity", "0"), CultureInfo.InvariantCulture);
            newplayer.jumpspeed = Decimal.Parse(ini.GetValueOrDefault("jumpspeed", "0"), CultureInfo.InvariantCulture);
            newplayer.topspeed = Decimal.Parse(ini.GetValueOrDefault("topspeed", "0"), CultureInfo.InvariantCulture);
            newplayer.acceleration = Decimal.Parse(ini.GetValueOrDefault("acceleration", "0"), CultureInfo.InvariantCulture);
            newplayer.deceleration = Decimal.Parse(ini.GetValueOrDefault("deceleration", "0"), CultureInfo.InvariantCulture);
            newplayer.brakes = Decimal.Parse(ini.GetValueOrDefault("brakes", "0"), CultureInfo.InvariantCulture);
            newplayer.animnum = (int)Animations.Pickup;
            // Seeds lastpos so that the first dragged frame in Act derives its speed from the real
            // starting bounds.
            newplayer.lastpos = newplayer.Bounds;
            return newplayer;
        }

        public Controller mycontroller=new Controller();

        /// <summary>
        /// Clicking leaves whatever the base click does in place and clears all movement states, so
        /// the player starts over in the Pickup animation.
        /// </summary>
        public override void Click(Point location)
        {
            base.Click(location);
            ChangeAnimation(Animations.Pickup);
            rolling = false;
            spindashing = false;
            dying = false;
            jumping = false;
            dying = false;
        }

        /// <summary>
        /// Per-frame update. The order matters: input first, then physics, movement, collision,
        /// ground state, animation choice, Animate, and finally moving riders.
        /// </summary>
        public override void Act()
        {
            UpdateControllerData();
            if (!clicked)
            {
                // A dying player always takes the Air path, so gravity keeps pulling it down even
                // while it is touching something.
                if (ground & !dying)
                {
                    Ground();
                }
                else
                {
                    Air();
                }
                // Facing is frozen during the Hurt animation and left unchanged when xspeed is 0.
                if (animnum != (int)Animations.Hurt)
                {
                    switch (Math.Sign(xspeed))
                    {
                        case 1:
                            facingright = true;
                            break;
                        case -1:
                            facingright = false;
                            break;
                    }
                }
                this.X += xspeed;
                this.Y += yspeed;
                if (!dying)
                {
                    bool lground = false;
                    bool lrebound = false;
                    // Hitting a screen edge while moving toward it stops the player and counts as
                    // a rebound, which shows the Push animation when grounded.
                    if (Right >= GameData.screenbounds.Right && xspeed > 0)
                    {
                        Right = GameData.screenbounds.Right;
                        xspeed = 0;
                        lrebound = true;
                    }
                    else if (Left <= GameData.screenbounds.Left && xspeed < 0)
                    {
                        Left = GameData.screenbounds.Left;
                        xspeed = 0;
                        lrebound = true;
                    }
                    foreach (CollisionInfo objt in CheckCollision())
                    {
                        // Only results that GameData.isSet matches against the Solid flag are
                        // resolved; other collision types pass through.
                        if (GameData.isSet((UInt32)objt.CollisionType, (UInt32)CollisionType.Solid))
                        {
                            // A Middle hit is given a side from the dominant motion axis. For
                            // example, xspeed -3 and yspeed 1 choose Right. A tie goes to the
                            // vertical axis, and a zero speed on the chosen axis leaves Middle,
                            // which no case below handles.
                            if (objt.CollisionSide == Side.Middle)
                            {
                                if (Math.Abs(xspeed) > Math.Abs(yspeed))
                                {
                                    switch (Math.Sign(xspeed))
                                    {
                                        case -1:
                                            objt.CollisionSide = Side.Right;
                                            break;
                                        case 1:
                                            objt.CollisionSide = Side.Left;
                                            break;
                                    }
                                }
                                else
                                {
                                    switch (Math.Sign(yspeed))
                                    {
                                        case -1:
                                            objt.CollisionSide = Side.Bottom;
                                            break;
                                        case 1:
                                            objt.CollisionSide = Side.Top;
                                            break;
                                    }
                                }
                            }
                            switch (objt.CollisionSide)
                            {
                                // Landing: the player is snapped onto the object's top, which is
                                // remembered for balance checks and MoveObjectsStandingOn, and
                                // downward speed is dropped.
                                case Side.Top:
                                    Bottom = objt.ObjectHit.Top;
                                    lground = true;
                                    objectstand = objt.ObjectHit;
                                    yspeed = Math.Min(yspeed, 0);
                                    break;
                                case Side.Bottom:
                                    Top = objt.ObjectHit.Bottom;
                                    yspeed = Math.Max(yspeed, 0);
                                    break;
                                // The player's right edge meets the object's left side. A pushable
                                // object moves 1 pixel right while the player walks into it on the
                                // ground, or while spindashing facing it, and only while the
                                // object's right edge is still left of the screen's right edge.
                                case Side.Left:
                                    if (objt.ObjectHit.Pushable)
                                    {
                                        if (xspeed > 0)
                                        {
                                            if (objt.ObjectHit.Right < GameData.screenbounds.Right && ground)
                                            {
                                                objt.ObjectHit.X++;
                                            }
                                        }
                                        else if ((spindashing && facingright) && objt.ObjectHit.Right < GameData.screenbounds.Right)
                                        {
                                            objt.ObjectHit.X++;
                                        }
                                    }
                                    // Rebound is set only when moving into the object, so standing
                                    // against it without pressing does not show Push.
                                    if (xspeed > 0)
                                    {
                                        lrebound = true;
                                    }
                                    Right = objt.ObjectHit.Left;
                                    xspeed = Math.Min(xspeed, 0);
                                    break;
                                // Mirror of the Left case for an object on the player's left.
                                case Side.Right:
                                    if (objt.ObjectHit.Pushable)
                                    {
                                        if (xspeed < 0)
                                        {
                                            if (objt.ObjectHit.Left > GameData.screenbounds.Left && ground)
                                            {
                                                objt.ObjectHit.X--;
                                            }
                                        }
                                        else if ((spindashing && !facingright) && objt.ObjectHit.Left > GameData.screenbounds.Left)
                                        {
                                            objt.ObjectHit.X--;
                                        }
                                    }
                                    if (xspeed < 0)
                                    {
                                        lrebound = true;
                                    }
                                    Left = objt.ObjectHit.Right;
                                    xspeed = Math.Max(xspeed, 0);
                                    break;
                            }
                        }
                    }
                    // Falling below the bottom of the screen at the player's position kills the
                    // player.
                    if (Y >= GameData.CurrentScreenBounds(Point.Round(Position)).Bottom)
                    {
                        Die();
                    }
                    // Upward motion cancels any landing found this frame, so the start of a jump
                    // is not read as contact.
                    if (yspeed < 0)
                    {
                        lground = false;
                    }
                    // Rolling that came from a jump ends on the frame of landing; a ground roll
                    // keeps going.
                    if (lground && !ground)
                    {
                        rolling = false;
                    }
                    ground = lground;
                    if (!ground)
                    {
                        objectstand = null;
                    }
                    else
                    {
                        jumping = false;
                        // Roll and Pickup leftover from the air switch to standing on
                        // landing unless still rolling.
                        if ((animnum == (int)Animations.Roll | animnum == (int)Animations.Pickup) && !rolling)
                        {

                            ChangeAnimation(Animations.Stand);
                        }
                        if (lrebound)
                        {
                            if (!rolling)
                            {
                                ChangeAnimation(Animations.Push);
                            }
                        }
                        else if (animnum == (int)Animations.Push)
                        {
                            ChangeAnimation(Animations.Stand);
                        }
                    }
                }
                else if (Top > GameData.CurrentScreenBounds(Point.Round(Position)).Bottom)
                {
                    Reset();
                }
            }
            else
            {
                // While dragged, the player follows the cursor delta since lastmouse. Speed is
                // taken from the displacement against lastpos, so letting go keeps the drag's
                // momentum.
                X += Cursor.X - lastmouse.X;
                Y += Cursor.Y - lastmouse.Y;
                lastmouse = Cursor;
                xspeed = Left - lastpos.Left;
                yspeed = Top - lastpos.Top;
            }
            // Only the idle and movement animations (Stand to Run, Balance1, Balance2) are replaced
            // here, so states like duck or brake are left alone.
            if (ground && (animnum <= (int)Animations.Run | animnum == (int)Animations.Balance1 | animnum == (int)Animations.Balance2))
            {
                // When still, balancing is chosen if X is at or past either edge of the object
                // stood on. Balance1 is used when facing that edge and Balance2 when facing away
                // from it.
                if (xspeed == 0)
                {
                    if (objectstand != null)
                    {
                        if (X >= objectstand.Right)
                        {
                            if (facingright)
                            {
                                ChangeAnimation(Animations.Balance1);
                            }
                            else
                            {
                                ChangeAnimation(Animations.Balance2);
                            }
                        }
                        else if (X <= objectstand.Left)
                        {
                            if (facingright)
                            {
                                ChangeAnimation(Animations.Balance2);
                            }
                            else
                            {
                                ChangeAnimation(Animations.Balance1);
                            }
                        }
                        else
                        {
                            ChangeAnimation(Animations.Stand);
                        }
                    }
                    else
                    {
                        ChangeAnimation(Animations.Stand);
                    }
                }
                else if (Math.Abs(xspeed) < topspeed)
                {
                    if (Math.Abs(xspeed) < topspeed / 2)
                    {
                        ChangeAnimation(Animations.Walk1);
                    }
                    else
                    {
                        ChangeAnimation(Animations.Walk2);
                    }
                }
                else
                {
                    ChangeAnimation(Animations.Run);
                }
            }
            Animate();
            // Runs after this frame's own move, so objects riding the player follow its final
            // position.
            MoveObjectsStandingOn();
        }

        /// <summary>
        /// Ground input handling: jump or spindash charge, then look up, duck or roll, then run,
        /// brake and friction. Returns early where further speed changes must not apply.
        /// </summary>
        private void Ground()
        {
            if (mycontroller.ButtonsPressed.Jump)
            {
                // Jump works unless Down is held at |xspeed| 1 or less; that combination charges a
                // spindash instead.
                if (!mycontroller.ButtonsHeld.Down || Math.Abs(xspeed) > 1)
                {
                    yspeed = -jumpspeed;
                    ground = false;
                    rolling = true;
                    jumping = true;
                    ChangeAnimation(Animations.Roll);
                    GameData.PlaySound("jump.wav");
                    // Air is called right away, so gravity and air control apply on the takeoff
                    // frame too.
                    Air();
                    return;
                }
                else
                {
                    ChangeAnimation(Animations.Spindash);
                    spindashing = true;
                    rolling = true;
                    xspeed = 0;
                    // Each new jump press adds 2 to the charge, capped at 8, so four presses reach
                    // the maximum.
                    spindashcount += 2;
                    spindashcount = Math.Min(spindashcount, 8);
                    GameData.PlaySound("spindash.wav");
                }
            }
            if (!spindashing)
            {
                if (!rolling)
                {
                    if (mycontroller.ButtonsHeld.Up && xspeed == 0)
                    {
                        ChangeAnimation(Animations.Lookup);
                    }
                    else if (animnum == (int)Animations.Lookup)
                    {
                        ChangeAnimation(Animations.Stand);
                    }
                    if (mycontroller.ButtonsHeld.Down)
                    {
                        // Pressing Down above speed 1 starts a roll. At or below it the player
                        // ducks and stops, and no acceleration applies this frame.
                        if (Math.Abs(xspeed) > 1)
                        {
                            rolling = true;
                            ChangeAnimation(Animations.Roll);
                            GameData.PlaySound("roll.wav");
                            Roll();
                            return;
                        }
                        else
                        {
                            ChangeAnimation(Animations.Duck);
                            xspeed = 0;
                            return;
                        }
                    }
                    else
                    {
                        if (animnum == (int)Animations.Duck)
                        {
                            ChangeAnimation(Animations.Stand);
                            return;
                        }
                    }
                    if (mycontroller.ButtonsHeld.Right)
                    {
                        if (Math.Sign(xspeed) >= 0)
                        {
                            // Same-direction input accelerates up to topspeed. The Min clamp keeps
                            // a step from overshooting; for example, 7.5 + 1 with topspeed 8 gives
                            // 8.
                            if (xspeed < topspeed)
                            {
                                xspeed += acceleration;
                                xspeed = Math.Min(xspeed, topspeed);
                            }
                        }
                        else
                        {
                            // The brake animation and sound need a speed of 9 or more against the
                            // input. The sound plays only on the frame the Brake animation starts.
                            if (xspeed <= -9 && ground)
                            {
                                if (animnum != (int)Animations.Brake)
                                {
                                    GameData.PlaySound("brake.wav");
                                }
                                ChangeAnimation(Animations.Brake);
                            }
                            xspeed += brakes;
                        }
                    }
                    else if (mycontroller.ButtonsHeld.Left)
                    {
                        if (Math.Sign(xspeed) <= 0)
                        {
                            if (xspeed > -topspeed)
                            {
                                xspeed -= acceleration;
                                xspeed = Math.Max(xspeed, -topspeed);
                            }
                        }
                        else
                        {
                            if (xspeed >= 9 && ground)
                            {
                                if (animnum != (int)Animations.Brake)
                                {
                                    GameData.PlaySound("brake.wav");
                                }
                                ChangeAnimation(Animations.Brake);
                            }
                            xspeed -= brakes;
                        }
                    }
                    else
                    {
                        // Friction moves speed toward zero without crossing it. For example,
                        // xspeed 0.3 with deceleration 0.5 becomes 0, not -0.2.
                        xspeed -= Math.Sign(xspeed) * Math.Min(deceleration, Math.Abs(xspeed));
                    }
                }
                else
                {
                    Roll();
                }
            }
            else
            {
                if (!mycontroller.ButtonsHeld.Down)
                {
                    // Release speed grows with the charge. For example, a charge of 2 gives 12 + 1
                    // = 13, and the maximum of 8 gives 16, in the direction given by
                    // DirectionMultiplier.
                    xspeed = DirectionMultiplier * (12 + (Math.Floor(spindashcount) / 2));
                    spindashing = false;
                    spindashcount = 0;
                    rolling = true;
                    ChangeAnimation(Animations.Roll);
                    GameData.PlaySound("dashrelease.wav");
                }
                else
                {
                    this.spindashcount -= (UInt32)(spindashcount / 0.125m) >> 8;
                }
            }
        }

        /// <summary>
        /// Air control is twice the ground acceleration. Reversing direction has no topspeed clamp,
        /// and gravity is always added, including while dying or hurt.
        /// </summary>
        private void Air()
        {
            if (!dying && !(animnum == (int)Animations.Hurt))
            {
                if (mycontroller.ButtonsHeld.Right)
                {
                    if (Math.Sign(xspeed) >= 0)
                    {
                        if (xspeed < topspeed)
                        {
                            xspeed += (acceleration * 2);
                            xspeed = Math.Min(xspeed, topspeed);
                        }
                    }
                    else
                    {
                        xspeed += (acceleration * 2);
                    }
                }
                else if (mycontroller.ButtonsHeld.Left)
                {
                    if (Math.Sign(xspeed) <= 0)
                    {
                        if (xspeed > -topspeed)
                        {
                            xspeed -= (acceleration * 2);
                            xspeed = Math.Max(xspeed, -topspeed);
                        }
                    }
                    else
                    {
                        xspeed -= (acceleration * 2);
                    }
                }
                // Releasing jump during a jump caps upward speed at a fixed fraction of jumpspeed,
                // which gives shorter hops on short presses.
                if (jumping && !mycontroller.ButtonsHeld.Jump)
                {
                    yspeed = Math.Max(jumpspeed * -0.6153846153846153846153846154m, yspeed);
                }
                if (yspeed < 0 && yspeed > jumpspeed * -0.6153846153846153846153846154m)//shake
                {
                    // Integer division truncates the drag. For example, xspeed 40 gives 320 / 256
                    // = 1, leaving 39, while any |xspeed| below 32 is left unchanged.
                    xspeed -= (int)(xspeed / 0.125m) / 256;
                }
            }
            yspeed += gravity;
        }

        /// <summary>
        /// Rolling gives no acceleration. Input only brakes against the current motion, and
        /// friction is half the ground deceleration, again never crossing zero.
        /// </summary>
        private void Roll()
        {
            // The stop check runs before this frame's friction, so the roll ends on the first
            // frame that starts below 0.5.
            if (Math.Abs(xspeed) < 0.5m)
            {
                rolling = false;
                ChangeAnimation(Animations.Stand);
            }
            switch (Math.Sign(xspeed))
            {
                case 1:
                    if (mycontroller.ButtonsHeld.Left)
                    {
                        xspeed -= brakes;
                    }
                    break;
                case -1:
                    if (mycontroller.ButtonsHeld.Right)
                    {
                        xspeed += brakes;
                    }
                    break;
            }
            xspeed -= Math.Sign(xspeed) * Math.Min(deceleration / 2, Math.Abs(xspeed));
        }

        private void ChangeAnimation(Animations animation)
        {
            ChangeAnimation((Int32)animation);
        }

        /// <summary>
        /// Starts the death fall: an upward pop of 14 with no horizontal motion. Act then keeps the
        /// player on the Air path without collision until it falls off screen and Reset runs.
        /// </summary>
        public virtual void Die()
        {
            dying = true;
            ground = false;
            rolling = false;
            spindashing = false;
            jumping = false;
            ChangeAnimation(Animations.Die);
            yspeed = -14;
            xspeed = 0;
            GameData.PlaySound("die.wav");
        }

        public virtual void Reset()
        {
            // Moves to GameData.playerrestart and clears every motion state. lastpos is reset as
            // well, so a drag right after respawn does not take its speed from the old spot.
            Position = GameData.playerrestart;
            xspeed = 0;
            yspeed = 0;
            rolling = false;
            jumping = false;
            ground = false;
            dying = false;
            spindashing = false;
            spindashcount = 0;
            ChangeAnimation(Animations.Pickup);
            lastpos = Bounds;
        }

        /// <summary>
        /// Must run once per frame before the physics. ButtonsPressed is cleared each call and set
        /// only when a key is down now but was not held on the last call, so a held key counts as
        /// pressed for one frame only.
        /// </summary>
        public virtual void UpdateControllerData()
        {
            mycontroller.ButtonsPressed.Clear();
            if (MyComputer.get_isKeyPressed(GameData.upkey))
            {
                if (!mycontroller.ButtonsHeld.Up)
                {
                    mycontroller.ButtonsPressed.Up = true;
                }
                mycontroller.ButtonsHeld.Up = true;
            }
            else
            {
                mycontroller.ButtonsHeld.Up = false;
            }
            if (MyComputer.get_isKeyPressed(GameData.downkey))
            {
                if (!mycontroller.ButtonsHeld.Down)
                {
                    mycontroller.ButtonsPressed.Down = true;
                }
                mycontroller.ButtonsHeld.Down = true;
            }
            else
            {
                mycontroller.ButtonsHeld.Down = false;
            }
            if (MyComputer.get_isKeyPressed(GameData.leftkey))
            {
                if (!mycontroller.ButtonsHeld.Left)
                {
                    mycontroller.ButtonsPressed.Left = true;
                }
                mycontroller.ButtonsHeld.Left = true;
            }
            else
            {
                mycontroller.ButtonsHeld.Left = false;
            }
            if (MyComputer.get_isKeyPressed(GameData.rightkey))
            {
                if (!mycontroller.ButtonsHeld.Right)
                {
                    mycontroller.ButtonsPressed.Right = true;
                }
                mycontroller.ButtonsHeld.Right = true;
            }
            else
            {
                mycontroller.ButtonsHeld.Right = false;
            }
            if (MyComputer.get_isKeyPressed(GameData.jumpkey))
            {
                if (!mycontroller.ButtonsHeld.Jump)
                {
                    mycontroller.ButtonsPressed.Jump = true;
                }
                mycontroller.ButtonsHeld.Jump = true;
            }
            else
            {
                mycontroller.ButtonsHeld.Jump = false;
            }
        }
    }

    /// <summary>
    /// Two button sets: ButtonsHeld mirrors the current key state, and ButtonsPressed marks only
    /// the frame on which a key went down.
    /// </summary>
    public class Controller
    {
        public class Button
        {
            public bool Up;
            public bool Down;
            public bool Left;
            public bool Right;
            public bool Jump;

            public void Clear()
            {
                Up = false;
                Down = false;
                Left = false;
                Right = false;
                Jump = false;
            }

            /// <summary>
            /// Always five characters in the order Up, Down, Left, Right, Jump, with a space for
            /// each unset button. Jump is shown as "C"; for example, Right plus Jump gives "   RC".
            /// </summary>
            public override string ToString()
            {
                string output = "";
                if (Up)
                {
                    output += "U";
                }
                else
                {
                    output += " ";
                }
                if (Down)
                {
                    output += "D";
                }
                else
                {
                    output += " ";
                }
                if (Left)
                {
                    output += "L";
                }
                else
                {
                    output += " ";
                }
                if (Right)
                {
                    output += "R";
                }
                else
                {
                    output += " ";
                }
                if (Jump)
                {
                    output += "C";
                }
                else
                {
                    output += " ";
                }
                return output;
            }
        }
        public Button ButtonsPressed=new Button();
        public Button ButtonsHeld=new Button();

        /// <summary>
        /// Held state, one space, then pressed state, for eleven characters in all.
        /// </summary>
        public override string ToString()
        {
            return ButtonsHeld.ToString() + " " + ButtonsPressed.ToString();
        }
    }
}
