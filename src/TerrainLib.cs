/*
 * Lists terrain ids as an enum, groups terrain scene codes into tier lists, and maps each code to
 * a display name through a flat pair array read by GetTerrainName.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TerrainLib : MonoBehaviour
{
	public enum TerrainID
	{
		/// <summary>
		/// None is 0; the rest number upward from 1 in declaration order.
		/// </summary>
		None = 0,
		Terrain_Midway,
		Terrain_Oahu2,
		Terrain_Guadalcanal,
		Terrain_NewGuinea_v3_1943,
		Terrain_BOB,
		Terrain_NewGuinea_v3_1944,
		Terrain_Tobruk,
		Terrain_Stalingrad,
		Terrain_Stalingrad_Tank,
		Terrain_Hamburg
	}

	public static string[] TerrainID_str_dev =
	{

	};

	public static string[] TerrainID_str_tier_0 =
	{
		"Terrain_Oahu2",
		"Terrain_Midway",
		"Terrain_Guadalcanal",
		"Terrain_NewGuinea"
	};


	public static string[] TerrainID_str_tier_1 =
	{
		"Terrain_BOB",
		"Terrain_Tobruk"
	};

	public static string[] TerrainID_str_tier_2 =
	{
		"Terrain_Hamburg",
		"Terrain_Stalingrad"
	};

	public static string[] TerrainID_str_GroundStart =
	{
		"Terrain_Tobruk_Tank",
		"Terrain_Stalingrad_Tank_Arcade_2"
	};

	/// <summary>
	/// Even indexes hold codes and the following odd index holds that code's name, so the pairs
	/// must stay adjacent.
	/// </summary>
	public static string[] terrainDictionary = {   "Terrain_Midway", "Battle of Midway",
													"Terrain_Oahu2", "Pearl Harbor",
													"Terrain_Guadalcanal", "Guadalcanal",
													"Terrain_NewGuinea_v3_1943", "New Guinea 1943",
													"Terrain_NewGuinea_v3_1944", "New Guinea 1944",
													"Terrain_BOB", "Battle of Britain",
													"Terrain_Tobruk", "Tobruck",
													"Terrain_Stalingrad", "Battle of Stalingrad",
													"Terrain_Stalingrad_Tank", "Battle of Stalingrad",
													"Terrain_Hamburg",	"Hamburg 1943"
												};

	public static string GetTerrainName(string itemCode)
	{
		// IndexOf finds the code and the next slot is its name, e.g. "Terrain_BOB" at index 10
		// gives index 11, "Battle of Britain". A missing code yields -1, so index 0,
		// "Terrain_Midway", is returned.
		int indexForItemCode = Array.IndexOf(terrainDictionary, itemCode);
		return terrainDictionary[indexForItemCode + 1];
	}
}
