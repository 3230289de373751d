/*
 * colliderForchildren adds a MeshCollider to every direct child when passed true, and destroys
 * each child's MeshCollider when passed false.
 */
using UnityEngine;

public class MeshColliderManagerOnActive : MonoBehaviour {

	void OnEnable () {
	}
	
	void OnDisable()
	{
	}
	
	void colliderForchildren(bool status)
	{
		for (int i=0; i < transform.childCount; i++)
		{
			Transform t = transform.GetChild(i);
			if (status)
			{
				t.gameObject.AddComponent<MeshCollider>();
			}
			else
			{
				MeshCollider c = t.gameObject.GetComponent<MeshCollider>();
				Destroy(c);
			}
		}
	}
}
