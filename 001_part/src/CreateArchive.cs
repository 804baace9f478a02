/*
 * Holds a destination archive path and source-asset-to-path entries, with no logic of its own.
 */
using System;
using UnityEngine;

public class CreateArchive : MonoBehaviour
{
	[Serializable]
	public class FromTo
	{
		public UnityEngine.Object From;
		public string To;
	}
	
	public string destinationArchive;
	public FromTo[] files;
}
