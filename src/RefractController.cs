/*
 * Box meshes swap the material set by the base class for the "Misc/khucxa" Resources material,
 * while other mesh types keep the base one.
 */
using UnityEngine;

[ExecuteInEditMode]
public class RefractController : SlicedObject {

	public override void SetMaterial ()
	{
		base.SetMaterial ();
		if (MeshType == LevelMeshType.Box)
		{
			var renderer = GetComponent<MeshRenderer>();
			var mat = Resources.Load("Misc/khucxa", typeof(Material)) as Material;
			renderer.material = mat;
		}
	}
}
