/*
 * A language row that stores its language and a callback to run on tap, and shows or hides its
 * Selected mark; Init must come before a tap.
 */
using UnityEngine;

public class LanguageButton : MonoBehaviour
{
	public GameObject Selected;
	public ELanguage Language { get; set; }

	System.Action OnClickAction { get; set; }

	public void Init(ELanguage language, System.Action on_click)
	{
		Language = language;
		OnClickAction = on_click;
	}

	public void SetSelected(bool selected)
	{
		Selected.SetActive(selected);
	}

	void OnClick()
	{
		OnClickAction();
	}
}
