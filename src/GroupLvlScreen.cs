/*
 * Fills a grid with one GroupLevelItem per configured group on Awake, calling Init with each
 * index, and re-initialises every item with -1 on each activation. Back returns to the start
 * screen. Unlike ChonManChoiScreen, it tracks no selected group.
 */
using UnityEngine;

public class GroupLvlScreen : ScreenBase {
	
	public UIScrollView ScrollView;
	public UIGrid Grid;
	public System.Collections.Generic.List<GroupLevelItem> ListGroupLevelItems
	{
		get;
		set;
	}
	
	void Awake() 
	{
		NGUITools.DestroyChildren(Grid.transform);
		ListGroupLevelItems = new System.Collections.Generic.List<GroupLevelItem>();
		for (int i = 0; i < ConfigManager.Instance.ListGroupLevels.Count; i ++)
		{
			GameObject prefab = Instantiate(Resources.Load("GUI/Items/GroupLevelItem")) as GameObject;
			prefab.transform.parent = Grid.transform;
			prefab.transform.localScale = Vector3.one;
			GroupLevelItem item = prefab.GetComponent<GroupLevelItem>();
			item.Init(i);
			ListGroupLevelItems.Add(item);
		}
		
		// The grid is laid out before the scroll view is reset, so the reset measures the filled
		// grid.
		Grid.Reposition();
		ScrollView.ResetPosition();
	}
	
	public override void OnActive ()
	{
		base.OnActive ();
		RefreshChapter();
	}
	
	public void RefreshChapter()
	{
		foreach (GroupLevelItem item in ListGroupLevelItems)
		{
			item.Init(-1);
		}
	}
	
	public void OnBackClick() 
	{
		ScreenManager.Instance.SetScreen(GAME_SCREEN.StartScreen);
	}
}
