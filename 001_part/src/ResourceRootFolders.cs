/*
 * Builds, once in the static constructor, a map from each Platform to an ordered list of resource
 * root folder names. Every non-null list includes SVN and ends with Platform/Common. Mobile lists
 * share the iOSAudioUsed entry, and Android lists the iOS high-definition folders after its own.
 */
using System.Collections.Generic;

public static class ResourceRootFolders {
	public static readonly Dictionary<Platform, string[]> Folders;

    /// <summary>
    /// Static field initializers run before the static constructor body, so this is already set
    /// when the map is built.
    /// </summary>
    private static string iOSAudioUsed = "Platform/Mono";

    static ResourceRootFolders() {
        var map = new Dictionary<Platform, string[]>();
        map.Add(Platform.Mac, new string[] { "Platform/OSX",  "Platform/PC", "SpriteSets/PC", "SVN", "Platform/Stereo", "Platform/Common" });
        map.Add(Platform.PC, new string[] { "Platform/Windows", "Platform/PC", "SpriteSets/PC", "SVN", "Platform/Stereo", "Platform/Common"  });
        map.Add(Platform.WindowsTool, new string[] { "Tool", "Platform/Windows", "Platform/PC", "SpriteSets/PC", "SVN", "Platform/Stereo", "Platform/Common"  });
        map.Add(Platform.Web, new string[] { "Platform/Web", "Platform/Windows", "Platform/PC", "SpriteSets/PC", "SVN", "Platform/Stereo", "Platform/Common"  });
        map.Add(Platform.iPhone_HD, new string[] { "Platform/iOS_HiDef", "Platform/iOS",  "SpriteSets/iOS_HiDef", "Platform/Mobile", "SVN", iOSAudioUsed, "Platform/Common"  });
        map.Add(Platform.iPhone_LD, new string[] { "Platform/iOS_LowDef", "Platform/iOS",  "SpriteSets/iOS_LowDef", "Platform/Mobile", "SVN", iOSAudioUsed, "Platform/Common"  });
        map.Add(Platform.Android, new string[] { "Platform/Android", "Platform/iOS_HiDef", "Platform/iOS",  "SpriteSets/iOS_HiDef", "Platform/Mobile", "SVN", iOSAudioUsed, "Platform/Common"});
	    // None maps to null, so readers must check for null before iterating.
	    map.Add(Platform.None, null);

		Folders = map;
	}
}
