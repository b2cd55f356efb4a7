using UnityEngine;

/// <summary>
/// The Menu to deal with a bob effect for the main menu.
/// </summary>
public class Menu : MonoBehaviour {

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
		// Only z moves, slowly, between -2 and 2; x and y are fixed.
		transform.position = new Vector3(-0.6425374f, -0.07070637f, Mathf.Sin(Time.time * 0.05f) * 2);
	}
}
