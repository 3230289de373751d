/*
 * At start, if the screen size exactly matches any listed width and height pair, sends SetUILayout
 * to this object and its children.
 */
using UnityEngine;

public class ResSpecificUILayoutDevice : MonoBehaviour {
	public DeviceScr[] screenSpecific;

	void Start()
	{
		foreach(DeviceScr ds in screenSpecific)
		{
			if (ds.width==Screen.width && ds.height==Screen.height)
			{
				BroadcastMessage("SetUILayout", SendMessageOptions.DontRequireReceiver);
				// Stopping at the first match keeps duplicate entries from shifting the layout
				// twice.
				break;
			}
		}
	}

	[System.Serializable]
	public class DeviceScr
	{
		public int width;
		public int height;
	}
}
