/*
 * Drives the game scene through xUnit facts and checks screens, popups, saved progress, purchases,
 * sounds and animations against printed output and object state. xUnit builds a new instance for
 * each fact, so the constructor resets PlayerPrefs and the paid product list, captures Console
 * output, loads the scene and runs one frame before every fact. Facts then switch screens through
 * ScreenManager, call handlers directly or through Tap, and advance time with Engine.Run or
 * Engine.Frame before asserting. A fact checks that something was saved by calling
 * Program.LoadScene again and reading GameManager back.
 */
using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test plays the scene that the program lays out, from fresh progress.
public class GameTests
{
	/// <summary>
	/// Collects everything the game prints, such as sound, store, analytics and ad lines, so facts
	/// can search it with Contains; facts call GetStringBuilder().Clear() to drop earlier lines
	/// before a check that must see only new output.
	/// </summary>
	StringWriter output = new StringWriter();

	public GameTests()
	{
		// Clearing saved preferences first means the scene loads with fresh progress, default
		// sound settings and the default language.
		PlayerPrefs.DeleteAll();
		// Emptying this list makes every purchase unpaid unless a fact adds product indexes to it.
		AppStore.ListPaidProducts.Clear();
		// Console is process-wide, and that is why the assembly disables parallel test runs: two
		// facts at once would write into each other's captured output.
		Console.SetOut(output);
		Program.LoadScene();
		// One frame lets the loaded scene run its first update before a fact asserts, for example
		// the splash printing its movie line.
		Engine.Frame();
	}

	/// <summary>
	/// Switches to the screen, then finds it and casts it; the cast throws InvalidCastException if
	/// T does not match the screen's type.
	/// </summary>
	static T Show<T>(GAME_SCREEN screen_id) where T : ScreenBase
	{
		ScreenManager.Instance.SetScreen(screen_id);
		return (T)Screen(screen_id);
	}

	static ScreenBase Screen(GAME_SCREEN screen_id)
	{
		// List.Find returns null when no screen has that id, so callers fail with a
		// NullReferenceException on the next member access.
		return ScreenManager.Instance.ListScreens.Find(screen => screen.screenId == screen_id);
	}

	static bool Shown(GAME_SCREEN screen_id)
	{
		// activeSelf reports only the screen object's own flag, not whether a parent is active.
		return Screen(screen_id).gameObject.activeSelf;
	}

	static T Root<T>(string name) where T : Component
	{
		// Finds the first root object with that exact name; a missing name makes Find return null
		// and GetComponent throw.
		return Engine.ListRoots.Find(go => go.name == name).GetComponent<T>();
	}

	static void Tap(Component component, string method)
	{
		// Reflection reaches private handlers as well as public ones; the method must take no
		// arguments because null is passed as the argument list, and a misspelled name makes
		// GetMethod return null so Invoke throws.
		component.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Invoke(component, null);
	}

	static void Play(int group_level, int level, int star_count)
	{
		// The selection and star count are set before the switch, so the result screen sees the
		// level just played; the score is not touched and keeps any value a fact set earlier.
		GameManager.Instance.SelectedGroupLevel = group_level;
		GameManager.Instance.SelectedLevel = level;
		InGameController.Instance.StarCount = star_count;
		ScreenManager.Instance.SetScreen(GAME_SCREEN.KetQuaScreen);
		// One second of engine time lets the result screen finish its win or lose work, such as
		// saving stars and playing the result sound.
		Engine.Run(1f);
	}

	[Fact]
	public void SplashPlaysTheMovieThenShowsTheStartScreen()
	{
		Assert.Contains("movie: logo_gleam.mp4", output.ToString());
		Assert.True(Shown(GAME_SCREEN.StartScreen));
		ScreenManager.Instance.SetScreen(GAME_SCREEN.OptionScreen);
		Root<SplashManager>("SplashManager").Hide();
		// After Hide, the start screen is still hidden 0.1 s later but is shown by 0.25 s.
		Engine.Run(0.1f);
		Assert.False(Shown(GAME_SCREEN.StartScreen));
		Engine.Run(0.15f);
		Assert.True(Shown(GAME_SCREEN.StartScreen));
	}

	[Fact]
	public void IntroFadesTheSpritesInTurnThenShowsTheStartScreen()
	{
		var intro = Show<IntroScreen>(GAME_SCREEN.IntroScreen);
		// Timeline: at 1.6 s the first sprite is part way in and the second has not started; at
		// 2.6 s the first is fully visible; at 7.1 s the whole first set has faded out and the
		// second set is starting.
		Engine.Run(1.6f);
		Assert.InRange(intro.ListSprites1[0].alpha, 0.3f, 0.8f);
		Assert.Equal(0f, intro.ListSprites1[1].alpha);
		Engine.Run(1f);
		Assert.Equal(1f, intro.ListSprites1[0].alpha);
		Engine.Run(4.5f);
		Assert.True(intro.ListSprites1.TrueForAll(sprite => sprite.alpha == 0f));
		Assert.Equal(0f, intro.ListSprites2[0].alpha);
		Engine.Run(1.5f);
		Assert.Equal(1f, intro.ListSprites2[0].alpha);
		Assert.False(Shown(GAME_SCREEN.StartScreen));
		// At 8.6 s the start screen is still hidden; by 12.1 s the intro has handed over to it.
		Engine.Run(3.5f);
		Assert.True(Shown(GAME_SCREEN.StartScreen));

		ScreenManager.Instance.SetScreen(GAME_SCREEN.IntroScreen);
		// Tapping skips the rest of the intro at once, plays the select sound and swaps to the
		// start screen.
		Tap(intro, "OnClick");
		Assert.Contains("sound: UI_select", output.ToString());
		Assert.True(Shown(GAME_SCREEN.StartScreen));
		Assert.False(Shown(GAME_SCREEN.IntroScreen));
	}

	[Fact]
	public void ChapterScreenOpensOnTheLastUnlockedChapterMovesWrapsAndOffersTheUnlock()
	{
		// With the second chapter unlocked, the screen opens on "Chapter 2" rather than the first.
		GameManager.Instance.ListUnlockedGroups[1] = true;
		var screen = Show<ChonManChoiScreen>(GAME_SCREEN.ChonManChoiScreen);
		Engine.Run(1f);
		Assert.Equal("Chapter 2", screen.lblTitle.text);
		Assert.Equal("Reflection", screen.lblGroupName.text);
		Assert.Equal("0/36", screen.lblStarCount.text);
		Assert.False(screen.lblStarToUnlock.gameObject.activeSelf);
		screen.OnNextClick();
		Engine.Run(1f);
		Assert.Equal("Collect 15 stars to unlock", screen.lblStarToUnlock.text);
		Assert.True(screen.btnUnlock.gameObject.activeSelf);
		// Moving next from chapter 3 wraps to chapter 1, and the previous step below wraps back
		// from 1 to 3.
		screen.OnNextClick();
		Engine.Run(1f);
		Assert.Equal("Chapter 1", screen.lblTitle.text);
		Assert.False(screen.btnUnlock.gameObject.activeSelf);
		screen.OnPrevClick();
		Engine.Run(1f);
		Assert.Equal("Chapter 3", screen.lblTitle.text);
		screen.OnUnlockClick();
		Assert.Equal("Unlock chapter 3", UnlockChapterPopup.Instance.lblUnlock1.text);
		// Escape closes the screen and returns to the start screen.
		Engine.Press(KeyCode.Escape);
		Assert.True(Shown(GAME_SCREEN.StartScreen));
	}

	[Fact]
	public void ChapterShowsTheStarsToUnlockOnLockedChaptersAndTheButtonOnlyOnTheNext()
	{
		var screen = Show<ChonManChoiScreen>(GAME_SCREEN.ChonManChoiScreen);
		// SetGroup jumps straight to a chapter without moving the scroll view.
		screen.SetGroup(2);
		Assert.Equal("Collect 15 stars to unlock", screen.lblStarToUnlock.text);
		screen.SetGroup(0);
		Assert.False(screen.lblStarToUnlock.gameObject.activeSelf);
		// With only the first chapter unlocked, a scroll offset of 1200 leaves the unlock button
		// hidden and an offset of 600 shows it; each change needs a frame to take effect.
		AppUtils.ScrollViewMove(screen.ScrollView, new Vector3(1200f, 0f, 0f), false);
		Engine.Frame();
		Assert.False(screen.btnUnlock.gameObject.activeSelf);
		AppUtils.ScrollViewMove(screen.ScrollView, new Vector3(600f, 0f, 0f), false);
		Engine.Frame();
		Assert.True(screen.btnUnlock.gameObject.activeSelf);
	}

	[Fact]
	public void ChapterListLocksItsItemsAfreshOnEachOpening()
	{
		var screen = Show<GroupLvlScreen>(GAME_SCREEN.GroupLvlScreen);
		// Lock flags per item: first chapter open, the other two locked on a fresh profile.
		Assert.Equal(new[] { false, true, true }, screen.ListGroupLevelItems.ConvertAll(item => item.Lock.activeSelf));
		screen.OnBackClick();
		Assert.True(Shown(GAME_SCREEN.StartScreen));
		GameManager.Instance.ListUnlockedGroups[1] = true;
		// Reopening the same screen object recomputes the locks from ListUnlockedGroups, so the
		// second item is now open.
		ScreenManager.Instance.SetScreen(GAME_SCREEN.GroupLvlScreen);
		Assert.Equal(new[] { false, false, true }, screen.ListGroupLevelItems.ConvertAll(item => item.Lock.activeSelf));
	}

	[Fact]
	public void ResultOfAWinIsSavedReportedAndPlayedIn()
	{
		InGameController.Instance.Score = 900;
		Play(0, 0, 3);
		var screen = (KetQuaScreen)Screen(GAME_SCREEN.KetQuaScreen);
		string printed = output.ToString();
		Assert.Contains("sound: win", printed);
		Assert.Contains("leaderboard: stars 3", printed);
		// 3 stars out of the 36 that TotalStar counts is about 8.3 percent, which the expected
		// line shows as 8%.
		Assert.Contains("achievement: Perfectionist 8%", printed);
		Assert.Contains("ad: interstitial", printed);
		Assert.Equal("900", screen.ScoreLabel.text);
		Assert.Equal(new Vector3(170f, -5f, 0f), screen.ListStars[2].transform.localPosition);
		Assert.Equal(Vector3.one, screen.ListStars[2].transform.localScale);
		// Winning level 0 of chapter 0 raises that chapter's max level to 1.
		Assert.Equal(1, GameManager.Instance.ListMaxLevels[0]);
		screen.OnBtnNext();
		Assert.Equal(1, GameManager.Instance.SelectedLevel);
		Assert.True(Shown(GAME_SCREEN.MainScreen));
	}

	[Fact]
	public void ResultKeepsTheBetterStarsAndUnlocksTheNextChapterByStars()
	{
		Play(0, 0, 3);
		output.GetStringBuilder().Clear();
		// A 0-star play counts as a loss and leaves the max level at 1.
		Play(0, 1, 0);
		Assert.Contains("sound: lose", output.ToString());
		Assert.Equal(1, GameManager.Instance.ListMaxLevels[0]);
		// Replaying level 0 with 2 stars keeps the earlier 3 and reports nothing to the
		// leaderboard, because the total did not rise.
		Play(0, 0, 2);
		Assert.DoesNotContain("leaderboard", output.ToString());
		Assert.Equal(3, GameManager.Instance.ListGroupLevelResults[0].ListLevelResults[0].StarCount);
		// Totals: 3 + 2 = 5 leaves chapter 1 locked; 3 + 3 = 6 below unlocks it and shows a toast.
		Play(0, 1, 2);
		Assert.Contains("leaderboard: stars 5", output.ToString());
		Assert.False(GameManager.Instance.CheckChapterUnlocked(1));
		Play(0, 1, 3);
		Assert.True(GameManager.Instance.CheckChapterUnlocked(1));
		Assert.Equal("Chapter 2 unlocked!", ToastPopup.Instance.lblMessage.text);
	}

	[Fact]
	public void ResultNextGoesToTheNextChapterOrOffersItAndHidesOnTheLastLevel()
	{
		// Next from level 3 of chapter 0 opens the unlock popup while chapter 1 is locked, and
		// moves on to chapter 1, level 0 once it is unlocked.
		Play(0, 3, 1);
		var screen = (KetQuaScreen)Screen(GAME_SCREEN.KetQuaScreen);
		screen.OnBtnNext();
		Assert.Equal("Unlock chapter 2", UnlockChapterPopup.Instance.lblUnlock1.text);
		Assert.False(Shown(GAME_SCREEN.MainScreen));
		GameManager.Instance.ListUnlockedGroups[1] = true;
		screen.OnBtnNext();
		Assert.Equal(1, GameManager.Instance.SelectedGroupLevel);
		Assert.Equal(0, GameManager.Instance.SelectedLevel);
		Assert.True(Shown(GAME_SCREEN.MainScreen));
		// Level 3 of chapter 2 hides the next button; retry and home still work.
		Play(2, 3, 1);
		Assert.False(screen.btnNext.gameObject.activeSelf);
		screen.OnBtnRetry();
		Assert.True(Shown(GAME_SCREEN.MainScreen));
		ScreenManager.Instance.SetScreen(GAME_SCREEN.KetQuaScreen);
		screen.OnBtnHome();
		Assert.True(Shown(GAME_SCREEN.ChonManChoiScreen));
	}

	[Fact]
	public void UnlockPopupShowsPricesAndUnlocksNothingUnpaid()
	{
		UnlockChapterPopup.Show(1);
		var popup = UnlockChapterPopup.Instance;
		Assert.Equal("Unlock all chapters", popup.lblUnlock5.text);
		Assert.Equal("$0.99", popup.lblPrice0.text);
		Assert.Equal("$2.99", popup.lblPrice1.text);
		popup.OnUnlockThisChapterClick();
		popup.OnUnlockAllChaptersClick();
		popup.OnRestoreClick();
		Assert.Equal(0, GameManager.Instance.LastGroupLevelUnlocked);
		// Without paid products, neither unlock click changes LastGroupLevelUnlocked, and the
		// store logs product 1 as unpaid.
		Assert.Contains("store: purchase 1 unpaid", output.ToString());
		Assert.Contains("analytics: Purchase purchase=0", output.ToString());
		popup.OnCloseClick();
		// Closing logs purchase=-1, then the container slides away: mid-slide at 0.1 s, and the
		// popup instance is gone by 0.3 s.
		Assert.Contains("analytics: Purchase purchase=-1", output.ToString());
		Engine.Run(0.1f);
		Assert.InRange(popup.MainContainer.transform.localPosition.x, 100f, 600f);
		Engine.Run(0.2f);
		Assert.True(UnlockChapterPopup.Instance == null);
	}

	[Fact]
	public void StoreAnswerPaidUnlocksItsChapterOrAllAndIsSaved()
	{
		AppStore.ListPaidProducts.Add(2);
		IAPManager.Instance.PurchaseProductIndex(1);
		// Product 1 is unpaid and product 2 is paid, so after the reload only the first and third
		// chapters are unlocked, which shows the paid unlock was saved.
		IAPManager.Instance.PurchaseProductIndex(2);
		Program.LoadScene();
		Assert.Equal(new[] { true, false, true }, GameManager.Instance.ListUnlockedGroups);
		AppStore.ListPaidProducts.Add(0);
		// Once product 0 is also marked paid, restoring unlocks every chapter.
		IAPManager.Instance.RestorePurchased();
		Assert.True(GameManager.Instance.ListUnlockedGroups.TrueForAll(unlocked => unlocked));
	}

	[Fact]
	public void ProgressIsReadBackAndItsFiguresFollowIt()
	{
		GameManager.Instance.ListGroupLevelResults[0].ListLevelResults[0].StarCount = 3;
		GameManager.Instance.ListGroupLevelResults[1].ListLevelResults[3].StarCount = 2;
		GameManager.Instance.ListUnlockedGroups[1] = true;
		GameManager.Instance.ListMaxLevels[1] = 3;
		// Saved progress and reloaded: stars 3 + 2 = 5 out of a total of 36, and the unlocked
		// second chapter makes LastGroupLevelUnlocked 1.
		GameManager.Instance.SaveResult();
		Program.LoadScene();
		var game_manager = GameManager.Instance;
		Assert.Equal(5, game_manager.StarCount);
		Assert.Equal(36, game_manager.TotalStar);
		Assert.Equal(3, game_manager.ListMaxLevels[1]);
		Assert.Equal(1, game_manager.LastGroupLevelUnlocked);
		Assert.Equal(0, game_manager.LastGroupLevelEnoughStar);
		// Giving chapter 2 one star moves LastGroupLevelEnoughStar from 0 to 1 without a reload,
		// so this figure is computed from the current results.
		game_manager.ListGroupLevelResults[2].ListLevelResults[0].StarCount = 1;
		Assert.Equal(1, game_manager.LastGroupLevelEnoughStar);
	}

	[Fact]
	public void LanguagePopupSelectsSavesAndUpdatesTheOptionScreen()
	{
		var option_screen = Show<OptionScreen>(GAME_SCREEN.OptionScreen);
		option_screen.OnLanguageClick();
		var popup = SelectLanguagePopup.Instance;
		Assert.True(popup.ListLanguageButtons[0].Selected.activeSelf);
		Assert.False(popup.ListLanguageButtons[1].Selected.activeSelf);
		// Picking the second language updates the option screen label and the localized strings
		// right away.
		Tap(popup.ListLanguageButtons[1], "OnClick");
		Assert.Equal("Tiếng Việt", option_screen.lblLanguage.text);
		Assert.Equal("Chương {0}", Localization.Get("ChapterTitle"));
		popup.OnCloseClick();
		Engine.Run(0.3f);
		Assert.True(SelectLanguagePopup.Instance == null);
		// The reload reads the chosen language back from saved preferences.
		Program.LoadScene();
		Assert.Equal(ELanguage.Vietnamese, GameManager.Instance.Language);
	}

	[Fact]
	public void ToastSlidesInHidesAndIsReused()
	{
		ToastPopup.Show("Hello");
		var toast = ToastPopup.Instance;
		// By 0.4 s the toast has slid in to y = -48; it is still active at 1.7 s and inactive by
		// 1.9 s.
		Engine.Run(0.4f);
		Assert.Equal("Hello", toast.lblMessage.text);
		Assert.Equal(new Vector3(0f, -48f, 0f), toast.ContentTween.transform.localPosition);
		Engine.Run(1.3f);
		Assert.True(toast.gameObject.activeSelf);
		Engine.Run(0.2f);
		Assert.False(toast.gameObject.activeSelf);
		ToastPopup.Show("Again");
		// A second Show reuses the same hidden toast object and activates it again.
		Assert.Same(toast, ToastPopup.Instance);
		Assert.True(toast.gameObject.activeSelf);
	}

	[Fact]
	public void TutorialShowsOnlyTheChosenOneAndATapClosesIt()
	{
		TutorialPopup.Show(1);
		// Only tutorial index 1 is active; the tap then destroys the popup, so Instance is null.
		Assert.Equal(new[] { false, true, false }, TutorialPopup.Instance.ListTutorials.ConvertAll(go => go.activeSelf));
		TutorialPopup.Instance.OnClick();
		Assert.True(TutorialPopup.Instance == null);
	}

	[Fact]
	public void SoundEffectsPlayTheirClipsUnlessMuted()
	{
		var sound_manager = SoundManager.Instance;
		var audio_source = sound_manager.GetComponent<AudioSource>();
		sound_manager.Play(SOUND.UI_CANCEL_SOUND);
		Assert.Equal("UI_cancel", audio_source.clip.name);
		sound_manager.Play(SOUND.END_CHARGE);
		Assert.Equal("EndCharge", audio_source.clip.name);
		sound_manager.Play(SOUND.SLIDE_SOUND);
		// Slide and break sounds pick their clip from lists rather than using a fixed clip.
		Assert.Contains(audio_source.clip, sound_manager.ListSliceSounds);
		sound_manager.Play(SOUND.BREAK_SOUND);
		Assert.Contains(audio_source.clip, sound_manager.ListBreakSounds);
		output.GetStringBuilder().Clear();
		// Charging plays on its own ChargingSound source and prints its own line; END_CHARGE stops
		// that source.
		sound_manager.Play(SOUND.CHARGING);
		Assert.Equal("sound: ChargingSound\n", output.ToString());
		sound_manager.Play(SOUND.END_CHARGE);
		Assert.False(sound_manager.ChargingSound.isPlaying);
		sound_manager.IsPlaySoundEffects = false;
		output.GetStringBuilder().Clear();
		// With effects muted, Play prints nothing.
		sound_manager.Play(SOUND.WIN_SOUND);
		Assert.Equal("", output.ToString());
	}

	[Fact]
	public void SoundPreferencesAreReadBackAndMusicFollowsThem()
	{
		var music = Root<AudioSource>("BackgroundMusicManager");
		// One frame lets the music manager start the background clip.
		Engine.Frame();
		Assert.True(music.isPlaying);
		Assert.Equal("background", music.clip.name);
		SoundManager.Instance.IsPlayBackgroundMusic = false;
		SoundManager.Instance.SaveData();
		BackgroundMusicManager.Instance.UpdateMusic();
		Assert.False(music.isPlaying);
		// After the reload, music stays off because SaveData stored it, and effects keep their
		// default of on.
		Program.LoadScene();
		Assert.False(SoundManager.Instance.IsPlayBackgroundMusic);
		Assert.True(SoundManager.Instance.IsPlaySoundEffects);
	}

	[Fact]
	public void BoxesGetTheirOwnMaterialOtherMeshesKeepTheDefault()
	{
		Assert.Equal("kimcuong", Root<MeshRenderer>("Reflect").material.name);
		Assert.Equal("khucxa", Root<MeshRenderer>("Refract").material.name);
		var refract = Root<RefractController>("Refract");
		// The box material depends on the mesh type: the two box roots start with their own
		// materials, and switching to Polygon falls back to "default".
		refract.MeshType = LevelMeshType.Polygon;
		refract.SetMaterial();
		Assert.Equal("default", Root<MeshRenderer>("Refract").material.name);
	}

	[Fact]
	public void HitStarScalesThenSpinsAndFlies()
	{
		var star = Root<StarController>("Star").transform;
		star.localPosition = new Vector3(1f, 2f, 0f);
		Root<StarController>("Star").OnHit();
		// Timeline: grows above scale 1 by 0.5 s; by 1.5 s it is back to scale 1, has rotated and
		// is partway up from y = 2; by 2.5 s it rests at (5, 12, 0).
		Engine.Run(0.5f);
		Assert.True(star.localScale.x > 1f);
		Engine.Run(1f);
		Assert.Equal(Vector3.one, star.localScale);
		Assert.True(star.localEulerAngles.z > 0f);
		Assert.InRange(star.localPosition.y, 2.5f, 11.5f);
		Engine.Run(1f);
		Assert.Equal(new Vector3(5f, 12f, 0f), star.localPosition);
	}
}
