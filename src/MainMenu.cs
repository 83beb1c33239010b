/*
 * Keeps the start button label in step with GameManager.GameInProgress by rewriting it every
 * frame.
 */
using UnityEngine;
using TMPro;

public class MainMenu : MonoBehaviour 
{


	public TextMeshProUGUI startText;
	private PersistantValues persistantValues;
	private GameManager gameManager;


	// Use this for initialization
	void Start () 
	{

		// The parent must carry both components.
		persistantValues = transform.parent.GetComponent<PersistantValues>();
		gameManager = transform.parent.GetComponent<GameManager>();
		startText = transform.Find("StartGameButton/ButtonText").GetComponent<TextMeshProUGUI>();
	}


	void Update () 
	{
		// Nothing is done while the label is missing.
		if(!startText)
		{
			return;
		}
		if(gameManager.GameInProgress)
		{
			startText.text ="Continue Game";
		}
		else
		{			
			startText.text ="Start New Game";
		}


	}

}
