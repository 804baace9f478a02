// Stand-in for the Unity engine: layer names, Unity's own and the project's (its Tag Manager).
using System;

namespace UnityEngine
{
    public struct LayerMask
    {
        private static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "BackgroundAndDecor" };

        /// <summary>The layer of that name, or -1 if there is none.</summary>
        public static int NameToLayer(string layerName)
        {
            return string.IsNullOrEmpty(layerName) ? -1 : Array.IndexOf(names, layerName);
        }
    }
}
