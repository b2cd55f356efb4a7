using UnityEngine;

/// <summary>
/// The PlayerMove script controlles the player movement using the character controler.
/// </summary>
public class PlayerMove : MonoBehaviour {
	/// <summary>
	/// The character controller.
	/// </summary>
	private CharacterController controler;
	/// <summary>
	/// The move vector.
	/// </summary>
	private Vector3 move;
	/// <summary>
	/// The pitch (up and down look) for this script.
	/// </summary>
	private float pitch;
	/// <summary>
	/// The yaw (side to side look) for this script.
	/// </summary>
	private float yaw;
	/// <summary>
	/// The roll.
	/// </summary>
	private float roll;
	/// <summary>
	/// The screen width / 2 variable.
	/// </summary>
	private int screenWidth;
	/// <summary>
	/// The audio1 component for the death noise.
	/// </summary>
	public AudioSource audio1;
	/// <summary>
	/// The gun pickup audio.
	/// </summary>
	public AudioSource gunPickup;
	/// <summary>
	/// <c>true</c> if this player has gun.
	/// </summary>
	public bool hasGun;
	/// <summary>
	/// The load level script to call the enemy death stuff.
	/// </summary>
	private LoadLevel loadLevel;
	/// <summary>
	/// if the player is dead.
	/// </summary>
	private bool isDead;
	/// <summary>
	/// if the player has detached the controlls.
	/// </summary>
	private bool detached;
	
	/// <summary>
	/// hahah says "started" funny shit. Always starts when script is made.
	/// </summary>
	void Start () {
		controler = transform.GetComponent<CharacterController>();	//get the controller
		// Touches right of this x steer the view; the left half is left for other controls.
		screenWidth = Screen.width / 2;	//half the screen width
		// Requires an object named Level with LoadLevel in the scene.
		loadLevel = GameObject.Find("Level").GetComponent<LoadLevel>();	//get the load level script
	}
	
	/// <summary>
	/// starts on a loop Really what kind of bullchit is that. Awh did i forget 3.14159
	/// </summary>
	void Update () {
		//movement
		move.z = Input.GetAxis("Vertical") * 10;	//forward and back
		// Keyboard axes give up to 10 units per second on each axis.
		move.x = Input.GetAxis("Horizontal") * 10;	//side to side
		
		//touch screen strafing
		if(Input.touches.Length > 0){   //touching basically
			for(int i = 0; i < Input.touchCount; i++)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Moved){
					if(Input.GetTouch(i).position.x > screenWidth && !isDead){
						// Look speed scales with finger travel, 15 degrees per pixel per second of
						// frame time; deltaTime is scaled so looking slows in slow motion.
						pitch -= Input.GetTouch(i).deltaPosition.y * 15 * Time.deltaTime;	//look up and down
						yaw += Input.GetTouch(i).deltaPosition.x * 15 * Time.deltaTime;	//look side to side
					}
				}
			}
		}
		//death stuff
		if(isDead){
			if(!detached){ //if the controls havent been detached
				//remove the gun
				if(transform.Find("GunPos/Revolver/Gun")){	//if there is a gun
					// Zeroing the count makes the gun's own Update drop and destroy it.
					transform.Find("GunPos/Revolver/Gun").GetComponent<FireGun>().bulletCount = 0;	//essentialy send a message to the gun to destroy itself
				}
				Destroy(GameObject.Find("Dual Joysticks"));	//destroy the damn controllers
				// detached makes this cleanup happen once after death.
				detached = true;	//stop it from happening again (sigh)
			}
			// Tips the view sideways at 25 degrees per second up to 70.
			roll += 25 * Time.deltaTime;	//make the player roll
			if(roll >= 70){	//check if the roll is to high
				roll = 70;	//make it at the max angle
			}
			// Shrinks the controller 2 units per second down to 0 to sink the view.
			controler.height -= 2 * Time.deltaTime; //lower the player down
			if(controler.height <= 0){	//check to see if the player is to low and fix it
				controler.height = 0;	//set the high to 0
			}
		}
		
		//player look stuff
		pitch = Mathf.Clamp(pitch, -60, 60);	//clamping so you cant look all the f way around as that would be stupid
		// Roll is 0 until death, so the view only tilts then.
		transform.eulerAngles = new Vector3(pitch, yaw, roll);	//converting to euler angles
		
		//movement again
		move = transform.TransformDirection(move);	//moving the direction vector
		// move was turned into world space above, so input is relative to where the player faces.
		controler.Move(move * Time.deltaTime);	//moving the player with the character controler
	}
	
	/// <summary>
	/// Happyface sends messages stupid.
	/// </summary>
	public void PlayAudio(int i){
		// 1 is the enemy death sound, 2 the gun pickup; other values do nothing.
		switch(i)//happy face sends a message here to say he wants to play a sound.... muh feels.
		{
	    case 1:
			audio1.Play();	//play the death sound
	        break;
	    case 2:
			gunPickup.Play();	//play the gun pickup sound
	        break;
		}
	}
	
	/// <summary>
	/// Raises the collision enter event.
	/// </summary>
	/// <param name='collision'>
	/// Collision that was entered.
	/// </param>
	void OnCollisionEnter(Collision collision){
		//if you are hit with a bullet
		if(collision.gameObject.tag == "Bullet"){
			loadLevel.gameOver();	//creatures call the mummy....some other film quote i have no idea to be honest
			// Set after gameOver, which is safe because the button only appears a second later.
			loadLevel.resetLevel = true; //make the reset level, and not the next level button
			isDead = true; //set the flag so the code above can be executed
		}
	}
	
	/// <summary>
	/// Raises the controller collider hit event. Called when the character controller hits an obsticle.
	/// </summary>
	/// <param name='hit'>
	/// Hit object from obsticle.
	/// </param>
	void OnControllerColliderHit(ControllerColliderHit hit){
		// Touching an obstacle ends the level as a death with the restart button.
		if(hit.gameObject.tag == "obsticle"){
			Debug.Log(hit.gameObject.tag);
			GameObject.Find("Level").GetComponent<LoadLevel>().gameOver(); //shoot the level object(has the loadlevel script on) the game over function
			GameObject.Find("Level").GetComponent<LoadLevel>().resetLevel = true; //set the reset level bool (so when the button comes up it says reset not next level
			isDead = true; //set the flag so the above code can be executed
		}
	}
}
