/*
 * Adds Android build fields to MobileSettings: target graphics, SDK versions, target device, a
 * loader flag, and standalone and loader manifests.
 */
using System;
using UnityEngine;

public class AndroidSettings : MobileSettings
{
    public EditorEnums.AndroidTargetGraphics targetGraphics;
    public EditorEnums.AndroidSdkVersions sdkVersions;
    public EditorEnums.AndroidTargetDevice targetDevice;
    public bool useLoader;
    public UnityEngine.Object standaloneManifest;
    public UnityEngine.Object loaderManifest;
}
