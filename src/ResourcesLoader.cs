/*
 * Waits a random 2 to 10 seconds, then loads the named prefab from Resources. It places the prefab
 * as a child at local origin, but only when graphics are not simplified and the device is not
 * low-memory.
 */
using UnityEngine;

public class ResourcesLoader : MonoBehaviour {
	public string assetName;
	
	void Start () {
		Invoke("SlowStart", UnityEngine.Random.Range(2f, 10f));
	}
	
	void SlowStart () {
		if ((GlobalGraphics.simplifyGraphic == 0) && (GlobalGraphics.isLowMemoryDevice != true))
		{
			GameObject o = Instantiate(Resources.Load(assetName, typeof(GameObject))) as GameObject;
			o.transform.parent = transform;
			o.transform.localEulerAngles = Vector3.zero;
			o.transform.localPosition = Vector3.zero;
		}
	}
}
