using UnityEngine;

public class ExecutionOrder : MonoBehaviour {
	
	public MonoBehaviour[] queue;
	
	// Returns first found queue item of the type T or null if there's no
	public T GetQueueItem<T>() where T : MonoBehaviour
	{
		// Scans in array order, so the earliest match wins; null entries never match.
		foreach(var item in queue)
		{
			if (item is T)
				return (item as T);
		}
		return null;
	}
}
