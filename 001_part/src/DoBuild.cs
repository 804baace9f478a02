using UnityEngine;

/// <summary>
/// Holds settings only; this class itself performs no build of any kind.
/// </summary>
public class DoBuild : MonoBehaviour
{
	// Build target platform
	public EditorEnums.BuildTarget buildTarget;
	
	// Folder where the application will be placed
	public string buildLocation;
	
	// Application file name
	public string buildExecName;

	// Unity Build Options
	
	public bool developmentBuild;
	public bool autoConnectProfiler;
	
	// Enable/disable build
	public bool buildEnabled = true;
}
