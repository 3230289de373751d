/*
 * Shows messages one line at a time on a 0.15-second tick. showText displays a line for a time set
 * by its length. showTexts queues lines that the tick hands to showText one after another, each as
 * the previous line expires, optionally with a matching full-screen texture from showGUIs. OnGUI
 * draws the line in the top 30% of the screen.
 */
using UnityEngine;

public class NaviText : MonoBehaviour
{
	public MapPanelController mapPanelControl;
	
	public GUIStyle guiStyle;
	Rect viewPort = new Rect(0f,0f,1f,.3f); 
	float delayTime;
	int counter;
	
	float delayFactor = .5f;
	
	int multi_text_counter;
	
	public static bool isActive = true;
	
	bool isDisplaying;
	public static bool isBusy;
	
	string[] multi_texts;
	Texture[] multi_textures;
	
	string textToDisplay;
	Texture textureToDisplay;
	
	bool isPaused;
	bool isEnabledTextures;
	
	public float totalTime;
	
	public void Start()
	{
		isActive = true;
		
		InvokeRepeating("SlowUpdate",0f,.150f);
	}
	
	public void GamePause()
	{
		isPaused = true;
	}
	
	public void GameResume()
	{
		isPaused = false;
	}
	
	public void disableTextures()
	{
		isEnabledTextures = false;
	}
	
	public void showGUIs(Texture[] textures)
	{
		multi_textures = textures;
		isEnabledTextures = true;
	}
	
	public void showTexts(string[] texts)
	{
		isBusy = true;
		multi_texts = texts;
		int t = 0;
		foreach (string s in texts)
		{
			t+= s.Length;
		}
		// totalTime scales the total character count by delayFactor and the fixed timestep; the
		// display itself is timed by delayTime in ticks.
		totalTime = t*delayFactor*Time.fixedDeltaTime;
	}
	
	public void showText(string text)
	{
		if (!isActive)
		{
			return;
		}
		
		counter = 0;
		// delayTime counts ticks: a 20-character line gives 10, so it hides once counter reaches
		// 11, about 1.65 seconds.
		delayTime = delayFactor * text.Length;
		textToDisplay = text;
		isDisplaying = true;
		
		if(GetComponent<AudioSource>())
		{
			GetComponent<AudioSource>().Play();
		}
	}
	
	void SlowUpdate()
	{
	
		if (!isPaused)
		{
			if (isDisplaying)
			{	
				counter++;
				if (counter > delayTime)
				{
					isDisplaying = false;
					counter = 0;
				}
			}
			if (multi_texts != null)
			{
				// The queue clears one tick after its last line starts, so isBusy turns false
				// while that line may still be showing.
				if (multi_text_counter >= multi_texts.Length)
				{
					multi_texts = null;
					multi_text_counter = 0;
					isBusy = false;
					return;
				}
				
				if (!isDisplaying)
				{	
					showText(multi_texts[multi_text_counter]);
					
					if (isEnabledTextures)
					{
						// multi_textures is indexed in step with the texts, so it needs at least
						// as many entries while textures are enabled.
						textureToDisplay = multi_textures[multi_text_counter];
					}
					
					multi_text_counter++;
				}
			}
		}
		else
		{
			// While paused, the current line is dropped rather than held; after resuming, the
			// queue continues with the next line.
			isDisplaying = false;
		}
	}
	
	void OnGUI()
    {
		if (isDisplaying && isActive)
		{
			Rect viewportRect = new Rect(Screen.width * viewPort.x,
													Screen.height * viewPort.y,
													Screen.width * viewPort.width,
													Screen.height * viewPort.height);
			
			Utils.DrawOutline(viewportRect,textToDisplay,guiStyle,Color.black,Color.yellow);
			
			if (isEnabledTextures && multi_textures != null && textureToDisplay != null)
			{
				GUI.DrawTexture(new Rect(0f,0f,Screen.width,Screen.height),textureToDisplay);
			}
		}
    }
}
