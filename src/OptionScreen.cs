/*
 * The options screen: whenever ScreenManager shows it, its label takes the current language's
 * title, and the language entry opens the language popup.
 */
using UnityEngine;

public class OptionScreen : ScreenBase
{
	public static OptionScreen Instance { get; set; }
	public UILabel lblLanguage;

	public override void Awake()
	{
		base.Awake();
		Instance = this;
	}

	public override void OnActive()
	{
		base.OnActive();
		UpdateLanguage();
	}

	public void UpdateLanguage()
	{
		lblLanguage.text = GameManager.LanguageTitles[GameManager.Instance.Language];
	}

	public void OnLanguageClick()
	{
		SelectLanguagePopup.Show();
	}
}
