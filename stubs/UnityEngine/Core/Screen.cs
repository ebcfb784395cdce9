// Stand-in for UnityEngine's Screen, Resolution, SystemInfo and DeviceType (no Unity here): a fixed desktop display and machine description.
using System;

namespace UnityEngine
{
    public struct Resolution
    {
        public int width;
        public int height;
        public int refreshRate;

        public override string ToString() { return width + " x " + height + " @ " + refreshRate + "Hz"; }
    }

    public static class Screen
    {
        static readonly int[,] sizes = { { 1136, 640 }, { 1280, 720 }, { 1334, 750 }, { 1600, 900 }, { 1920, 1080 } };
        static int w = 1920, h = 1080;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        public static bool fullScreen { get; set; }

        /// <summary>The display's modes, largest last (as Unity lists them).</summary>
        public static Resolution[] resolutions
        {
            get
            {
                Resolution[] list = new Resolution[sizes.GetLength(0)];
                for (int i = 0; i < list.Length; i++)
                {
                    list[i].width = sizes[i, 0];
                    list[i].height = sizes[i, 1];
                    list[i].refreshRate = 60;
                }
                return list;
            }
        }

        internal static void ResetState()
        {
            w = 1920;
            h = 1080;
            fullScreen = false;
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            if (width > 0 && height > 0)
            {
                w = width;
                h = height;
            }
            fullScreen = fullscreen;
        }
    }

    public enum DeviceType
    {
        Unknown = 0,
        Handheld = 1,
        Console = 2,
        Desktop = 3
    }

    public static class SystemInfo
    {
        public static string deviceModel { get { return "PC"; } }
        public static string deviceName { get { return Environment.MachineName; } }
        public static DeviceType deviceType { get { return DeviceType.Desktop; } }
        public static string operatingSystem { get { return Environment.OSVersion.ToString(); } }
        public static string deviceUniqueIdentifier { get { return "esports-legend-" + Environment.MachineName.ToLowerInvariant(); } }
    }
}
