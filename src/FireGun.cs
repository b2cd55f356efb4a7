using UnityEngine;

/// <summary>
/// The FireGun script deals with controlling the guns front end stuff, the firing of bullets the picking up of the gun and whether or not the player has a gun.
/// </summary>
public class FireGun : MonoBehaviour {
	/// <summary>
	/// The Bullet object.
	/// </summary>
	public GameObject bulletPrefab;
	/// <summary>
	/// The spawn position.
	/// </summary>
	private Transform spawnPos;
	/// <summary>
	/// The shoot button.
	/// </summary>
	public GUITexture shoot;
	/// <summary>
	/// The flash light.
	/// </summary>
	private new Light light;
	/// <summary>
	/// The time till the next bullet fires.
	/// </summary>
	private float bulletTime;
	/// <summary>
	/// the time the light should turn off.
	/// </summary>	
	private float lightTime;
	/// <summary>
	/// The time till the next bullet.
	/// </summary>
	private short nextBllet = 1;
	/// <summary>
	/// The bullet count for the gun.
	/// </summary>
	public short bulletCount = 6;
	/// <summary>
	/// The animator for the gun.
	/// </summary>
	private Animator animator;
	/// <summary>
	/// is the gun attached to the player.
	/// </summary>
	private bool isAttached;
	/// <summary>
	/// if the gun has been used this means it has been picked up and then used sometime in the level.
	/// </summary>
	private bool beenUsed;
	/// <summary>
	/// The shoot hash for the gun.
	/// </summary>
	private int shootHash = Animator.StringToHash("isFiring");
	/// <summary>
	/// The pick up hash for the gun.
	/// </summary>
	private int pickUpHash = Animator.StringToHash("pickUp");
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
		// A child named bulletSpawn must exist under the gun or Start throws.
		spawnPos = transform.FindChild("bulletSpawn").transform;
		animator = transform.GetComponent<Animator>();
		// The first shot is only allowed nextBllet seconds, 1, after Start.
		bulletTime = Time.time + nextBllet;
		light = gameObject.GetComponent<Light>();
		// Places the flash 5 units ahead along the gun's local z.
		light.transform.localPosition = new Vector3(0, 0, 5);
		light.enabled = false;
		// Looks the button up by name, overwriting whatever was assigned in the inspector.
		shoot = GameObject.Find("ShootButton").guiTexture;
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//if bullet is atached and space is pressed
		if(Input.GetKeyDown(KeyCode.Space)){
			// Firing needs both the cooldown and the gun held; bulletCount drops before Fire so
			// the empty check below sees it this frame.
			if(Time.time > bulletTime && isAttached){
				//bullet shoot
				bulletTime = Time.time + nextBllet;	//stop it firing a massive burst of bullets as it is an m4
				bulletCount--;
				Fire();	//call the firing function
			}
		}
		// Each new touch on the button counts separately, so two fingers in one frame can only
		// fire once because the cooldown is set on the first.
		if(Input.touches.Length > 0){
			for(int i = 0; i < Input.touchCount; i++)
			{
				if(Input.GetTouch(i).phase == TouchPhase.Began){
					if(shoot.HitTest(Input.GetTouch(i).position) && Time.time > bulletTime && isAttached){
						//bullet shoot
						bulletTime = Time.time + nextBllet;	//stop it firing a massive burst of bullets as it is an m4
						bulletCount--;
						Fire();	//call the firing function
					}
				}
			}
		}
		
		
		//remove the gun once the barrels are empty
		if(bulletCount == 0){
			// Runs on the frame the sixth shot is used: the player is marked unarmed and the count
			// is reset to 6 so this block does not repeat.
			GameObject.Find("Player").GetComponent<PlayerMove>().hasGun = false;
			bulletCount = 6;
			isAttached = false;
			// beenUsed stays true so the dropped gun can never be picked up again.
			beenUsed = true;
			//do not touch, fire the gun or use it again
			transform.parent.parent = null;	//remove the parent
			transform.parent.rigidbody.isKinematic = false;	//add some rigidbodies to the gun stuff
			// Only y and z of the gun's axes are used, so the toss is not exactly along its
			// facing.
			transform.parent.rigidbody.velocity = new Vector3(0, transform.up.y * 3, transform.forward.z * 3);	//move it forwards
			transform.parent.rigidbody.AddTorque(Vector3.one * 50);	//spin it
			transform.parent.rigidbody.useGravity = true;	//gravity for the gun
			
			//remove the gun
			Destroy(gameObject, 2);	//destroy after 2 seconds
		}
		
		//handle flash light shit
		if(light.enabled){
			// Same fade as the enemy flash: from 1 down by 4.5 per second, cut off after 0.2
			// seconds.
			light.intensity -= 4.5f * Time.deltaTime;
			//if the light should turn off
			if(Time.time > lightTime){
				//turn off the light
				light.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Fire the gun (controlls the raycasting for fireing straght ahead).
	/// </summary>
	public void Fire(){
		//turn the light on
		light.enabled = true;
		light.intensity = 1.0f;
		lightTime = Time.time + 0.2f;
		//make bam sound
		audio.Play();
		//make animation
		animator.SetTrigger(shootHash);
		
		
		//raycasting for firing in the middle of the screen
		Ray ray = Camera.main.ViewportPointToRay(new Vector3(0.5f, 0.5f, 0));	//raycation from the middle of the camera
		RaycastHit hit;	//store the collider that is hit
		Vector3 vel;
		if(Physics.Raycast(ray, out hit)){
			// Aims from the barrel toward whatever the screen centre ray hits, so bullets converge
			// on the crosshair, not parallel to the barrel.
			vel = Vector3.Normalize(hit.point - spawnPos.position);	//the direction the bullets should fire
		}else{
			// With nothing hit there is no point to aim at, so the spawn's facing is used.
			vel = spawnPos.transform.forward;	//the direction the spawnpointis looking, if it does not hit anything
		}
		
		//bullet spawn stuff
		Quaternion bulletRot = Quaternion.FromToRotation(bulletPrefab.transform.forward, vel);	//make it face the right direction
		GameObject bullet1 = Instantiate(bulletPrefab, spawnPos.transform.position, bulletRot) as GameObject;	//spawn the bullet
		// 55 units per second, slower than the enemy's 80.
		bullet1.rigidbody.velocity = vel * 55;	//move the bullet forwards
		Destroy(bullet1.gameObject, 10);	//destroy the bullet after 10 seconds
	}
	
	/// <summary>
	/// Raises the trigger enter event. Collects the gun
	/// </summary>
	/// <param name='collider'>
	/// Collider that triggered the gun.
	/// </param>
	void OnTriggerEnter(Collider collider) {
		//if the person collided is the main camera and the gun hasent been used
		if(collider.gameObject.tag == "MainCamera" && !beenUsed && !collider.gameObject.GetComponent<PlayerMove>().hasGun) {
	        //do the animation
			animator.SetTrigger(pickUpHash);
			// The pickup needs the collider to carry PlayerMove, or the check above throws.
			isAttached = true;
			beenUsed = true;
			collider.gameObject.GetComponent<PlayerMove>().hasGun = true;
			collider.gameObject.SendMessage("PlayAudio", 2);	//send a message to happyFace
			// Attaches the gun's parent, not this object, under Player/GunPos and zeroes its local
			// pose so it sits in the hand.
			transform.parent.parent = GameObject.Find("Player/GunPos").transform;	//attach the gun to the player
			transform.parent.localPosition = Vector3.zero;	//move the gun to 0,0,0 of the new parent
			transform.parent.localRotation = Quaternion.identity;	//move the gun to 0,0,0 of the new parent
			transform.parent.rigidbody.useGravity = false;	//stop the gun moving downwards
			// Kinematic stops physics from pulling the held gun off the player.
			transform.parent.rigidbody.isKinematic = true;	//jem gun on player stuff
	    }
	}
}
