using UnityEngine;
using System.Collections.Generic;

public class ScreenManager : MonoBehaviour
{
	public static ScreenManager Instance { get; set; }
	public List<ScreenBase> ListScreens;

	void Awake()
	{
		Instance = this;
	}

	/// <summary>
	/// Hides the other shown screens, then shows the one with that id and lets it run OnActive.
	/// </summary>
	public void SetScreen(GAME_SCREEN screen_id)
	{
		ScreenBase screen = ListScreens.Find(item => item.screenId == screen_id);
		foreach (ScreenBase other in ListScreens)
		{
			if (other == screen || !other.gameObject.activeSelf) continue;
			other.OnDeactive();
			other.gameObject.SetActive(false);
		}
		screen.gameObject.SetActive(true);
		screen.OnActive();
	}
}
