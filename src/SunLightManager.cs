/*
 * Every two seconds, checks the realtime shadow setting. When it has changed, sets the sun's
 * shadows to none for 0 and to hard for any other value.
 */
using UnityEngine;

public class SunLightManager : MonoBehaviour {
	public Light sunLight;
	/// <summary>
	/// Starting at -1 makes the first poll always apply the setting.
	/// </summary>
	private int prevShadowSetting = -1;

	void Start () {
		InvokeRepeating("SlowUpdate", 0, 2.0f);
	}
	
	void SlowUpdate () {
		if (prevShadowSetting != GlobalGraphics.realtimeShadow)
		{
			prevShadowSetting = GlobalGraphics.realtimeShadow;

			if (GlobalGraphics.realtimeShadow == 0)
			{
				sunLight.shadows = LightShadows.None;
			}
			else
			{
				sunLight.shadows = LightShadows.Hard;
			}
		}
	}
}
