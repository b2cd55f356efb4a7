using UnityEngine;

/// <summary>
/// The Fan script controlls the rotation visual of the fans in the level.
/// </summary>
public class fan : MonoBehaviour {

	private Vector3 rot;	//the rotation variable
	public int rotSpeed;	//the rotation speed
	
	/// <summary>
	/// Unitys Update function (deal with it).
	/// </summary>
	void Update () {
	// Only y is ever set, so this spins about the local up axis at rotSpeed degrees per second,
	// frame rate independent.
	rot.y = rotSpeed * Time.deltaTime;
		transform.Rotate(rot);
	}
}
