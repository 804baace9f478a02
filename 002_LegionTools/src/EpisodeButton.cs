using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The behaviour of a BUY button: a click on its Button buys gamecontent (the store's part is in
/// the platform's subclass); the other buttons of the screen are disabled meanwhile, and
/// reloadDelegate runs once the content is bought.
/// </summary>
public class EpisodeButton : MonoBehaviour
{
	public delegate void ReloadDelegate();

	public EpisodesManager.GameContent gamecontent;

	public ReloadDelegate reloadDelegate;

	public List<Button> buttons = new List<Button>();

	public void Init()
	{
	}
}
