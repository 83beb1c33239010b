using UnityEngine;
using UnityEngine.UI;
using Combu;
using TMPro;

/// <summary>
/// Signs the player in or registers through Combu from the social screen's fields, and posts and
/// lists the leaderboard.
/// </summary>
public class SocialManager : MonoBehaviour
{
	public void Login()
	{
		CombuManager.platform.Authenticate(Field("Login/UserName"), Field("Login/Password"), OnSignedIn);
	}

	public void Register()
	{
		string userName = Field("Register/UserName");
		string password = Field("Register/Password");
		CombuManager.platform.Register(userName, password, registered =>
		{
			if (registered)
			{
				CombuManager.platform.Authenticate(userName, password, OnSignedIn);
			}
		});
	}

	// GameManager shows the main menu once the local user is authenticated.
	void OnSignedIn(bool success)
	{
		if (success)
		{
			GetComponent<PersistantValues>().LoadAccountData();
		}
	}

	string Field(string path)
	{
		return GetComponent<GameManager>().SocialScreen.transform.Find(path).GetComponent<InputField>().text;
	}

	public void LeaderboardsPost()
	{
		CombuManager.platform.ReportScore(GetComponent<PersistantValues>().PlayerAccountBalance, posted => Debug.Log(posted ? "Score posted." : "The score could not be posted."));
	}

	// Replaces the listed entries with one clone of the template a score.
	public void LeaderboardsScores()
	{
		CombuManager.platform.LoadScores(scores =>
		{
			GameManager gameManager = GetComponent<GameManager>();
			foreach (Transform entry in gameManager.LeaderboardList.content)
			{
				Destroy(entry.gameObject);
			}
			foreach (CombuScore score in scores)
			{
				RectTransform entry = Instantiate(gameManager.LeaderboardEntryTemplate, gameManager.LeaderboardList.content);
				entry.gameObject.SetActive(true);
				entry.Find("Name").GetComponent<TextMeshProUGUI>().text = score.userName;
				entry.Find("Score").GetComponent<TextMeshProUGUI>().text = score.value.ToString();
			}
		});
	}
}
