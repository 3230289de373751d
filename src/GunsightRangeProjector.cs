/*
 * Places each range diamond at height rangeFactor / target distance, so nearer targets sit higher.
 * Skipped in easy flight mode; diamonds stay put while radarRange is not positive.
 */
using UnityEngine;

public class GunsightRangeProjector : MonoBehaviour
{
	public SimRangeDisplay rangeDisplay;

	public Transform[] diamonds;

	public float targetDistance;

	public float rangeFactor = 1f;

	private void Update()
	{
		if (GlobalInput.easyFlightModel)
		{
			return;
		}
		this.targetDistance = this.rangeDisplay.distance;
		Transform[] array = this.diamonds;
		for (int i = 0; i < array.Length; i++)
		{
			Transform transform = array[i];
			if (this.rangeDisplay.radarRange > 0f)
			{
				transform.localPosition = new Vector3(0f, 1f / this.targetDistance * this.rangeFactor, 0f);
			}
		}
	}
}
