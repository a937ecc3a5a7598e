/*
 * Language picker popup. Button i is bound to the ELanguage value i, so the order of
 * ListLanguageButtons must match the enum's order. Show destroys any open instance before creating
 * a new one under PopupManager, and Init marks the current language and scales the panel in. A
 * selection applies at once through GameManager and refreshes OptionScreen if it exists. Close
 * slides the panel right and destroys it after the 0.2 s tween.
 */
using UnityEngine;

public class SelectLanguagePopup : MonoBehaviour 
{
	public static SelectLanguagePopup Instance
	{
		get;
		set;
	}
	
	public GameObject MainContainer;
	public System.Collections.Generic.List<LanguageButton> ListLanguageButtons;
	public UILabel lblLanguageSelected;
	
	int ChapterIndex
	{
		get;
		set;
	}
	// Use this for initialization
	void Awake () 
	{
		for (int i = 0; i < ListLanguageButtons.Count; i ++)
		{
			LanguageButton button = ListLanguageButtons[i];
			// A fresh local is made on each pass so every lambda captures its own language;
			// capturing i would give every button the loop's final value.
			ELanguage language = (ELanguage)i;
			button.Init(language, () => 
			            {
				OnSelectLanguage(language);
			});
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnCloseClick();
		}	
	}
	
	public static void Show()
	{
		DestroyPopup();
		Instance = ((GameObject) Instantiate(Resources.Load("Popup/SelectLanguagePopup"))).GetComponent<SelectLanguagePopup>();
		PopupManager.instance.Add(Instance.gameObject);
		Instance.transform.localScale = Vector3.one;
		Instance.Init();
	}
	
	public void Init()
	{
		// Reusing OnSelectLanguage highlights the current button and sets the label, and it also
		// calls SetLanguage again with the unchanged language.
		OnSelectLanguage(GameManager.Instance.Language);
		gameObject.SetActive(true);
		MainContainer.transform.localScale = Vector3.zero;
		MainContainer.transform.localPosition = Vector3.zero;
		TweenScale.Begin(MainContainer, 0.2f, Vector3.one);
	}
	
	public void OnSelectLanguage(ELanguage language)
	{
		foreach (LanguageButton button in ListLanguageButtons)
		{
			button.SetSelected(button.Language == language);	
		}
		lblLanguageSelected.text = GameManager.LanguageTitles[language];
		GameManager.Instance.SetLanguage(language, true);
		if (OptionScreen.Instance != null)
		{
			OptionScreen.Instance.UpdateLanguage();	
		}
	}
	
	public static void DestroyPopup()
	{
		if (Instance != null) 
			GameObject.Destroy(Instance.gameObject);
	}
	
	public void OnCloseClick() 
	{
		TweenPosition.Begin(MainContainer, 0.2f, new Vector3(700f, 0f, 0f));
		AppUtils.DoAction(() => {
			DestroyPopup();
		}, 0.2f);
	}
}
