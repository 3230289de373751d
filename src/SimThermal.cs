/*
 * Spawns cloudRenderMax randomly chosen cloud prefabs at the top of this object's vertical scale
 * and parents them to it.
 */
using UnityEngine;

public class SimThermal : MonoBehaviour 
{
	public GameObject[] cloudPrefabs;
	public int cloudRenderMax = 1;

	void Start()
	{
		// If the object already has children, no more clouds are spawned.
		if (this.transform.childCount > 0)
			return;

		float AbsHeight = transform.localScale.y / 2f + transform.position.y;

		for (int i = 0; i < cloudRenderMax; i++)
		{
			float rand_x = 0f;
			float rand_z = 0f;

			int cloddRandomNumber = UnityEngine.Random.Range(0, cloudPrefabs.Length);

			GameObject cloud = GameObject.Instantiate(cloudPrefabs[cloddRandomNumber],
                new Vector3(transform.position.x+rand_x, AbsHeight, transform.position.z+rand_z),Quaternion.identity)  as GameObject;
			
			cloud.transform.parent = base.gameObject.transform; 
		}
	}
}
