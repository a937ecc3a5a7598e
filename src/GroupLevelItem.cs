using UnityEngine;

public class GroupLevelItem : MonoBehaviour
{
	public GameObject Lock;

	int GroupIndex { get; set; }

	/// <summary>
	/// index -1 keeps the chapter given before; the lock shows while that chapter is locked.
	/// </summary>
	public void Init(int index)
	{
		if (index >= 0) GroupIndex = index;
		Lock.SetActive(!GameManager.Instance.CheckChapterUnlocked(GroupIndex));
	}
}
