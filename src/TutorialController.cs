/*
 * Each time this object is enabled, it restarts the tutorial by hiding the completion panel and
 * showing the first step.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {
	public GameObject completePanel;
	public GameObject firstObj; 
	// Use this for initialization
	void Start () {
		
	}

	void OnEnable()
	{
		completePanel.gameObject.SetActive (false);
		firstObj.gameObject.SetActive (true);

	}
}
