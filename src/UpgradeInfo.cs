/*
 * Holds a list and a name-keyed dictionary of upgrade entries, each with description, price text
 * and sprite.
 */
using UnityEngine;
using System.Collections.Generic;

public class UpgradeInfo : MonoBehaviour
{
	public List<Info> info = new List<Info>();
	public Dictionary<string, Info> infoPresets = new Dictionary<string, Info>();


	public class Info
	{
		public string desc;
		public string price;
		public Sprite image;

        public Info()
		{
		}
	}
}
