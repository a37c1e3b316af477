/*
 * Advances a chain of tutorial steps: GOTIT hides this step and shows the next one.
 */
using UnityEngine;
using UnityEngine.UI;
public class Tutorials : MonoBehaviour {
	public GameObject next;

	public void GOTIT()
	{
		
		this.gameObject.SetActive(false);
		next.gameObject.SetActive (true);
	}
}
