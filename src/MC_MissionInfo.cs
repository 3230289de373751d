using UnityEngine;

// This is a data structure class. No execution and configuration there.
public class MC_MissionInfo : MonoBehaviour
{
    public string name;
    [Multiline]
    public string description;
    public Sprite image;

    public TerrainLib.TerrainID map;

    public string mission_name;

    public AircraftLockUnlock.StoreAircraft main_player_equipment;

    public AircraftInfo.AircraftType player_type;

    public int player_engine_id;

    public int player_loadout_id;

    public int start_hour = 12;
    public int start_min = 0;

    /// <summary>
    /// 1 is Blue and 2 is Red; it is compared against Global.playerSide.
    /// </summary>
    public int player_team_id = 1;     // 1 = Blue, 2 = Red
}
