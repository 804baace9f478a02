/*
 * Keeps its object across scene loads. Any MainMenuNotification loads the Menu scene whatever its
 * string, and Init does nothing.
 */
using UnityEngine;
using System.Security;


public class LORVOZAManager : MonoBehaviour
{
	// Use this for initialization
	public static void Init()
	{
	}
	
	public void Awake()
	{
		DontDestroyOnLoad(gameObject) ;
	}
	
	public void MainMenuNotification(string empty)
	{
		LoadLevelHelper.LoadLevel(@"Menu");
	}
}
