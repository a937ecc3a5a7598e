/*
 * Plays a timed intro. Both sprite lists start transparent, then the first list fades in one
 * sprite at a time, is hidden all at once, and the second list fades in the same way before the
 * start screen opens. Each sprite takes a 1 s fade plus a 1 s hold. With three sprites per list
 * the run lasts 1 + 6 + 0.3 + 6 + 0.5 = 13.8 s.
 */
using UnityEngine;
using System.Collections;

public class IntroScreen : ScreenBase {
	public System.Collections.Generic.List<UISprite> ListSprites1;
	public System.Collections.Generic.List<UISprite> ListSprites2;

	int SpriteShowCount
	{
		get;
		set;
	}
	
	void Awake() 
	{
		foreach (UISprite spr in ListSprites1)
		{
			spr.alpha = 0f;
		}
		foreach (UISprite spr in ListSprites2)
		{
			spr.alpha = 0f;
		}
		
		SpriteShowCount = 0;
	}
	
	void Start()
	{
		ShowSprite();
	}
	
	void ShowSprite()
	{
		StartCoroutine(CoShowSprite());
	}
	
	IEnumerator CoShowSprite() 
	{
		yield return new WaitForSeconds(1);
		float effect_time = 1f;
		foreach (UISprite spr in ListSprites1)
		{
			// A fresh TweenAlpha is added for each sprite and destroyed once its fade has had time
			// to finish, leaving the sprite at full alpha.
			var tween_alpha = spr.gameObject.AddComponent<TweenAlpha>();
			tween_alpha.ResetToBeginning();
			tween_alpha.from = 0f;
			tween_alpha.to = 1f;
			tween_alpha.duration = effect_time;
			tween_alpha.PlayForward();
			yield return new WaitForSeconds(effect_time);
			UnityEngine.Object.Destroy(tween_alpha);
			yield return new WaitForSeconds(1f);
		}
		
		// The first set vanishes instantly, with no fade-out, before the second set begins.
		foreach (UISprite spr in ListSprites1)
		{
			spr.alpha = 0f;
		}
		
		yield return new WaitForSeconds(0.3f);
		
		foreach (UISprite spr in ListSprites2)
		{
			var tween_alpha = spr.gameObject.AddComponent<TweenAlpha>();
			tween_alpha.ResetToBeginning();
			tween_alpha.from = 0f;
			tween_alpha.to = 1f;
			tween_alpha.duration = effect_time;
			tween_alpha.PlayForward();
			yield return new WaitForSeconds(effect_time);
			UnityEngine.Object.Destroy(tween_alpha);
			yield return new WaitForSeconds(1f);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		ScreenManager.Instance.SetScreen(GAME_SCREEN.StartScreen);
	}
	
	/// <summary>
	/// A tap skips the sequence; leaving the screen ends its coroutine, so it doesn't call SetScreen
	/// again.
	/// </summary>
	void OnClick() 
	{
		SoundManager.Instance.Play(SOUND.UI_SELECT_SOUND);
		ScreenManager.Instance.SetScreen(GAME_SCREEN.StartScreen);
	}
}
