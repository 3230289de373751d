/*
 * Fades a blip toward full transparency each frame. It reads and writes the colour on this
 * object's renderer or, if it has none, on its first child's, and it removes its SphereCollider
 * one second after Start.
 */
using System;
using UnityEngine;

public class BlipFading : MonoBehaviour
{
	private Color color;

	private Color startColor;

	private Color endColor;

	public float fadeSpeed = 1f;

	private void Start()
	{
		Color color;
		if (base.GetComponent<Renderer>())
		{
			color = base.gameObject.GetComponent<Renderer>().material.GetColor("_Color");
		}
		else
		{
			color = base.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.GetColor("_Color");
		}
		// Only alpha differs between the two colours, so the fade keeps the hue, and the blip
		// starts opaque whatever alpha the material had.
		this.startColor = new Color(color.r, color.g, color.b, 1f);
		this.endColor = new Color(color.r, color.g, color.b, 0f);
		this.color = this.startColor;
		base.Invoke("LateStart", 1f);
	}

	private void LateStart()
	{
		UnityEngine.Object.Destroy(base.gameObject.GetComponent<SphereCollider>());
	}

	private void Update()
	{
		this.color = Color.Lerp(this.color, this.endColor, Time.deltaTime * this.fadeSpeed);
		if (base.GetComponent<Renderer>())
		{
			base.GetComponent<Renderer>().material.SetColor("_Color", this.color);
		}
		else if (base.gameObject.transform.GetChild(0).GetComponent<Renderer>())
		{
			base.gameObject.transform.GetChild(0).GetComponent<Renderer>().material.SetColor("_Color", this.color);
		}
	}
}
