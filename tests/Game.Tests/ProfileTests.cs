/*
 * Round-trips the static pilot profile through PlayerPrefs. A load from empty storage yields the
 * guest defaults, and a save followed by scrambling the in-memory fields and reloading restores
 * the saved values. The cloud backup tables end up holding those same values.
 */
using UnityEngine;
using Xunit;

public class ProfileTests : GameTest
{
	[Fact]
	public void Profile_survives_a_save_and_a_load_and_a_new_device_starts_as_guest()
	{
		GlobalPilotProfile._LoadSettings();
		Assert.Equal("Guest", GlobalPilotProfile.profileCallsign);
		Assert.Equal(4f, GlobalPilotProfile.profileMaxG);
		Assert.Equal(0, GlobalPilotProfile.german_profile_AA_Kills);

		GlobalPilotProfile.profileCallsign = "Hawk";
		GlobalPilotProfile.profileMaxG = 7.5f;
		GlobalPilotProfile.german_profile_AA_Kills = 12;
		GlobalPilotProfile.russian_profile_victory = 3;
		GlobalPilotProfile.SetGoldAmount(250);
		GlobalPilotProfile.SaveSettings(false);

		// The fields are scrambled before reloading, so each later assertion can only pass if
		// _LoadSettings reads the stored values back.
		GlobalPilotProfile.profileCallsign = "Other";
		GlobalPilotProfile.profileMaxG = 1f;
		GlobalPilotProfile.german_profile_AA_Kills = 0;
		GlobalPilotProfile.russian_profile_victory = 0;
		GlobalPilotProfile.player_goldMedal_amount = 0;
		GlobalPilotProfile._LoadSettings();

		Assert.Equal("Hawk", GlobalPilotProfile.profileCallsign);
		Assert.Equal(7.5f, GlobalPilotProfile.profileMaxG);
		Assert.Equal(12, GlobalPilotProfile.german_profile_AA_Kills);
		Assert.Equal(3, GlobalPilotProfile.russian_profile_victory);
		Assert.Equal(250, GlobalPilotProfile.player_goldMedal_amount);
		// What the cloud backup uploads mirrors what was read and written.
		Assert.Equal("Hawk", VelnodexCloudDataSaveRestoreManager.dataTable_String["profileCallsign"]);
		Assert.Equal(12, VelnodexCloudDataSaveRestoreManager.dataTable_Int["german_profile_AA_Kills"]);

		// Clearing every PlayerPrefs key makes the next load behave as on a device with nothing
		// saved, so the guest defaults return.
		PlayerPrefs.DeleteAll();
		GlobalPilotProfile._LoadSettings();
		Assert.Equal("Guest", GlobalPilotProfile.profileCallsign);
		Assert.Equal(4f, GlobalPilotProfile.profileMaxG);
		Assert.Equal(0, GlobalPilotProfile.player_goldMedal_amount);
	}
}
