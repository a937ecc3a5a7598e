using UnityEngine;

/// <summary>
/// The level that was just played; the game screen itself is not part of these scripts.
/// </summary>
public class InGameController : MonoBehaviour
{
	public static InGameController Instance { get; set; }
	public int StarCount { get; set; }
	public int Score { get; set; }

	void Awake()
	{
		Instance = this;
	}
}
