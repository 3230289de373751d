using UnityEngine;

/// <summary>
/// The aircraft's skins. In the lobby (isLobbyMode) the player cycles them and confirms one, kept
/// per aircraft as its Misc upgrade; in the game the kept skin is put on, and told to the other
/// players' copies, which put it on too. AI aircraft get theirs through applySkin.
/// </summary>
public class UpgradableSkin : MonoBehaviour {

	public bool isLobbyMode;
	public string aircraftName;
	public Material[] skins;
	public string[] skinNames;
	public Renderer[] renderers;

	int skinIndex;

	string Key ()
	{
		return aircraftName + "_" + UpgradeList.UpgradeType.Misc.ToString ();
	}

	void Start ()
	{
		skinIndex = VelnodexCloud.GetInt (Key (), 0);
		ApplySkinIndex (skinIndex);
		if (!isLobbyMode) {
			SendMessageUpwards ("SetSkinIndex", skinIndex, SendMessageOptions.DontRequireReceiver);
		}
	}

	void ApplySkinIndex (int index)
	{
		skinIndex = index;
		foreach (Renderer r in renderers) {
			r.material = skins [index];
		}
		if (isLobbyMode) {
			LoadoutPanelManager.skinDesc = skinNames [index];
		}
	}

	public void SwitchSkin ()
	{
		ApplySkinIndex ((skinIndex + 1) % skins.Length);
	}

	public void ConfirmSkinSelect ()
	{
		VelnodexCloud.SetInt (Key (), skinIndex);
	}

	void UpdateSkinIndex (int index)
	{
		ApplySkinIndex (index);
	}

	void applySkin (int index)
	{
		ApplySkinIndex (index);
	}
}
