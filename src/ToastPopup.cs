using UnityEngine;
using System.Collections;

public class ToastPopup : MonoBehaviour
{
	public static ToastPopup Instance
	{
		get;
		set;
	}
	
	public TweenPosition ContentTween;
	public UILabel lblMessage;
	Coroutine showCoroutine;

	/// <summary>
	/// The toast object is created once and reused; later calls only reactivate it and restart the
	/// animation, stopping the earlier toast's so that it cannot hide the new one.
	/// </summary>
	public static void Show(string message) 
	{
		if (Instance == null)
		{
			GameObject prefab = Instantiate(Resources.Load("Popup/ToastPopup")) as GameObject;
			PopupManager.instance.Add(prefab);
			prefab.transform.localScale = Vector3.one;
			Instance = prefab.GetComponent<ToastPopup>();
		}
		
		Instance.gameObject.SetActive(true);
		// Runs on GameManager rather than the toast, which is inactive until the line above and is
		// later deactivated by Hide.
		if (Instance.showCoroutine != null)
			GameManager.Instance.StopCoroutine(Instance.showCoroutine);
		Instance.showCoroutine = GameManager.Instance.StartCoroutine(Instance.CoShow(message));
	}
	
	/// <summary>
	/// Slides in from y 52 to -48 over 0.3 s, holds until 1.5 s after the start, slides out from
	/// -60 to 60 over 0.3 s, then hides: about 1.8 s in all.
	/// </summary>
	IEnumerator CoShow(string message) 
	{
		lblMessage.text = message;
		ContentTween.ResetToBeginning();
		ContentTween.from = new Vector3(0f, 52f, 0f);
		ContentTween.to = new Vector3(0f, -48f, 0f);
		ContentTween.duration = 0.3f;
		ContentTween.PlayForward();
		yield return new WaitForSeconds(1.5f);
		ContentTween.ResetToBeginning();
		ContentTween.from = new Vector3(0f, -60f, 0f);
		ContentTween.to = new Vector3(0f, 60f, 0f);
		ContentTween.duration = 0.3f;
		ContentTween.PlayForward();
		yield return new WaitForSeconds(0.3f);
		Hide();
	}
	
	public static void Hide()
	{
		if (Instance != null)
			Instance.gameObject.SetActive(false);
	}
}
