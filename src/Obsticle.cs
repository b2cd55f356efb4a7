using UnityEngine;

/// <summary>
/// The Obsticle script moves the object back and forth along the X axis.
/// </summary>
public class Obsticle : MonoBehaviour {

	public float xVelocity = 2;

	void Update () {

		// Flips direction at x 15 and x 0, so the object patrols between those world positions;
		// flipping every frame past a bound can happen if a frame overshoots.
		if(transform.position.x >= 15){
			xVelocity *= -1;
		}
		else if(transform.position.x <= 0){
			xVelocity *= -1;
		}

		transform.Translate(xVelocity * Time.deltaTime, 0, 0);
	}

	void OnTriggerEnter(Collider collider){
		Debug.Log("Hello");
	}
}
