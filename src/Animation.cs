/*
 * Builds animations from an INI file and holds their frames. FromINI reads a comma-separated list
 * of animation names from the anims key. For each animation it reads that group's frames list and
 * turns each frame group's image, time, point and bounds keys into a Frame. It then wraps the
 * frames with the group's endtype and loopstart. Each Frame keeps its bitmap plus a horizontally
 * flipped copy, so an object can be drawn facing either way.
 */
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using Rat234;

namespace WindowsZoneLite
{
    public class Animation
    {
        public enum EndType
        {
            DoNothing = 0,
            Loop = 1,
            GoTo = 2,
            Call = 3
        }
        /// <summary>
        /// Checked by GameObject.Animate once the last frame has run its full time.
        /// </summary>
        public EndType OnReachEnd;
        /// <summary>
        /// Its meaning depends on OnReachEnd: for Loop it is the frame index to restart at, for
        /// GoTo the index of the animation to switch to.
        /// </summary>
        public int loopstart;
        /// <summary>
        /// Keeps the caller's collection itself rather than a copy, so later changes the caller
        /// makes to it show up in this animation.
        /// </summary>
        public Animation(Collection<Frame> frames, EndType endtype, int loopst)
        {
            this.Frames = frames;
            OnReachEnd = endtype;
            loopstart = loopst;
        }
        public Animation(Frame[] frames, EndType endtype, int loopst)
        {
            this.Frames = new Collection<Frame>();
            foreach (Frame frame in frames)
            {
                this.Frames.Add(frame);
            }
            OnReachEnd = endtype;
            loopstart = loopst;
        }
        public int FrameCount
        {
            get
            {
                return Frames.Count;
            }
        }
        public Collection<Frame> Frames = new Collection<Frame>();

        public static Collection<Animation> FromINI(string file)
        {
            Collection<Animation> animset = new Collection<Animation>();
            IniFile ini = IniFile.FromFile(file);
            string oldpath = Environment.CurrentDirectory;
            // Relative image paths in the INI resolve against the INI file's own folder while
            // loading; the finally block restores the previous directory even when parsing throws.
            Environment.CurrentDirectory = Path.GetDirectoryName(Path.Combine(Environment.CurrentDirectory, file));
            try
            {
                // Names are split on commas without trimming, so a space after a comma becomes
                // part of the next name.
                foreach (string animname in ini.GetValueOrDefault("anims", "").Split(','))
                {
                    Collection<Frame> tempframe = new Collection<Frame>();
                    foreach (string framename in ini.GetGroup (animname).GetValueOrDefault("frames", "").Split(','))
                    {
                        string strpoint = ini.GetGroup(framename).GetValueOrDefault("point", "0,0");
                        string strbounds = ini.GetGroup(framename).GetValueOrDefault("bounds", "0,0,0,0");
                        // A frame with no image gets a 1x1 bitmap but keeps its time, point and
                        // bounds.
                        if (string.IsNullOrEmpty(ini.GetGroup(framename).GetValueOrDefault("image", "")))
                        {
                            // Bounds go through Rectangle.FromLTRB, so the four numbers are left,
                            // top, right and bottom: "2,4,22,34" gives a 20x30 box at (2,4). A
                            // malformed number makes Int32.Parse throw.
                            tempframe.Add(new Frame(
                                new Bitmap (1, 1),
                                Int32.Parse (ini.GetGroup(framename).GetValueOrDefault("time", "1")),
                                new Point (Int32.Parse (strpoint.Split(',')[0]), Int32.Parse(strpoint.Split(',')[1])),
                                Rectangle.FromLTRB(Int32.Parse(strbounds.Split(',')[0]), Int32.Parse(strbounds.Split(',')[1]), Int32.Parse(strbounds.Split(',')[2]), Int32.Parse(strbounds.Split(',')[3]))));
                        }
                        else
                        {
                            tempframe.Add(new Frame(
                                (Bitmap)Bitmap.FromFile(ini.GetGroup(framename).GetValueOrDefault("image", "")),
                                Int32.Parse(ini.GetGroup(framename).GetValueOrDefault("time", "1")),
                                new Point(Int32.Parse(strpoint.Split(',')[0]), Int32.Parse(strpoint.Split(',')[1])),
                                Rectangle.FromLTRB(Int32.Parse(strbounds.Split(',')[0]), Int32.Parse(strbounds.Split(',')[1]), Int32.Parse(strbounds.Split(',')[2]), Int32.Parse(strbounds.Split(',')[3]))));
                        }
                    }
                    // Enum.Parse takes the EndType member name case-sensitively and throws on an
                    // unknown name.
                    animset.Add(new Animation(
                        tempframe,
                        (EndType)Enum.Parse (typeof (EndType), ini.GetGroup(animname).GetValueOrDefault("endtype", "DoNothing")),
                        int.Parse (ini.GetGroup (animname).GetValueOrDefault ("loopstart", "0"))));
                }
            }
            finally
            {
                Environment.CurrentDirectory = oldpath;
            }
            return animset;
        }
        public class Frame
        {
            private Bitmap leftImage, rightImage;
            public int Time;
            public Bitmap Image (bool right)
            {
                if (right)
                    return rightImage;
                else
                    return leftImage;
            }
            public Point Offset;
            public Rectangle Bounds;
            public Frame(Bitmap img, int time, Point point, Rectangle bounds)
            {
                // The given bitmap serves for facing right; a flipped new copy serves for facing
                // left.
                rightImage = img;
                leftImage = new Bitmap(rightImage);
                leftImage.RotateFlip(RotateFlipType.RotateNoneFlipX);
                Time = time;
                Offset = point;
                Bounds = bounds;
            }
        }
    }
}
