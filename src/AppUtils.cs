using UnityEngine;
using System.Collections;

public static class AppUtils
{
	public static void DoAction(System.Action action, float delay)
	{
		GameManager.Instance.StartCoroutine(CoDoAction(action, delay));
	}

	static IEnumerator CoDoAction(System.Action action, float delay)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	/// <summary>
	/// Scrolls so that the content at position comes to the view's origin.
	/// </summary>
	public static void ScrollViewMove(UIScrollView scroll_view, Vector3 position, bool animated)
	{
		TweenPosition.Begin(scroll_view.gameObject, animated ? 0.3f : 0f, -position);
	}
}
