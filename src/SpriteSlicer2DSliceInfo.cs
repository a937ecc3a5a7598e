/*
 * Carries the outcome of one sprite slice: the object cut, the world points where the cut entered
 * and left, and the resulting pieces, whose list starts empty.
 */
using UnityEngine;
using System.Collections.Generic;

public class SpriteSlicer2DSliceInfo
{
	private List<GameObject> m_ChildObjects = new List<GameObject>();

	public GameObject SlicedObject { get; set; }
	public Vector2 SliceEnterWorldPosition { get; set; }
	public Vector2 SliceExitWorldPosition { get; set; }
	public List<GameObject> ChildObjects { get { return m_ChildObjects; } set { m_ChildObjects = value; } }
}
