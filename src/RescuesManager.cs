using UnityEngine;

public class RescuesManager : MonoBehaviour {

	// Use this for initialization
	void Start () {

	}
	/// <summary>
	/// Logs a message whenever another collider enters this object's trigger volume.
	/// </summary>
	void OnTriggerEnter (Collider other)
	{
		print ("bla bla");
	}
}
