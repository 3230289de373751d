/*
 * Keeps named item presets, and records a preset in the item list when one is added by name. A
 * missing name throws.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : MonoBehaviour {

	List<Item> items = new List<Item>();
	Dictionary<string, Item> itemPresets = new Dictionary<string, Item>();

	public void SetPreset(string name, Item preset)
	{
		// Assigning an existing name replaces its preset.
		itemPresets[name] = preset;
	}

	public Item AddNew(string name)
	{
		Item item = itemPresets[name];
		items.Add(item);
		return item;
	}
}
