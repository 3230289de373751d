/*
 * Scrolls each track material's texture sideways by the clip speeds that TrackAnimation publishes,
 * so the tread moves with the animation.
 */
using UnityEngine;

public class TrackScroll : MonoBehaviour {

	public TrackAnimation trackAnimation;
	public Renderer L_renderer;
	public Renderer R_renderer;
	private float offset_L;
	private float offset_R;
	public float scroll_factor = 0.0025f;
	
	void Start() {
		scroll_factor *= 0.75f;
	}
	
	void LateUpdate() {
	
		offset_L += trackAnimation.clip_L_spd * scroll_factor;
		// The offset resets to 0 once it passes one full texture width.
		if( offset_L > 1.0f ) {
			offset_L = 0.0f;
		}
		
		L_renderer.material.mainTextureOffset = new Vector2( offset_L, 0.0f );
		
		
		offset_R += trackAnimation.clip_R_spd * scroll_factor;
		if( offset_R > 1.0f ) {
			offset_R = 0.0f;
		}
		
		R_renderer.material.mainTextureOffset = new Vector2( offset_R, 0.0f );
	}
}
