using UnityEngine;

/// <summary>
/// The enemy script controlles the AI of the enemies, detecting when they can fire and destroying them on death.
/// </summary>
public class Enemy : MonoBehaviour {

	/// <summary>
	/// The player object.
	/// </summary>
	public GameObject player;
	/// <summary>
	/// The bullet object.
	/// </summary>
	public GameObject bullet;
	/// <summary>
	/// Where the bullet is to spawn.
	/// </summary>
	public Transform bulletSpawn;
	/// <summary>
	/// The revolver object for the flash effect.
	/// </summary>
	public GameObject EnemyGun;
	/// <summary>
	/// The next time to fire the gun.
	/// </summary>
	private float nextFire;
	/// <summary>
	/// The time to turn off the light that spawns when the enemy fires the gun.
	/// </summary>
	private float lightTime;
	/// <summary>
	/// The time delay between shots.
	/// </summary>
	private float fireRate = 3.0f;
	/// <summary>
	/// The look vector so the enemy will face the player.
	/// </summary>
	private Quaternion look;
	/// <summary>
	/// If the enemy is in range of the player.
	/// </summary>
	private bool inRange;
	/// <summary>
	/// The animator for the enemy.
	/// </summary>
	private Animator animator;
	/// <summary>
	/// The bone rig for the animator.
	/// </summary>
	private Component[] boneRig;
	/// <summary>
	/// if the enemy can fire or not.
	/// </summary>
	private bool canFire = true;
	/// <summary>
	/// The shoot hash for the animator.
	/// </summary>
	private int shootHash = Animator.StringToHash("Aim");
	
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
		// The animator is cached here but also fetched again below and in kill, both on this same
		// object.
		animator = transform.GetComponent<Animator>();
		
		// The player is found by name, so the scene must hold an object called exactly Player or
		// Update will fail on a null.
		player = GameObject.Find("Player");

		inRange = false;
		//add the animations to the enemy - USES MECANNIM!!!!!
		boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
		//turn off the independant rigid bodies on the limbs
		for(int i = 0; i < boneRig.Length; i++){
			// Limbs start kinematic so the animator drives the body; kill reverses this to make a
			// ragdoll.
			boneRig[i].rigidbody.isKinematic = true;
		}
		//turn the animator on
		transform.GetComponent<Animator>().enabled = true;
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//if the enemmy can fire then turn it
		if(canFire){
			//turn the enemy towards the player
			Vector3 dir = player.transform.position - transform.position; //get a vector to the player
			// Zeroing height keeps the enemy upright, turning only around its vertical axis.
			dir.y = 0;			//flatten the height so its horizontal axis speccific
			look = Quaternion.LookRotation(dir); //look at that variable
			// Slerp by deltaTime times 5 eases toward the player rather than snapping; at 60
			// frames about 8 percent of the remaining angle per frame.
			transform.rotation = Quaternion.Slerp(transform.rotation, look, Time.deltaTime * 5.0f);	//slerp player in the door direction -  ALWAYS MULTIPLY BY TIME!!!!!!!
		}
		
		//if the player is in range
		if(inRange)
		{
			// The trigger is set every frame while in range, not only when a shot goes off.
			animator.SetTrigger(shootHash);	
			//turn on the flash
			if(Time.time > nextFire && canFire){
				//turn the light on
				EnemyGun.light.enabled = true;
				// Each shot resets the flash to full; it fades by 4.5 per second so after the 0.2
				// second window about 0.1 is left before it is switched off.
				EnemyGun.light.intensity = 1.0f;
				//play sound
				EnemyGun.audio.Play();
				lightTime = Time.time + 0.2f;
				
				// Shots are at least fireRate, 3 seconds, apart.
				nextFire = Time.time + fireRate;
				GameObject bullet1 = Instantiate(bullet, bulletSpawn.position, bulletSpawn.rotation) as GameObject;
				
				//bullet move forward
				bullet1.transform.LookAt(player.transform.position);	//make the bullet look at the player
				// Velocity aims at the player's position at the moment of firing, so a moving
				// player can sidestep.
				Vector3 vel = Vector3.Normalize(player.transform.position - bulletSpawn.position);	//get the vector to the player
				// 80 units per second in scaled time, so in slow motion the bullet is much slower
				// on screen.
				bullet1.rigidbody.velocity = vel * 80;	//move the bullet towards the player
				Destroy(bullet1.gameObject, 10);	//destroy the bullet
			}
		}
		//if the light is on
		if(EnemyGun.light.enabled){
			EnemyGun.light.intensity -= 4.5f * Time.deltaTime;
			//if the light should turn off
			if(Time.time > lightTime){
				//turn off the light
				EnemyGun.light.enabled = false;
			}
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event.  So if the enemy can see the player (triggers the enter line of sight collider).
	/// </summary>
	/// <param name='collider'>
	/// The collider that the enemies line of sight collider has entered.
	/// </param>
	void OnTriggerEnter(Collider collider) {
		//if the player has gone in
		if(collider.tag == "MainCamera"){
			inRange = true;	//enable the bool
				// First shot waits 2 seconds after the player enters the sight trigger.
				nextFire = Time.time + 2;	//stop it from spamming damn bullets
			}
		}
	
	/// <summary>
	/// Kill this enemy.
	/// </summary>
	public void kill(){
		if(!canFire) return;	//already dead
		//play sound
		player.gameObject.SendMessage("PlayAudio", 1);	//send a message to happy face
		//get all of the rigidbodies on the body
			boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
			//turn on the independant rigid bodies on the limbs
			for(int i = 0; i < boneRig.Length; i++){
				// Turning limbs non-kinematic hands the body to physics so it falls as a ragdoll.
				boneRig[i].rigidbody.isKinematic = false;
			}
			//turn the animator off
			transform.GetComponent<Animator>().enabled = false;
			
			// Detaches the gun's grandparent so the flash object survives the enemy being
			// destroyed.
			EnemyGun.transform.parent.parent = null;	//remove the flash
			
			// Stops turning and firing; the fading light code still runs until the object is gone.
			canFire = false;
			Destroy(gameObject, 3);	//destroy the enemy after 3 seconds
	}
}
