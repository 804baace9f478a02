/*
 * Target platforms, with None as zero; ResourceRootFolders uses them as keys.
 */
using UnityEngine;


public enum Platform {
    None = 0,
    PC = 1,
    WindowsTool = 2,
    Mac = 3,
    Web = 4,
    iPhone_LD = 5,
    iPhone_HD = 6,
    Android = 7
}
