/*
 * Builds a horizontally scrolling strip with one GroupLevelItem per configured group, and keeps
 * the chapter header, the arrows and the unlock button in step with the group at the centre. Each
 * frame, Update works out the centred index from the scroll offset and calls SetGroup when it
 * differs from GameManager's SelectedGroupLevel. SetGroup writes the index into both
 * CurrentGroupIndex and that shared field. Prev, Next and OnActive only move the scroll view, and
 * the selection follows on the next Update.
 */
using UnityEngine;

public class ChonManChoiScreen : ScreenBase 
{
	public static ChonManChoiScreen Instance
	{
		get;
		set;
	}
	
	public UIGrid Grid;
	public System.Collections.Generic.List<GroupLevelItem> ListGroupLevelItems
	{
		get;
		set;
	}
	
	public UIScrollView ScrollView;
	
	public UILabel lblTitle;
	public UILabel lblGroupName;
	public UILabel lblStarToUnlock;
	public UILabel lblStarCount;
	
	public UIButton btnPrev;
	public UIButton btnNext;
	public UIButton btnUnlock;
	
	bool IsScrolling
	{
		get;
		set;
	}
	
	bool Inited
	{
		get;
		set;
	}
	
	int CurrentGroupIndex
	{
		get;
		set;
	}
	
	public override void Awake() 
	{
		base.Awake();
		Instance = this;
		NGUITools.DestroyChildren(Grid.transform);
		ListGroupLevelItems = new System.Collections.Generic.List<GroupLevelItem>();
		// -1 means no group has been applied yet, so the first Update sees a mismatch and calls
		// SetGroup.
		CurrentGroupIndex = -1;
		for (int i = 0; i < ConfigManager.Instance.ListGroupLevels.Count; i ++)
		{
			GameObject prefab = Instantiate(Resources.Load("GUI/Items/GroupLevelItem")) as GameObject;
			prefab.transform.parent = Grid.transform;
			prefab.transform.localScale = Vector3.one;
			GroupLevelItem item = prefab.GetComponent<GroupLevelItem>();
			item.Init(i);
			ListGroupLevelItems.Add(item);
		}
		
		Grid.Reposition();
		ScrollView.ResetPosition();
		ScrollView.onDragStarted += OnStartScroll;
		
		// After 0.1 s the strip scrolls to the last unlocked group, so LastGroupLevelUnlocked must
		// be a valid item index.
		AppUtils.DoAction(() => {
			AppUtils.ScrollViewMove(ScrollView, ListGroupLevelItems[GameManager.Instance.LastGroupLevelUnlocked].transform.localPosition, true);
		}, 0.1f);
	}
	
	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnBackClick();
		}
		if (ListGroupLevelItems == null) return;
		float posX = ScrollView.transform.localPosition.x - 300f;
		// The cast applies to posX before the division, so this is integer division that truncates
		// toward zero. With the -300 offset the index switches halfway: x = -299 gives -599 / -600
		// = 0, x = -301 gives 1, and x = -900 gives 2.
		int index = (int)posX / -600;
		if (GameManager.Instance.SelectedGroupLevel != index)
		{
			SetGroup(index);
		}
		// Shown only for the group right after the last unlocked one, and only while
		// CheckChapterUnlocked reports it as still locked.
		btnUnlock.gameObject.SetActive(CurrentGroupIndex == GameManager.Instance.LastGroupLevelUnlocked + 1 && !GameManager.Instance.CheckChapterUnlocked(CurrentGroupIndex));
	}
			
	public override void OnActive ()
	{
		base.OnActive ();
		
		RefreshChapter();
		
		// If the selection changed while this screen was away, the code scrolls there and lets
		// Update call SetGroup on arrival; otherwise it re-applies the header for the current
		// index.
		if (Inited && CurrentGroupIndex != GameManager.Instance.SelectedGroupLevel)
		{
			AppUtils.ScrollViewMove(ScrollView, ListGroupLevelItems[GameManager.Instance.SelectedGroupLevel].transform.localPosition, true);
		}
		else 
		{
			SetGroup(CurrentGroupIndex);
		}
		
		Inited = true;
		
		BackgroundMusicManager.Instance.UpdateMusic();
		lblStarCount.text = string.Format("{0}/{1}", GameManager.Instance.StarCount, GameManager.Instance.TotalStar);
	}
	
	void OnStartScroll() 
	{
		IsScrolling = true;
	}
	
	/// <summary>
	/// Because both stored indices are set here, Update stops calling this until the scroll
	/// position points at another group. The title uses a 1-based number, while the name key stays
	/// 0-based (index 0 reads "ChapterName0").
	/// </summary>
	public void SetGroup(int index) 
	{
		IsScrolling = false;
		
		CurrentGroupIndex = index;
		GameManager.Instance.SelectedGroupLevel = index;
		btnPrev.gameObject.SetActive(index > 0);
		btnNext.gameObject.SetActive(index < ConfigManager.Instance.ListGroupLevels.Count - 1);
		lblTitle.text = string.Format(Localization.Get("ChapterTitle"), index + 1);
		lblGroupName.text = Localization.Get(string.Format("ChapterName{0}", index));
		// Only groups past the last unlocked one show how many stars they need, taken from that
		// group's StarUnlock config.
		if (index > GameManager.Instance.LastGroupLevelUnlocked)
		{
			lblStarToUnlock.gameObject.SetActive(true);
			lblStarToUnlock.text = string.Format(Localization.Get("ChapterUnlockDescription"), ConfigManager.Instance.ListGroupLevels[index].StarUnlock);
		}
		else 
		{
			lblStarToUnlock.gameObject.SetActive(false);
		}
	}
	
	public void OnBackClick() 
	{
		ScreenManager.Instance.SetScreen(GAME_SCREEN.StartScreen);
	}
	
	public void RefreshChapter()
	{
		foreach (GroupLevelItem item in ListGroupLevelItems)
		{
			item.Init(-1);
		}
	}
	
	public void OnPrevClick() 
	{
		int length = ConfigManager.Instance.ListGroupLevels.Count;
		// Adding length keeps the left operand non-negative, since C# % keeps the dividend's sign.
		// With 5 groups, selecting 0 gives (0 + 4) % 5 = 4, and Next from 4 gives 0.
		int prev = (GameManager.Instance.SelectedGroupLevel + length - 1) % length;
		AppUtils.ScrollViewMove(ScrollView, ListGroupLevelItems[prev].transform.localPosition, true);
	}
	
	public void OnNextClick() 
	{
		int length = ConfigManager.Instance.ListGroupLevels.Count;
		int next = (GameManager.Instance.SelectedGroupLevel + 1) % length;
		AppUtils.ScrollViewMove(ScrollView, ListGroupLevelItems[next].transform.localPosition, true);
	}
	
	public void OnUnlockClick()
	{
		UnlockChapterPopup.Show(CurrentGroupIndex);
	}
}
