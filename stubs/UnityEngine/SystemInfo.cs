// Stand-in for the Unity engine: what the device tells about itself.
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public static class SystemInfo
    {
        /// <summary>A hash that stays the same on this machine, as Unity's stays on one device.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                return Convert.ToHexString(hash).ToLowerInvariant();
            }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static string graphicsDeviceVersion
        {
            get { return "OpenGL ES 2.0"; }
        }

        public static string deviceModel
        {
            get { return "Unity stand-in (" + RuntimeInformation.OSArchitecture + ")"; }
        }
    }
}
