using UnityEngine;

/// <summary>
/// The bullet script is where all collision happens for normal bullets fired by the player..
/// </summary>
public class Bullet : MonoBehaviour {
	/// <summary>
	/// The party is for the particle system to play on the models on bullet contact.
	/// </summary>
	public GameObject party;
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
	}
	
	/// <summary>
	/// Raises the collision enter event. If the object collided with is an enemy then it kills the enemy, pushes it and plays the particle effect.
	/// </summary>
	/// <param name='col'>
	/// Col the object that has been collided with.
	/// </param>
	void OnCollisionEnter(Collision col){
		if(col.gameObject.tag == "Enemy"){
			// Kill is looked up on the root, so the hit collider can be any limb as long as the
			// root holds the Enemy script.
			col.gameObject.transform.root.GetComponent<Enemy>().kill();
			// Runs after kill has made the limb rigidbodies non-kinematic, so the impulse actually
			// moves the ragdoll; swapping the order would push a kinematic body.
			col.gameObject.rigidbody.AddForce(transform.forward * 80, ForceMode.Impulse);
			// Turns the effect's up axis to the surface normal so particles spray out of the hit
			// point.
			Quaternion parRot = Quaternion.FromToRotation(Vector3.up, col.contacts[0].normal); //rotates the partical
			Vector3 parPos = col.contacts[0].point;	//place the partical effect
			GameObject pof = Instantiate(party, parPos, parRot) as GameObject; //instanciate the partical system
			Destroy(pof.gameObject, 2);	//destroy the particle system
			Destroy(gameObject);	//destroy the bullet
		}else{//if it hit anything else
			// Any other contact still removes the bullet, so bullets never bounce or pass through.
			Destroy(gameObject);	//destroy the bullet
		}
	}
}
