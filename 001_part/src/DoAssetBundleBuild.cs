/*
 * Extends the DoBuild settings with a Scenes reference and has no logic of its own.
 */
using UnityEngine;

public class DoAssetBundleBuild : DoBuild {
	
	public Scenes scenes;
}
