using UnityEngine;
using Combu;

/// <summary>
/// Holds the player's values between the slot machine, the action rounds and the options screen, and
/// keeps the options and the signed-in player's account in PlayerPrefs.
/// </summary>
public class PersistantValues : MonoBehaviour
{
	public int PlayerAccountBalance = 1000;
	public int CurrentPlayRound = 1;
	public int ActiveLines = 1;
	public int BetPerLine = 1;
	public int AimSensitivity = 5;
	public bool ShowBloodSpray = true;
	public bool ShowScreenSpatter = true;
	public bool ShowAdOffers = true;
	public bool HasPlayedOnce = false;
	// Set to request a spin; SlotAutoPlay clears it when the spin starts.
	public bool DoSlotsStart = false;

	public void LoadPlayerPrefs()
	{
		AimSensitivity = PlayerPrefs.GetInt("AimSensitivity", AimSensitivity);
		ShowBloodSpray = PlayerPrefs.GetInt("ShowBloodSpray", ShowBloodSpray ? 1 : 0) == 1;
		ShowScreenSpatter = PlayerPrefs.GetInt("ShowScreenSpatter", ShowScreenSpatter ? 1 : 0) == 1;
	}

	public void SavePlayerPrefs()
	{
		PlayerPrefs.SetInt("AimSensitivity", AimSensitivity);
		PlayerPrefs.SetInt("ShowBloodSpray", ShowBloodSpray ? 1 : 0);
		PlayerPrefs.SetInt("ShowScreenSpatter", ShowScreenSpatter ? 1 : 0);
	}

	// The account is kept under the signed-in player's name.
	public void SaveAccountData()
	{
		string user = CombuManager.platform.localUser.userName + "/";
		PlayerPrefs.SetInt(user + "Balance", PlayerAccountBalance);
		PlayerPrefs.SetInt(user + "Round", CurrentPlayRound);
		PlayerPrefs.SetInt(user + "Lines", ActiveLines);
		PlayerPrefs.SetInt(user + "Bet", BetPerLine);
	}

	// A player with no saved account keeps the current values.
	public void LoadAccountData()
	{
		string user = CombuManager.platform.localUser.userName + "/";
		PlayerAccountBalance = PlayerPrefs.GetInt(user + "Balance", PlayerAccountBalance);
		CurrentPlayRound = PlayerPrefs.GetInt(user + "Round", CurrentPlayRound);
		ActiveLines = PlayerPrefs.GetInt(user + "Lines", ActiveLines);
		BetPerLine = PlayerPrefs.GetInt(user + "Bet", BetPerLine);
	}
}
