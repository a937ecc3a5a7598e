/*
 * Keeps a shared instance and moves each added popup under itself.
 */
using UnityEngine;

public class PopupManager : MonoBehaviour
{
	public static PopupManager instance { get; set; }

	void Awake()
	{
		instance = this;
	}

	public void Add(GameObject popup)
	{
		popup.transform.parent = transform;
	}
}
