using UnityEngine;
using System.Collections;

/// <summary>
/// The LoadLevel script deals with loading the next level, controlling the enemys spawn location, the enemys spawning, the displaying of the next lavel button, restart level button, making the ads display new ad code, checking if hte player has finished the level and the loading of a new level.
/// </summary>
public class LoadLevel : MonoBehaviour {
	/// <summary>
	/// The enemy object.
	/// </summary>
	public GameObject enemyPrefab;
	/// <summary>
	/// How many enemys are needed to kill to get to the next level.
	/// </summary>
	public int enemiesToKill = 1;
	/// <summary>
	/// The time to spawn the next enemy.
	/// </summary>
	private float spawnEnemyTime;
	/// <summary>
	/// The spawn position array for the enemies.
	/// </summary>
	public Vector3[] spawnPos;
	/// <summary>
	/// if to show the level done button.
	/// </summary>
	private bool showButton;
	/// <summary>
	/// if to show the next lvl or restart level button variable - this is to stop the continue resume button from showing up on the first level.
	/// </summary>
	public bool showContinue;
	/// <summary>
	/// If to reset the level.
	/// </summary>
	public bool resetLevel;
	/// <summary>
	/// The position of the button rect.
	/// </summary>
	private Rect pos;
	/// <summary>
	/// The continue texture.
	/// </summary>
	public Texture2D continueTex;
	/// <summary>
	/// The restart level texture.
	/// </summary>
	public Texture2D restard;
	/// <summary>
	/// The next level texture.
	/// </summary>
	public Texture2D nextLevel;
	/// <summary>
	/// The level to load next.
	/// </summary>
	public string levelToLoad;
	/// <summary>
	/// The index of the next spawn position.
	/// </summary>
	private int spawnIndex;
	/// <summary>
	/// if to show an ad.
	/// </summary>
	private bool showAd;
	/// <summary>
	/// The interstitial ad.
	/// </summary>
	private com.microeyes.admob.InterstitialAd l_interAd;

	/// <summary>
	/// used for the buton height width and GUI stuff... draws the button.
	/// </summary>
	private GUIContent content = new GUIContent();
	
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {	
		//button pos
		pos = new Rect(Screen.width / 2 - 128, Screen.height / 2 - 64, 256, 128);
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//spawning the enemys
		//check if it should spawn yet and it should spawn and the time is appropriate
		if(enemiesToKill > 0 && Time.time > spawnEnemyTime && GameObject.FindGameObjectsWithTag("Respawn").Length < 3){
			//check if the it has reached the end of the array
			if(spawnIndex >= spawnPos.Length){
				// Spawn positions are reused in a cycle; with 3 positions the fourth enemy goes at
				// index 0.
				spawnIndex = 0; //wrap back to the first spawn position
			}
			// enemiesToKill counts enemies still to spawn, not ones still alive.
			enemiesToKill--;	//take one of the enemies left to spawn
			// At least 3 seconds between spawns, and only while fewer than 3 Respawn tagged
			// objects exist.
			spawnEnemyTime = Time.time + 3;	//how long the time to spawn should be
			//spawn the enemy
			Instantiate(enemyPrefab, spawnPos[spawnIndex], Quaternion.identity);	//spawn the new enemy
			spawnIndex++;	//for the loop (for arrays)
		}
		//ads for the next level
		//show the next ad
		if(showAd){
			//make the ad shit
			l_interAd = com.microeyes.admob.AdmobManager.PrepareInterstitialAd("Interstitial_1");
			// The ad is created and loaded on the frame after gameOver sets showAd, and shown a
			// second later.
			l_interAd.AdUnitId = "ca-app-pub-0000000000000000/0000000000";
			l_interAd.Create();  
			l_interAd = com.microeyes.admob.AdmobManager.Get<com.microeyes.admob.InterstitialAd>("Interstitial_1");
			l_interAd.Load();
			// Cleared so the ad is built once per gameOver call.
			showAd = false;
		}
		//have they done it
		//are there any enemys left and are leftto spawn is 0
		if(GameObject.FindGameObjectsWithTag("Enemy").Length == 0 && enemiesToKill == 0){
			// Ends the level only when nothing is left to spawn and no Enemy tagged object
			// remains.
			gameOver(); //call the function
			// Setting -1 stops both the spawn block and this check from running again.
			enemiesToKill = -1;	//no more enemys needed..just stops a little bit of lag..because i am amazing
		}
	}
	
	/// <summary>
	/// Games the over function.
	/// </summary>
	public void gameOver(){
		showAd = true;	//show the ad
		// Player death calls this too, so a death and a cleared level can each start the ad and
		// button.
		StartCoroutine(ShowAdAndButton());	//call a coroutine...na hmmm awh if u must..."coroutine"
	}
	/// <summary>
	/// Waits a second, then shows the ad and the level done button.
	/// </summary>
	IEnumerator ShowAdAndButton(){
		// Waits one second, scaled by timeScale, so in slow motion the real wait is longer.
		yield return new WaitForSeconds(1);	//for one second
		//show the ad that should be already loaded from game over funciton itself
		l_interAd = com.microeyes.admob.AdmobManager.Get<com.microeyes.admob.InterstitialAd>("Interstitial_1");
		l_interAd.Show();
		showButton = true;	//allow the level finished show
	}
	
	/// <summary>
	/// Unitys OnGui Function (deal with it).
	/// </summary>
	void OnGUI(){ //everything goes in here
		//so this shit aint gonna be able to be viewd in mobile mode...yet 
		//if u have a finished level button
		if(showContinue){
			// Writes into the shared GUI skin, so every later button drawn uses this texture too.
			GUI.skin.button.normal.background = continueTex;	//use the continue texture as the normal 
			GUI.skin.button.hover.background = continueTex;	//use the continue texture as the hover
			GUI.skin.button.active.background = continueTex;	//use the continue texture as the when mouse down
			// Drawn at the same rect as the end button; clicking it does nothing.
			if(GUI.Button(pos, content)){
			}
		}
		
		if(showButton){
			//check if the load next lvl buton should show up or the restart level one
			if(resetLevel){
				GUI.skin.button.normal.background = restard;	//use the restart texture as the normal 
				GUI.skin.button.hover.background = restard;	//use the restart texture as the hover
				GUI.skin.button.active.background = restard;	//use the restart texture as the when mouse down
			}else{
				GUI.skin.button.normal.background = nextLevel;	//use the next level texture as the normal 
				GUI.skin.button.hover.background = nextLevel;	//use the next level texture as the hover
				GUI.skin.button.active.background = nextLevel;	//use the next level texture as the when mouse down
			}
			
			if(GUI.Button(pos, content)){	//if it is clicked
				//next level or restart
				if(resetLevel){
					// Restart reloads the current scene by name, resetting all level state.
					Application.LoadLevel(Application.loadedLevelName);	//load the current level
				}else{
					Application.LoadLevel(levelToLoad);	//load the level
				}
			}
		}
	}
}
