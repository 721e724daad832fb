// Plain stand-in for Managed DirectX's DirectSound, which no package registry serves. This machine
// has no sound device, so a buffer only reads its file and Play writes "sound: <file name>" to
// standard output.
namespace Microsoft.DirectX.DirectSound
{
    using System;
    using System.IO;

    public enum CooperativeLevel
    {
        Priority
    }

    public enum BufferPlayFlags
    {
        Default
    }

    public class Device
    {
        public void SetCooperativeLevel(IntPtr owner, CooperativeLevel level)
        {
        }
    }

    public class BufferDescription
    {
        public bool GlobalFocus;
    }

    public class SecondaryBuffer
    {
        string name;

        /// <summary>
        /// A missing file throws, as it does with a sound device.
        /// </summary>
        public SecondaryBuffer(string file, BufferDescription description, Device device)
        {
            File.ReadAllBytes(file);
            name = Path.GetFileName(file);
        }

        public void Play(int priority, BufferPlayFlags flags)
        {
            Console.WriteLine("sound: " + name);
        }
    }
}
