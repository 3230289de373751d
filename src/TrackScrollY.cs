/*
 * Scrolls the texture of the left and right track renderers in step with the track speeds held by
 * TrackAnimation.
 */
using UnityEngine;

public class TrackScrollY : MonoBehaviour {
	public TrackAnimation trackAnimation;
	public float scroll_factor = 0.0025f;
	public Renderer L_renderer;
	public Renderer R_renderer;
	

	float offset_L, offset_R;
	// Use this for initialization
    void Start()
    {
        // The default factor becomes 0.001875.
        scroll_factor = scroll_factor * 0.75f;
    }

    void LateUpdate()
    {
        offset_L = offset_L + trackAnimation.clip_L_spd * scroll_factor;
        // Wraps back to 0 once the offset passes 1, one full repeat of the texture.
        if (offset_L > 1f)
        {
            offset_L = 0f;
        }
        L_renderer.material.mainTextureOffset = new Vector2(0f, offset_L);

        offset_R = offset_R + trackAnimation.clip_R_spd * scroll_factor;
        if (offset_R > 1f)
        {
            offset_R = 0f;
        }
        R_renderer.material.mainTextureOffset = new Vector2(0f, offset_R);
    }
}
