using UnityEngine;

/// <summary>
/// The enemyStart script controlles the AI of the enemy in the menu, for detecting that he can see the player, when the player is in range and also when his death has occured.
/// </summary>
public class enemyStart : MonoBehaviour {
	
	/// <summary>
	/// if enemy can see the player.
	/// </summary>
	private bool inRange;
	/// <summary>
	/// The animator component.
	/// </summary>
	private Animator animator;
	/// <summary>
	/// The bone rig for the enemy.
	/// </summary>
	private Component[] boneRig;
	/// <summary>
	/// if the enemy should be firing his gun.
	/// </summary>
	private bool canFire = true;
	/// <summary>
	/// The shoot hash for the animator.
	/// </summary>
	private int shootHash = Animator.StringToHash("Aim");
	/// <summary>
	/// The slerp position for the enemy..so slerping 1234.
	/// </summary>
	Quaternion look;
		
	/// <summary>
	/// Started is called on the frame when a script is enabled just before any of 
	/// the Update methods is called the first time.
	/// </summary>
	void Start () {
		animator = transform.GetComponent<Animator>();	//get the animator
		// The menu enemy aims from the start, and the trigger below only sets it again.
		inRange = true;	//make the enemy always ready for battle
		//get the predefined rigbody animation..dunno why u need that...but ok
		boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
		//turn off the independant rigid bodies on the limbs
		for(int i = 0; i < boneRig.Length; i++){
			// Limbs stay kinematic so the animator drives the body until kill.
			boneRig[i].rigidbody.isKinematic = true;
		}
		transform.GetComponent<Animator>().enabled = true;	//turn on the animator
	}
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
		//if enemy is ready for battle
		if(inRange)
		{
			// Sets the aim trigger every frame since inRange is always true.
			animator.SetTrigger(shootHash);		//do the aim animation
		}
	}
	
	/// <summary>
	/// Raises the trigger enter event. For the enemy only he has a sphere collider around him to detect when the player is nearby and he is meant to fire.
	/// </summary>
	/// <param name='collider'>
	/// Collider to check if this is the enemy only collider 
	/// and not another collider ONLY the enemy colauio uses the trigger part of the `enemy object see.
	/// </param>
	void OnTriggerEnter(Collider collider) {
			//if the player has gone in
		if(collider.tag == "MainCamera"){
			inRange = true;	//allow the enemy to aim
			}
		}
	
		/// <summary>
	/// Kill this enemy.
	/// </summary>
	public void kill(){
		boneRig = gameObject.GetComponentsInChildren<Rigidbody>();
			//turn on the independant rigid bodies on the limbs
			for(int i = 0; i < boneRig.Length; i++){
				// Non-kinematic limbs make the body fall as a ragdoll.
				boneRig[i].rigidbody.isKinematic = false;
			}
			//turn the animator off
			transform.GetComponent<Animator>().enabled = false;
			
			canFire = false; //stop enemy aiming
			// Removed after 3 seconds so the ragdoll can fall first.
			Destroy(gameObject, 3); //destroy enemy
	}
}
