/*
 * firstTimeInit runs once per instance, on its first OnActive, and the screen's background pattern
 * is applied on every activation. Subclasses keep both only by calling base.OnActive.
 */
using UnityEngine;

public class ScreenBase : MonoBehaviour {
	public GAME_SCREEN screenId;
	public int PatternID;
	
	bool isFirstTimeInitialized = false;
	public virtual void Awake() { }
	public virtual void OnActive()
	{
		if (!isFirstTimeInitialized)
		{
			isFirstTimeInitialized = true;
			firstTimeInit();
		}
		
		BackgroundManager.Instance.SetPattern(PatternID);
	}
	public virtual void OnDeactive() { }
	
	protected virtual void firstTimeInit() { }
}
