/*
 * Shows a level's result. OnActive plays a win or lose sound, advances the group's frontier level,
 * and stores and reports a better star count. It hides Next on the final level of the final group,
 * then runs a star animation and a score count-up side by side. When the stars finish, the next
 * group may be unlocked and an interstitial ad is requested. The buttons lead to chapter select,
 * replay the same selection, or move on.
 */
using UnityEngine;
using System.Collections;

public class KetQuaScreen : ScreenBase 
{
	public static KetQuaScreen Instance
	{
		get;
		set;
	}
	
	public UIButton btnNext;
	
	public UILabel ScoreLabel;
	public System.Collections.Generic.List<UISprite> ListStars;
	/// <summary>
	/// Star i flies from its start position to its end position, so the animation handles at most
	/// three stars, and ListStars needs at least StarCount entries.
	/// </summary>
	System.Collections.Generic.List<Vector3> ListStarStartPositions = new System.Collections.Generic.List<Vector3> 
	{
		new Vector3(-300f, -80f, 0f),
		new Vector3(0f, -80f, 0f),
		new Vector3(300f, -80f, 0f)
	};
	
	System.Collections.Generic.List<Vector3> ListStarEndPositions = new System.Collections.Generic.List<Vector3> 
	{
		new Vector3(-170f, -5f, 0f),
		new Vector3(0f, 0f, 0f),
		new Vector3(170f, -5f, 0f)
	};
	
	
	public override void Awake ()
	{
		base.Awake ();
		Instance = this;
	}
	
	public override void OnActive ()
	{
		base.OnActive ();
		
		if (InGameController.Instance.StarCount > 0) 
		{
			SoundManager.Instance.Play(SOUND.WIN_SOUND);
		}
		else 
		{
			SoundManager.Instance.Play(SOUND.LOSE_SOUND);
		}
		
		// Only winning the frontier level, the one equal to ListMaxLevels for the group, with at
		// least one star, moves the frontier forward. Replays of earlier levels leave it alone.
		if (GameManager.Instance.SelectedLevel == GameManager.Instance.ListMaxLevels[GameManager.Instance.SelectedGroupLevel] && InGameController.Instance.StarCount > 0) 
		{
			GameManager.Instance.ListMaxLevels[GameManager.Instance.SelectedGroupLevel] ++;
		}
		
		// Results only ever improve: saving and Google reporting happen only when the new star
		// count beats the stored one. The achievement value is an integer percentage, so 45 of 90
		// stars gives 45 * 100 / 90 = 50.
		if (GameManager.Instance.ListGroupLevelResults[GameManager.Instance.SelectedGroupLevel].ListLevelResults[GameManager.Instance.SelectedLevel].StarCount < InGameController.Instance.StarCount)
		{
			GameManager.Instance.ListGroupLevelResults[GameManager.Instance.SelectedGroupLevel].ListLevelResults[GameManager.Instance.SelectedLevel].StarCount = InGameController.Instance.StarCount;
			GameManager.Instance.SaveResult();
			GoogleServiceManager.Instance.SetStar();
			GoogleServiceManager.Instance.IncrementAchievement(AchievementCode.Perfectionist, GameManager.Instance.StarCount * 100 / GameManager.Instance.TotalStar);
		}
		
		bool is_last_level = GameManager.Instance.SelectedGroupLevel == ConfigManager.Instance.ListGroupLevels.Count - 1 && GameManager.Instance.SelectedLevel == ConfigManager.Instance.ListGroupLevels[GameManager.Instance.SelectedGroupLevel].ListLevels.Count - 1;
		btnNext.gameObject.SetActive(!is_last_level);
		StartCoroutine(CoPlayStar());
		StartCoroutine(CoPlayScore(InGameController.Instance.Score));
	}
	
	void Update() 
	{
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
			OnBtnHome();
		}
	}
	
	IEnumerator CoPlayScore(int score) 
	{
		for (int i = 0; i <= 30; i ++)
		{
			// i runs from 0 to 30 inclusive, so the label ends on the exact score. For a score of
			// 450 it reads 150 at frame 10.
			int temporary_score = i * score / 30;
			ScoreLabel.text = temporary_score.ToString();
			yield return null;
		}
	}
	
	IEnumerator CoPlayStar() 
	{
		foreach (var star in ListStars)
		{
			// All stars are hidden first, so stars from an earlier showing do not linger when
			// fewer are earned.
			star.gameObject.SetActive(false);
		}
		for (int i = 0; i < InGameController.Instance.StarCount; i ++)
		{
			var star = ListStars[i];
			star.gameObject.SetActive(true);
			var tween_position = star.gameObject.GetComponent<TweenPosition>();
			// Tweens are reused when present, so repeated showings do not pile up components.
			if (tween_position == null)
				tween_position = star.gameObject.AddComponent<TweenPosition>();
			tween_position.ResetToBeginning();
			tween_position.from = ListStarStartPositions[i];
			tween_position.to = ListStarEndPositions[i];
			tween_position.duration = 0.2f;
			tween_position.PlayForward();
			var tween_scale = star.gameObject.GetComponent<TweenScale>();
			if (tween_scale == null)
				tween_scale = star.gameObject.AddComponent<TweenScale>();
			tween_scale.ResetToBeginning();
			tween_scale.from = new Vector3(3.2f, 3.2f, 1f);
			tween_scale.to = Vector3.one;
			tween_scale.duration = 0.2f;
			tween_scale.PlayForward();
			// Each star shrinks from 3.2x scale over 0.2 s, and the next one starts after 0.18 s,
			// so the animations overlap slightly.
			yield return new WaitForSeconds(0.18f);
		}
		
		int next_group_level = GameManager.Instance.LastGroupLevelUnlocked + 1;
		// The group after the last unlocked one becomes unlocked once LastGroupLevelEnoughStar
		// reaches it. It is saved and announced with a 1-based number.
		if (GameManager.Instance.LastGroupLevelEnoughStar == next_group_level)
		{
			GameManager.Instance.ListUnlockedGroups[next_group_level] = true;
			GameManager.Instance.SaveResult();
			ToastPopup.Show(string.Format(Localization.Get("ChapterUnlockedMessage"), next_group_level + 1));
		}
		
		AdmobManager.Instance.ShowInterstitial();
	}
	
	public void OnBtnHome()
	{
		ScreenManager.Instance.SetScreen(GAME_SCREEN.ChonManChoiScreen);
	}
	
	public void OnBtnRetry()
	{
		// Retry reopens MainScreen with the selected group and level unchanged.
		ScreenManager.Instance.SetScreen(GAME_SCREEN.MainScreen);
	}
	
	public void OnBtnNext()
	{	
		// On the last level of a group, for example level 9 of 10, Next moves to level 0 of the
		// following group if that group is marked unlocked. Otherwise it opens the unlock popup
		// and stays on this screen.
		if (GameManager.Instance.SelectedGroupLevel <= GameManager.Instance.LastGroupLevelUnlocked && GameManager.Instance.SelectedLevel == ConfigManager.Instance.ListGroupLevels[GameManager.Instance.SelectedGroupLevel].ListLevels.Count - 1)
		{
			int next_group_level = GameManager.Instance.SelectedGroupLevel + 1;
			if (GameManager.Instance.ListUnlockedGroups[next_group_level])
			{
				GameManager.Instance.SelectedGroupLevel ++;
				GameManager.Instance.SelectedLevel = 0;
			}
			else 
			{
				UnlockChapterPopup.Show(next_group_level);
				return;
			}
		}
		else 
		{
			GameManager.Instance.SelectedLevel ++;
		}
		ScreenManager.Instance.SetScreen(GAME_SCREEN.MainScreen);
	}
}
