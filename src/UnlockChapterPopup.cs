/*
 * Purchase prompt for a locked chapter. Show replaces any open instance, and Init stores the
 * chapter index, fills the 1-based chapter labels and prices, and scales the panel in. Buying this
 * chapter passes the chapter index itself as the IAP product index, while buying all chapters uses
 * product 0. Every button logs a "Purchase" analytics event with that index, and closing logs -1.
 * Escape and Close both slide the panel off and destroy it after 0.2 s.
 */
using UnityEngine;

public class UnlockChapterPopup : MonoBehaviour 
{
	public static UnlockChapterPopup Instance
	{
		get;
		set;
	}
	
	public GameObject MainContainer;
	public UILabel lblPrice0;
	public UILabel lblPrice1;
	public UILabel lblUnlock1;
	public UILabel lblUnlock5;
	
	int ChapterIndex
	{
		get;
		set;
	}
	
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnCloseClick();
		}	
	}
	
	public static void Show(int group_index)
	{
		DestroyPopup();
		Instance = ((GameObject) Instantiate(Resources.Load("Popup/UnlockChapterPopup"))).GetComponent<UnlockChapterPopup>();
		PopupManager.instance.Add(Instance.gameObject);
		Instance.transform.localScale = Vector3.one;
		Instance.Init(group_index);
	}
	
	public void Init(int group_index)
	{
		gameObject.SetActive(true);
		ChapterIndex = group_index;
		lblUnlock1.text = string.Format(Localization.Get("UnlockLabel1"), group_index + 1);
		lblUnlock5.text = string.Format(Localization.Get("UnlockLabel5"), group_index + 1);
		// lblPrice0 and lblPrice1 show the prices of the same two product indices the purchase
		// buttons use: group_index and 0.
		lblPrice0.text = IAPManager.Instance.GetLocalizedPrice(group_index);
		lblPrice1.text = IAPManager.Instance.GetLocalizedPrice(0);
		MainContainer.transform.localScale = Vector3.zero;
		MainContainer.transform.localPosition = Vector3.zero;
		TweenScale.Begin(MainContainer, 0.2f, Vector3.one);
	}
	
	public static void DestroyPopup()
	{
		if (Instance != null) 
			GameObject.Destroy(Instance.gameObject);
	}
	
	public void OnUnlockThisChapterClick() 
	{
		int sel = ChapterIndex;
		IAPManager.Instance.PurchaseProductIndex(sel);
		GameManager.Instance.SendAnalytics("Purchase", new System.Collections.Generic.Dictionary<string, object>
				{{"purchase", sel}});
	}
	
	public void OnUnlockAllChaptersClick() 
	{
		int sel = 0;
		IAPManager.Instance.PurchaseProductIndex(sel);
		GameManager.Instance.SendAnalytics("Purchase", new System.Collections.Generic.Dictionary<string, object>
				{{"purchase", sel}});
	}
	
	public void OnCloseClick() 
	{
		GameManager.Instance.SendAnalytics("Purchase", new System.Collections.Generic.Dictionary<string, object>
				{{"purchase", -1}});
		TweenPosition.Begin(MainContainer, 0.2f, new Vector3(700f, 0f, 0f));
		AppUtils.DoAction(() => {
			DestroyPopup();
		}, 0.2f);
	}
	
	public void OnRestoreClick()
	{
		// Restore goes straight to IAPManager and does not log an analytics event.
		IAPManager.Instance.RestorePurchased();
	}
}
