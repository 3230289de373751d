/*
 * Edit-mode tool: ticking apply replaces every MeshCollider tagged MyAircraftBody in the scene
 * with a BoxCollider fitted to the mesh bounds and keeps its physics material.
 */
using UnityEngine;

[ExecuteInEditMode]
public class Replace_MeshCollider_to_BoxCollider : MonoBehaviour
{	[Header("Make sure reconnect Collider Ignores for all guns")]
	public bool apply;
	
	void Update()
	{	if (apply)
		{	apply = false;
			MeshCollider[] meshColliders = FindObjectsOfType<MeshCollider>();
			foreach (MeshCollider _m in meshColliders) 
			{	if (_m.tag == "MyAircraftBody")
				{	BoxCollider _b = _m.gameObject.AddComponent<BoxCollider>();
					// Mesh bounds are in the mesh's local space, which is the space that
					// BoxCollider center and size use.
					_b.center = _m.sharedMesh.bounds.center;
					_b.size = _m.sharedMesh.bounds.size;
					_b.sharedMaterial = _m.sharedMaterial;
					GameObject.DestroyImmediate(_m);
				}
			}
		}
	}
}
