// Stand-in for NGUI, the UI library the scripts were written with, which can't be had here: only the
// widgets, tweens and Localization members that they call, in their plainest working form.
using System;
using System.Collections.Generic;
using UnityEngine;

public class UILabel : MonoBehaviour { public string text; }
public class UIButton : MonoBehaviour { }

public class UISprite : MonoBehaviour
{
	public float alpha = 1f;
	public string spriteName;
}

public class UIGrid : MonoBehaviour
{
	public float cellWidth = 200f;

	/// <summary>
	/// Lays children out in one row in child order, i × cellWidth apart; NGUI's grid can also wrap
	/// rows, use cellHeight, sort and skip hidden children.
	/// </summary>
	public void Reposition()
	{
		for (int i = 0; i < transform.ListChildren.Count; i ++) transform.ListChildren[i].localPosition = new Vector3(i * cellWidth, 0f, 0f);
	}
}

public class UIScrollView : MonoBehaviour
{
	public Action onDragStarted;

	public void ResetPosition() { transform.localPosition = Vector3.zero; }

	// The player's swipe, for the host.
	public void Drag(float dx)
	{
		if (onDragStarted != null) onDragStarted();
		transform.localPosition = new Vector3(transform.localPosition.x + dx, transform.localPosition.y, 0f);
	}
}

public static class NGUITools
{
	public static void DestroyChildren(Transform parent)
	{
		foreach (Transform child in parent.ListChildren.ToArray()) UnityEngine.Object.Destroy(child.gameObject);
	}
}

/// <summary>
/// Each frame while enabled, advances by Time.deltaTime / duration and applies; disables itself at the end.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
	public float duration = 1f;
	float factor;

	/// <summary>
	/// Only rewinds the factor, so nothing moves until the next Update; NGUI also samples the start
	/// value at once.
	/// </summary>
	public void ResetToBeginning() { factor = 0f; }
	public void PlayForward() { enabled = true; }

	void Update()
	{
		factor = duration > 0f ? Math.Min(1f, factor + Time.deltaTime / duration) : 1f;
		Sample(factor);
		if (factor >= 1f) enabled = false;
	}

	protected abstract void Sample(float factor);

	protected void Play(float duration)
	{
		this.duration = duration;
		factor = 0f;
		enabled = true;
		if (duration <= 0f) Update();
	}
}

public class TweenAlpha : UITweener
{
	public float from = 1f, to = 1f;
	protected override void Sample(float factor) { GetComponent<UISprite>().alpha = from + (to - from) * factor; }
}

public class TweenRotation : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localEulerAngles = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from, to;
	protected override void Sample(float factor) { transform.localPosition = Vector3.Lerp(from, to, factor); }

	public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
	{
		TweenPosition tween = go.GetComponent<TweenPosition>() ?? go.AddComponent<TweenPosition>();
		tween.from = go.transform.localPosition;
		tween.to = pos;
		tween.Play(duration);
		return tween;
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one, to = Vector3.one;
	protected override void Sample(float factor) { transform.localScale = Vector3.Lerp(from, to, factor); }

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale tween = go.GetComponent<TweenScale>() ?? go.AddComponent<TweenScale>();
		tween.from = go.transform.localScale;
		tween.to = scale;
		tween.Play(duration);
		return tween;
	}
}

/// <summary>
/// Reads the TextAsset Localization: a first row KEY,English,Vietnamese, then a key a row.
/// </summary>
public static class Localization
{
	public static string language = "English";
	static List<string[]> ListRows;

	public static string Get(string key)
	{
		if (ListRows == null)
		{
			ListRows = new List<string[]>();
			foreach (string line in ((TextAsset)Resources.Load("Localization")).text.Split('\n')) ListRows.Add(line.Trim().Split(','));
		}
		int column = Array.IndexOf(ListRows[0], language);
		foreach (string[] row in ListRows)
		{
			if (row[0] == key && column > 0 && column < row.Length) return row[column];
		}
		return key;
	}
}
