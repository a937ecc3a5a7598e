/*
 * Plays a full-screen logo video on wake and then switches to the start screen; Hide makes the
 * same switch through AppUtils.DoAction with 0.2f.
 */
using UnityEngine;
using System.Collections;

public class SplashManager : MonoBehaviour {

	// Use this for initialization
	void Awake () {
		StartCoroutine (PlayVideoCoroutine ("logo_gleam.mp4"));		
	}

	IEnumerator PlayVideoCoroutine(string videoPath){
		
		// CancelOnInput lets any input end the video early.
		Handheld.PlayFullScreenMovie(videoPath, Color.black, FullScreenMovieControlMode.CancelOnInput);
		yield return new WaitForEndOfFrame();
		ScreenManager.Instance.SetScreen (GAME_SCREEN.StartScreen);
	}

	public void Hide(){
		AppUtils.DoAction(() => {
		ScreenManager.Instance.SetScreen(GAME_SCREEN.StartScreen);
		}, 0.2f);
	}
}
