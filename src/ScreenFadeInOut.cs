using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Drives a full-screen Image: waits DelayTime, fades it to clear, waits DisplayTime, then fades to
/// black and loads NextScene.
/// </summary>
public class ScreenFadeInOut : MonoBehaviour {

	public bool DoFadeIn = true;
	public float FadeInSpeed = 0.5f;

	public bool DoFadeOut = true;
	public float FadeOutSpeed = 0.5f;

	public float DelayTime = 1f;
	public float DisplayTime = 3f;
	public string NextScene;
		
	private Image fadeImage;
	private bool sceneStarting = false;
	private bool sceneEnding = false;
	
	void Awake ()
	{   
		fadeImage = GetComponent<Image>();
	}

	void Start ()
	{   
		// Resets the time scale so Invoke and the fade run even if the previous scene paused the
		// game at zero.
		Time.timeScale = 1;
		Invoke("TriggerStartOfScene", DelayTime);
	}

	void Update ()
	{
		if(sceneStarting)
		{
			FadeIn();
		}
		else if(sceneEnding)
		{
			FadeOut();
		}
	}

	void FadeIn()
	{   
		if(DoFadeIn)
		{   
			FadeToClear();
		}
		else
		{   
			//just set the alpha back to clear
			fadeImage.color = Color.clear;
		}

		//since the above lerping is asymptotic (meaning that it approaches but never hits the target colour), 
		//it is necessary to smooth our way to the end by setting the colour to clear and disabling the image 
		//once the alpha gets low enough.

		if(fadeImage.color.a <= 0.01f)
		{
			//... then set the colour to be completely transparent (clear) so that you no longer see it slowly. 
			fadeImage.color = Color.clear;
			//... but also since the colour being clear might mean that the screen obscured, set the gameobject to not render at all
			fadeImage.enabled = false;

			// Once the image is disabled the alpha stays at or below 0.01, so this runs only on
			// the frame the threshold is crossed.
			Invoke("TriggerEndOfScene", DisplayTime);
		}
	}

	void TriggerEndOfScene()
	{
		//after the fading is done, the scene needs to fade out again maybe
		sceneStarting = false;
		// Update checks sceneStarting first, so it must be cleared here or the fade out would
		// never run.
		sceneEnding = true;
	}

	void TriggerStartOfScene()
	{
		//initiated the fade in
		sceneStarting = true;
	}

	public void FadeOut()
	{
		if(DoFadeOut)
		{
			//fade transition to black
			//make the image visible again, since it was set not to render at the end of FadeIn
			fadeImage.enabled = true;
			FadeToBlack();
		}

		//the screen is almost fully black (or fading out is disabled)
		if(fadeImage.color.a > 0.99f || !DoFadeOut)
		{	
			//... then load the next level
			fadeImage.color = Color.black;

			// An empty NextScene keeps the screen black without loading a scene; this runs every
			// frame after the threshold is reached.
			if(NextScene != string.Empty)
			{	
				SceneManager.LoadScene(NextScene);
			}
		}
	}

	void FadeToClear()
	{
		// Each frame moves a deltaTime/FadeInSpeed share of the remaining distance, so at 60 fps
		// with 0.5 about 3.3% of the remaining alpha goes per frame.
		fadeImage.color = Color.Lerp (fadeImage.color, Color.clear, Time.deltaTime / FadeInSpeed);
	}

	void FadeToBlack()
	{	
		fadeImage.color = Color.Lerp (fadeImage.color, Color.black, Time.deltaTime / FadeOutSpeed);
	}
}
