/*
 * Keeps a shared instance and shows background pattern N as the sprite named Pattern plus N.
 */
using UnityEngine;

public class BackgroundManager : MonoBehaviour
{
	public static BackgroundManager Instance { get; set; }
	public UISprite Background;

	void Awake()
	{
		Instance = this;
	}

	public void SetPattern(int pattern_id)
	{
		Background.spriteName = "Pattern" + pattern_id;
	}
}
