/*
 * Base type for anything placed and animated on the desktop. An object's position is an anchor
 * point held in xpos and ypos. Each frame's Offset is where that anchor sits in the image, and its
 * Bounds is the hit box in image pixels. Bounds, the edge properties and ImageBounds are all
 * derived from the current frame and mirrored when the object faces left. Act applies a mouse
 * drag, advances the animation and carries the player when it stands on this object, while
 * CheckCollision relies on lastpos holding the bounds from before the latest move.
 */
namespace WindowsZoneLite
{
    using System;
    using System.Collections.ObjectModel;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    public abstract class GameObject
    {
        protected GameObject() { }

        public Point lastmouse;
        public bool clicked = false;
        public bool ground = false;
        public bool facingright = true;
        public bool delete;
        public Collection<Animation> animationset;
        /// <summary>
        /// Index into animationset; framenum indexes that animation's frames, and framecount counts
        /// the ticks spent on the current frame.
        /// </summary>
        public int animnum;
        public int framenum;
        public int framecount;
        public Animation CurrentAnimation
        {
            get
            {
                return animationset[animnum];
            }
        }
        public Animation.Frame CurrentFrame
        {
            get
            {
                return CurrentAnimation.Frames[framenum];
            }
        }
        public virtual Rectangle Bounds
        {
            get
            {
                // Shifts the frame box so the anchor sits at zero, mirrors it around the anchor
                // when facing left, then adds the position; the offset added back and subtracted
                // again cancel out. Example: a box at (10,0), 20x30, with offset (15,30) starts at
                // X-5 facing right and at X-15 facing left, so it spans X-15 to X+5. (int)X
                // truncates, whereas ImageBounds rounds with Convert.ToInt32.
                Rectangle bounds = CurrentFrame.Bounds;
                Point offset = CurrentFrame.Offset;
                bounds.Offset(-offset.X, -offset.Y);
                if (!facingright)
                {
                    bounds.X = -bounds.Right;
                }
                bounds.Offset(offset.X, offset.Y);
                return new Rectangle(bounds.X - offset.X + (int)X, bounds.Y - offset.Y + (int)Y, bounds.Width, bounds.Height);
            }
        }

        private decimal xpos = 0;
        private decimal ypos = 0;
        public decimal xspeed;
        public decimal yspeed;
        public Rectangle lastpos;

        /// <summary>
        /// Setting Bottom or Right goes through Top or Left, using the current frame's height or
        /// width.
        /// </summary>
        public int Bottom { get { return this.Bounds.Bottom; } set { this.Top = value - this.Height; } }
        public int Height { get { return this.Bounds.Height; } }
        public virtual int Left { 
            get { return this.Bounds.Left; } 
            // Sets xpos so that Bounds.Left equals the value, mirrored as Bounds is when facing left.
            set { 
                xpos = value - (facingright ? this.CurrentFrame.Bounds.X - this.CurrentFrame.Offset.X : this.CurrentFrame.Offset.X - this.CurrentFrame.Bounds.Right);
            } 
        }
        public int Right { get { return this.Bounds.Right; } set { this.Left = value - this.Width; } }
        public Size Size { get { return this.Bounds.Size; } }
        public virtual int Top {
            get { return this.Bounds.Top; }
            // Inverse of the top edge of Bounds; vertical placement is never mirrored.
            set { ypos = value - (this.CurrentFrame.Bounds.Y - this.CurrentFrame.Offset.Y); }
        }
        public int Width { get { return this.Bounds.Width; } }

        public virtual PointF Position { get { return new PointF((float)xpos, (float)ypos); } set { xpos = Convert.ToDecimal (value.X); ypos = Convert.ToDecimal(value.Y); } }
        public virtual decimal X { get { return xpos; } set { xpos = value; } }
        public virtual decimal Y { get { return ypos; } set { ypos = value; } }
        public Rectangle ImageBounds
        {
            get
            {
                // The flipped image puts the anchor at its width minus Offset.X from the left: a
                // 40-pixel image with offset 15 starts at X-15 facing right and at X-25 facing
                // left.
                return new Rectangle(
                    Convert.ToInt32(X) - (facingright ? CurrentFrame.Offset.X : CurrentFrame.Image(facingright).Width - CurrentFrame.Offset.X),
                    Convert.ToInt32(Y) - CurrentFrame.Offset.Y,
                    CurrentFrame.Image (facingright).Width,
                    CurrentFrame.Image(facingright).Height);
            }
        }
        public Bitmap CurrentImage
        {
            get
            {
                return CurrentFrame.Image(facingright);
            }
        }

        public virtual Boolean Pushable { get { return false; } }
        public virtual Boolean isPlayer { get { return false; } }
        public virtual Boolean isEnemy { get { return false; } }
        public virtual Boolean isBoss { get { return false; } }
        /// <summary>
        /// Enemies and bosses hurt and attack by default; subclasses override these flags.
        /// </summary>
        public virtual Boolean hurtsPlayer { get { return isBoss | isEnemy; } }
        public virtual Boolean canAttack { get { return isBoss | isEnemy; } }

        public int DirectionMultiplier
        {
            get
            {
                if (facingright)
                    return 1;
                else
                    return -1;
            }
        }
        /// <summary>
        /// MoveObjectsStandingOn carries the player only while GameData.p1.objectstand is this
        /// object.
        /// </summary>
        public GameObject objectstand;
        public Point Cursor
        {
            get
            {
                return System.Windows.Forms.Cursor.Position;
            }
        }

        /// <summary>
        /// Grabbing an object clears ground and objectstand, so no platform carries it while it is
        /// dragged.
        /// </summary>
        public virtual void Click(Point location)
        {
            clicked = true;
            lastmouse = location;
            ground = false;
            objectstand = null;
        }

        public virtual void Unclick()
        {
            clicked = false;
        }

        public virtual void Act()
        {
            if (clicked)
            {
                // Moves by the cursor's shift since the previous tick, with both points in screen
                // coordinates.
                X += Cursor.X - lastmouse.X;
                Y += Cursor.Y - lastmouse.Y;
                lastmouse = Cursor;
            }
            Animate();
            MoveObjectsStandingOn();
        }

        public virtual CollisionType Hit(GameObject ObjectHit, Side Side)
        {
            return CollisionType.None;
        }

        public void Animate()
        {
            framecount++;
            // A Time of 1 or less advances the frame every tick; a Time of 3 shows a frame for
            // three ticks.
            if (framecount >= CurrentFrame.Time)
            {
                framecount = 0;
                framenum++;
                if (framenum >= CurrentAnimation.FrameCount)
                {
                    // DoNothing holds the last frame, and Loop jumps back to frame loopstart. GoTo
                    // starts animation loopstart at frame 0. Call runs AnimationEnded with the
                    // current index and then steps framenum back by one.
                    switch (CurrentAnimation.OnReachEnd)
                    {
                        case (Animation.EndType.DoNothing):
                            framenum--;
                            break;
                        case (Animation.EndType.Loop):
                            framenum = CurrentAnimation.loopstart;
                            break;
                        case (Animation.EndType.GoTo):
                            framenum = 0;
                            animnum = CurrentAnimation.loopstart;
                            break;
                        case (Animation.EndType.Call):
                            AnimationEnded(animnum);
                            framenum--;
                            break;
                    }
                }
            }
        }

        public virtual void AnimationEnded(int anim)
        {
        }

        public virtual void ChangeAnimation(int num)
        {
            // Resets only on a real change, so asking for the running animation every tick does
            // not restart it.
            if (animnum != num)
            {
                framecount = 0;
                framenum = 0;
                animnum = num;
            }
        }

        public List<CollisionInfo> CheckCollision()
        {
            List<CollisionInfo> collision = new List<CollisionInfo>();
            foreach (Window wind in GameData.hwnds)
            {
                if (!(wind.WindowObj.WindowState == FormWindowState.Minimized) && wind.WindowObj.Visible)
                {
                    // With horizontal overlap, the side is chosen by which edge was crossed since
                    // lastpos. Landing on a top needs this Bottom now at or past the window's Top
                    // while it was at or above the window's previous Top. A window whose edge is
                    // at or beyond the desktop edge never counts on that side.
                    if (Right > wind.Left & Left < wind.Right)
                    {
                        if ((this.Bottom >= wind.Top & lastpos.Bottom <= wind.lastpos.Top) && wind.Top > GameData.screenbounds.Top)
                        {
                            collision.Add(new CollisionInfo(wind, Side.Top, wind.Hit(this, Side.Top)));
                            // continue ends the checks for this window, so each window yields at
                            // most one collision.
                            continue;
                        }
                        else if ((this.Top <= wind.Bottom & lastpos.Top >= wind.lastpos.Bottom) && wind.Bottom < GameData.screenbounds.Bottom)
                        {
                            collision.Add(new CollisionInfo(wind, Side.Bottom, wind.Hit(this, Side.Bottom)));
                            continue;
                        }
                    }
                    if (Bottom >= wind.Top & Top <= wind.Bottom)
                    {
                        if ((this.Right >= wind.Left & lastpos.Right <= wind.lastpos.Left) && wind.Left > GameData.screenbounds.Left)
                        {
                            collision.Add(new CollisionInfo(wind, Side.Left, wind.Hit(this, Side.Left)));
                        }
                        else if ((this.Left <= wind.Right & lastpos.Left >= wind.lastpos.Right) && wind.Right < GameData.screenbounds.Right)
                        {
                            collision.Add(new CollisionInfo(wind, Side.Right, wind.Hit(this, Side.Right)));
                        }
                    }
                }
            }
            return collision;
        }

        public virtual void Deleted()
        {
        }
        /// <summary>
        /// Carries the player by this object's horizontal shift since lastpos and sets the player's
        /// Bottom to this Top: a window moved from Left 100 to 130 moves the player 30 to the
        /// right.
        /// </summary>
        public void MoveObjectsStandingOn()
        {
            if (object.ReferenceEquals (GameData.p1.objectstand, this))
            {
                GameData.p1.X += Left - lastpos.Left;
                GameData.p1.Bottom = Top;
            }
        }
    }
}
