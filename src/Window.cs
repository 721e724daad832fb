/*
 * Wraps a desktop window as a solid game object, so the player can stand on it and collide with
 * it. Bounds come from a cached rectangle that is read once in the constructor. The position
 * setters update that cache and move the real window together. Every side reports Solid, and
 * pushability follows whether the window can be moved. Two wrappers are equal when they share a
 * window handle.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using ManagedWinapi.Windows;

namespace WindowsZoneLite
{
    /// <summary>
    /// Flags values, so several collision types can be combined in one result.
    /// </summary>
    [Flags]
    public enum CollisionType : uint { None = 0, Solid = 1, Hurt = 2, Rebound = 4 }
    public enum Side
    {
        Left,
        Top,
        Right,
        Bottom,
        Middle
    }
    public class Window : GameObject
    {
        public SystemWindow WindowObj;
        /// <summary>
        /// Cached bounds; Bounds returns this value and does not re-read the window.
        /// </summary>
        public Rectangle curbnds;
        public override Rectangle Bounds
        {
            get
            {
                return curbnds;
            }
 	    }
        public override bool Pushable
        {
            get
            {
                return WindowObj.Movable;
            }
        }
        public override PointF Position
        {
            get
            {
                return curbnds.Location;
            }
            set
            {
                // Setters keep curbnds and the real window in step. Without the cache update,
                // Bounds would go stale after a push.
                curbnds.Location = Point.Round(value);
                WindowObj.Location = curbnds.Location;
            }
        }
        public override decimal X
        {
            get
            {
                return curbnds.X;
            }
            set
            {
                // Convert.ToInt32 on a decimal rounds half to even, so 2.5 becomes 2 and 3.5
                // becomes 4.
                curbnds.X = Convert.ToInt32(value);
                WindowObj.Location = new Point(Convert.ToInt32(value),curbnds.Y);
            }
        }
        public override decimal Y
        {
            get
            {
                return curbnds.Y;
            }
            set
            {

                curbnds.Y = Convert.ToInt32(value);
                WindowObj.Location = new Point(curbnds.X,Convert.ToInt32(value));
            }
        }

        public Window(SystemWindow wnd)
        {
            WindowObj = wnd;
            curbnds = WindowObj.Rectangle.ToRectangle();
            lastpos = curbnds;
        }
        /// <summary>
        /// Every real side reports Solid. A Middle hit returns None here.
        /// </summary>
        public override CollisionType Hit(GameObject ObjectHit, Side Side)
        {
            switch (Side)
            {
                case Side.Left:
                    return CollisionType.Solid;
                case Side.Right:
                    return CollisionType.Solid;
                case Side.Top:
                    return CollisionType.Solid;
                case Side.Bottom:
                    return CollisionType.Solid;
            }
            return CollisionType.None;
        }
        public override bool Equals(object obj)
        {
            Window other = obj as Window;
            // Equality depends only on the handle, so two wrappers made for the same window at
            // different times compare equal.
            return other != null && WindowObj.HWnd == other.WindowObj.HWnd;
        }
    }
}
