using UnityEngine;

/// <summary>
/// The SlowMo deals with the slow motion when the level starts.
/// It runs at normal speed while the screen is touched and goes back to slow motion when the touch ends.
/// </summary>
public class SlowMo : MonoBehaviour {
	private float newTimeScale; 
	private float slowFactor = 10f;

	/// <summary>
	/// Awake is called when the script instance is being loaded. - the first unity function to be called when the game starts
	/// </summary>
	void Awake() {
		//first case 
	    if(Time.timeScale != 1.0f) { 
			// if you don't set the original scale back to 1 first, your new scale will be based on the previous scaling
	        Time.timeScale = 1.0f; 
			//particle physics work better on fixed step loops, so if we're gonna slow things down we want the step to be higher so the particles still move as nicely as the other elements when slowed. 
	        Time.fixedDeltaTime *= slowFactor;
			//sometimes leads to particle collisions being ignored
	        Time.maximumDeltaTime *= slowFactor;  

	    } 

		//and sure it has the same effect as just putting .1f.. but u know...if you wanted to make it run at half speed...this is how....
	    newTimeScale = Time.timeScale / slowFactor; 
	    // After the reset above this is always true, so play starts at one tenth speed with steps
	    // scaled to match.
	    if(Time.timeScale == 1.0f) { 
	        Time.timeScale = newTimeScale; 
	        // Dividing keeps physics steps per real second the same as at full speed; 0.02 becomes
	        // 0.002.
	        Time.fixedDeltaTime /= slowFactor; 
	        Time.maximumDeltaTime /= slowFactor; 
	    } 
	}
	
	/// <summary>
	/// Unitys Update function, dictates the timing.
	/// </summary>
	void Update(){
		
		//it speeds up when the screen is touched, and slows down again when the touch ends
		
		if(Input.touches.Length > 0){
			// Only the first touch toggles speed: its start restores full speed, its end brings
			// slow motion back.
			if(Input.GetTouch(0).phase == TouchPhase.Began && Time.timeScale != 1.0f) { 
				// if you don't set the original scale back to 1 first, your new scale will be based on the previous scaling
		        Time.timeScale = 1.0f; 
				//particle physics work better on fixed step loops, so if we're gonna slow things down we want the step to be higher so the particles still move as nicely as the other elements when slowed. 
		        Time.fixedDeltaTime *= slowFactor;
				//sometimes leads to particle collisions being ignored
		        Time.maximumDeltaTime *= slowFactor;  
			} 
			// The timeScale checks stop the step values being divided or multiplied twice.
			if(Input.GetTouch(0).phase == TouchPhase.Ended && Time.timeScale == 1.0f) {
		       Time.timeScale = newTimeScale; 
		       Time.fixedDeltaTime /= slowFactor; 
		       Time.maximumDeltaTime /= slowFactor; 
		    }
		}
	}
}
