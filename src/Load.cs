using UnityEngine;
using System.Collections;

/// <summary>
/// The load script has been made obselete.
/// </summary>
public class Load : MonoBehaviour {
	
	public string levelToLoad;	//The level to load
	public GameObject text;
	public GameObject texture;
	private int loadProgress;
	
	public GUITexture button;
	
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
		//make the loading screen invisable
		text.SetActive(false);
		// The loading screen stays hidden until a level load starts.
		texture.SetActive(false);
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//on aya press
		if(Input.GetKeyDown(KeyCode.Space)){
			StartCoroutine(DisplayLoadScreen(levelToLoad));	//displays the load screen
		}
		
		//mobile input
		if(Input.touchCount > 0){
		// Only the first touch is checked, and only as it begins on the button.
		if(Input.GetTouch(0).phase == TouchPhase.Began && button.HitTest(Input.GetTouch(0).position))
			{
				StartCoroutine(DisplayLoadScreen(levelToLoad));	//displays the load screen
			}
		}
	}
	
	/// <summary>
	/// Displays the load screen.
	/// </summary>
	/// <param name='level'>
	/// Level.
	/// </param>
	IEnumerator DisplayLoadScreen(string level){
		//screen up
		text.SetActive(true);
		texture.SetActive(true);
		// Shows the progress from any previous load, 0 the first time.
		text.guiText.text = "Loading " + loadProgress + "%";
		
		//load the level
		AsyncOperation async = Application.LoadLevelAsync(level);
		
		while(!async.isDone){
			// progress is 0 to 1, so 0.45 shows as 45 percent.
			loadProgress = (int)(async.progress * 100);
			text.guiText.text = "Loading " + loadProgress + "%";
			// Yields once per frame so the label updates while the level loads.
			yield return null;
		}
	}
}
