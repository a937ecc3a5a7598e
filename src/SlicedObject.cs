/*
 * On Start, gives the object's MeshRenderer the material Misc/default; subclasses can override
 * SetMaterial.
 */
using UnityEngine;

public class SlicedObject : MonoBehaviour
{
	public LevelMeshType MeshType;

	void Start()
	{
		SetMaterial();
	}

	public virtual void SetMaterial()
	{
		GetComponent<MeshRenderer>().material = Resources.Load("Misc/default", typeof(Material)) as Material;
	}
}
