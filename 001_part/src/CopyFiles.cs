/*
 * An inspector list of copy entries, each with a source asset and a destination path string.
 */
using System;
using UnityEngine;

public class CopyFiles : MonoBehaviour
{
	[Serializable]
	public class CopyFile
	{
		public UnityEngine.Object From;
		public string To;
	}
	
	public CopyFile[] files;
}
