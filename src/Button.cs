using UnityEngine;

/// <summary>
/// The Button script deals with stuff on the main menu such as the level selector.
/// </summary>
public class Button : MonoBehaviour {
	/// <summary>
	/// The level1 image.
	/// </summary>
	public Texture level1;
	/// <summary>
	/// The level2 image.
	/// </summary>
	public Texture level2;
	/// <summary>
	/// The level3 image.
	/// </summary>
	public Texture level3;
	/// <summary>
	/// The level4 image.
	/// </summary>
	public Texture level4;
	/// <summary>
	/// The bool for checking if the player has selected level select.
	/// </summary>
	bool selectLevel;
	/// <summary>
	/// The level to load.
	/// </summary>
	private string levelToLoad;
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
	
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//iphone or android use
		if(Input.touchCount > 0){
			// Both touch and mouse over the text open level select; the mouse check needs no
			// click.
			if(guiText.HitTest(Input.GetTouch(0).position)){
				guiText.enabled = false;
				selectLevel = true;
			}
		}
		
		//web player use
		if(guiText.HitTest(Input.mousePosition)){
			guiText.enabled = false;
			selectLevel = true;
		}
	}
	
	/// <summary>
	/// Unitys On GUI function (deal with it - i mean really what is on with this game...everything is "deal with it" atm wtf?).
	/// </summary>
	void OnGUI(){
		//if the level select button has been pressed
		if(selectLevel){
			// The button textures and the scene names they load do not match in order.
			if(GUI.Button(new Rect(Screen.width * 0.1f, (Screen.height/2), 128, 128), level1)){
				Application.LoadLevel("level2");
			}
			if(GUI.Button(new Rect(Screen.width * 0.3f, (Screen.height/2), 128, 128), level2)){
				Application.LoadLevel("level4");
			}
			if(GUI.Button(new Rect(Screen.width * 0.5f, (Screen.height/2), 128, 128), level3)){
				Application.LoadLevel("level3");
			}
			if(GUI.Button(new Rect(Screen.width * 0.7f, (Screen.height/2), 128, 128), level4)){
				Application.LoadLevel("Level5");
			}
		}
	}
	
}
