/*
 * On a hit, runs a one-second scale tween, then resets the scale and starts rotation and a move
 * from the current local position to a fixed point.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StarController : MonoBehaviour {
	public GameObject Background;

	void Awake () {
	
	}

	public void OnHit() {
		StartCoroutine(CoHit());
	}

	IEnumerator CoHit() {
		TweenScale tween_scale = GetComponent<TweenScale>();
		tween_scale.ResetToBeginning();
		tween_scale.PlayForward();
		
		yield return new WaitForSeconds(1f);
		
		// Disabled first so the tween stops writing scale and the reset to one holds.
		tween_scale.enabled = false;
		transform.localScale = Vector3.one;
		
		TweenRotation tween_rotation = GetComponent<TweenRotation>();
		tween_rotation.ResetToBeginning();
		tween_rotation.PlayForward();
		
		TweenPosition tween_position = GetComponent<TweenPosition>();
		tween_position.from = transform.localPosition;
		tween_position.to = new Vector3(5, 12, 0);
		tween_position.PlayForward();
	}
}
