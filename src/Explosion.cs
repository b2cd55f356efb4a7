using UnityEngine;

/// <summary>
/// The explosion script deals with spawning explosions and their physics.
/// </summary>
public class Explosion : MonoBehaviour {
	/// <summary>
	/// The amount of force the explosion should have.
	/// </summary>
	public float force;
	/// <summary>
	/// The radius of explosion
	/// </summary>
	public float radius;
	/// <summary>
	/// The explosion particle system.
	/// </summary>
	public GameObject explosionPrefab;
	/// <summary>
	/// The boom sound object.
	/// </summary>
	public GameObject boomSoundPrefab;
	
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
	}
	
	/// <summary>
	/// deal with collisions with the explosive ball
	/// </summary>
	/// <param name='collision'>
	/// the object that has collided with the explosive ball
	/// </param>
	void OnCollisionEnter(Collision collision){
		//if you are hit with a bullet
		if(collision.gameObject.tag == "Bullet"){
			//spawn the explosion
			GameObject boom = Instantiate(explosionPrefab, transform.position, Quaternion.identity) as GameObject;
			//boom sound
			GameObject boomSound = Instantiate(boomSoundPrefab, transform.position, Quaternion.identity) as GameObject;
			// The sound is a separate object, so it keeps playing after this ball is destroyed.
			boomSound.GetComponent<AudioSource>().Play();
			Destroy(boomSound, 3);	//destroy boom sound
			
			//destroy boom
			Destroy(boom, 3);
			
			Collider[] boomContact = Physics.OverlapSphere(transform.position, radius);	//gets all colliders within the radius of the boom ball
			foreach(Collider cols in boomContact){	//iterate through the boom colliders using the cols typecast
				// Two separate ifs, not else if, so each collider is checked for both tags.
				if(cols.gameObject.tag == "Monitor"){
					//move the monitor around
					cols.gameObject.rigidbody.AddExplosionForce(force, transform.position, radius, 0.5f, ForceMode.Impulse);
				}if(cols.gameObject.tag == "Enemy"){
					//kill the parent
					cols.gameObject.transform.root.GetComponent<Enemy>().kill();
					//push the body around
					cols.gameObject.transform.root.FindChild("Bip001/Bip001 Pelvis").rigidbody.AddExplosionForce(force, transform.position, radius, 0.5f, ForceMode.Impulse);
				}
			}
			// Removing the ball ends this handler, so one ball explodes only once.
			Destroy(gameObject);	//destroy ball
		}
	}
}
