/*
 * Runs an in-game store. Each Select method records one item in itemSelected, sets its buy flag in
 * PlayerPrefs, greys that item's image and types a description letter by letter. Buy charges 500
 * from "Score" when the player can afford it, then shows either the congratulation panel or the
 * oops panel. The handlers for those panels resume play, reopen the store, or load scene 2.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnityEngine.UI;

public class UpdateItemsStore : MonoBehaviour {
	public Image bulletsRefill;
	public Image powerRefill;
	public Image Garnade;
	/// <summary>
	/// 0 means nothing is selected, 1 bullets, 2 armour, 3 grenades. Buy relies on this value,
	/// because the buy flags are never cleared.
	/// </summary>
	private int itemSelected =0;
	public  Animator[] controls ;
	public GameObject congratulationPanel;
	public GameObject oopsPanel;
	public Text congratulationMessage;
	public Text oopsMessge;
	private string Message =string.Empty;
	private Text typingMessage;
	private Coroutine typingRoutine;
	void Awake()
	{
		itemSelected = 0;
		typingMessage = GameObject.Find ("Message").GetComponent<Text> ();
		congratulationPanel.gameObject.SetActive (false);
		congratulationMessage.text = string.Empty;
		oopsMessge.text = string.Empty;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void  SelectBullets()
	{
		itemSelected = 1;
		// Stops the previous typing routine, so two routines never add letters to the same text at
		// once.
		if (typingRoutine != null) StopCoroutine (typingRoutine);
		typingMessage.text = string.Empty;
		PlayerPrefs.SetInt ("buyAmmo", 1);
		// The darker grey (122) marks the selected item, and the other two go back to white.
		bulletsRefill.color = new Color32 (122, 122, 122,255);
		powerRefill.color = new Color32 (255, 255, 255,255);
		Garnade.color = new Color32 (255, 255, 255,255);
		Message = "REFILL CURRENT GUN WITH STANDARD AMMO.";
		typingRoutine = StartCoroutine (TypeText ());
	}
	public void SelectPower()
	{
		itemSelected = 2;
		if (typingRoutine != null) StopCoroutine (typingRoutine);
		typingMessage.text = string.Empty;
		PlayerPrefs.SetInt ("buyArmour", 1);
		bulletsRefill.color = new Color32 (255, 255, 255,255);
		powerRefill.color = new Color32 (122, 122, 122,255);
		Garnade.color = new Color32 (255, 255, 255,255);
		Message = "USE ARMOUR TO INCREASE PROTECTION UP TO 50%.";
		typingRoutine = StartCoroutine (TypeText ());
	}
	public void SelectGarnade()
	{
		itemSelected = 3;
		if (typingRoutine != null) StopCoroutine (typingRoutine);
		typingMessage.text = string.Empty;
		PlayerPrefs.SetInt ("buyGarnade", 1);
		bulletsRefill.color = new Color32 (255, 255, 255,255);
		powerRefill.color = new Color32 (255, 255, 255,255);
		Garnade.color = new Color32 (122, 122, 122,255);
		Message = "GET 5 GARNADE FOR MASSIVE EXPLOSION.";
		typingRoutine = StartCoroutine (TypeText ());
	}
	public void Buy()
	{
		// Deactivating this GameObject also stops any coroutine running on it, including the
		// typing routine.
		this.gameObject.SetActive(false);

		// The price is 500: a score of 500 succeeds and leaves 0, while 499 with an item selected
		// drops to the final "not enough credit" branch.
		if ((PlayerPrefs.GetInt ("buyAmmo") == 1)&&(PlayerPrefs.GetInt ("Score") >= 500)&& itemSelected==1 ) {
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") - 500);
			congratulationMessage.text="TRANSITION COMPLETE SUCCESSFULLY";
			congratulationPanel.gameObject.SetActive (true);
		} else if ((PlayerPrefs.GetInt ("buyArmour") == 1)&&(PlayerPrefs.GetInt ("Score") >= 500)&&itemSelected==2 ) {
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") - 500);
			congratulationMessage.text="TRANSITION COMPLETE SUCCESSFULLY";
			congratulationPanel.gameObject.SetActive (true);

		} else if ((PlayerPrefs.GetInt ("buyGarnade") == 1)&&(PlayerPrefs.GetInt ("Score") >= 500)&&itemSelected==3 ) {
			PlayerPrefs.SetInt ("Score", PlayerPrefs.GetInt ("Score") - 500);
			// Only the grenade purchase writes an extra flag, "Garnade".
			PlayerPrefs.SetInt ("Garnade", 1);
			congratulationMessage.text="TRANSITION COMPLETE SUCCESSFULLY";
			congratulationPanel.gameObject.SetActive (true);
		} else if(itemSelected==0) {
			oopsMessge.text="YOU DON'T SELECT ANY ITEM.";

			this.gameObject.SetActive(false);
			oopsPanel.gameObject.SetActive(true);
		}
			else{
			oopsMessge.text="DON'T HAVE ENOUGH CREDIT";

			this.gameObject.SetActive(false);
			oopsPanel.gameObject.SetActive(true);

		}
	}
	public void MainStore()
	{
		
		SceneManager.LoadScene (2);
	}
	public void Cancel()
	{
		// Clears the "Controls" bool on every Animator in the array before the store closes.
		foreach (Animator anim in controls) {
			anim.SetBool ("Controls", false);
		}
		this.gameObject.SetActive (false);
	}

	/// <summary>
	/// Waits 0.05 s, then adds one letter at a time, each with a click played by PlayOneShot so the
	/// clicks overlap. Between letters it waits one frame plus 0.05 s, so the 38-character ammo
	/// message takes about two seconds.
	/// </summary>
	private IEnumerator TypeText ()
	{
		yield return new WaitForSeconds (0.05f);
		foreach (char letter in Message.ToCharArray()) {

			typingMessage.text += letter;
			typingMessage.gameObject.GetComponent<AudioSource> ().PlayOneShot (typingMessage.gameObject.GetComponent<AudioSource> ().clip);
			yield return 0;
			yield return new WaitForSeconds (0.05f);
		}
	}

	public void OOPSCancel()
	{
		// Reopens the store so the player can pick again.
		this.gameObject.SetActive (true);
		oopsPanel.gameObject.SetActive(false);
	}

	public void CongraResume()
	{
		congratulationPanel.gameObject.SetActive(false);
		this.gameObject.SetActive (false);
	}

	public void CongraStore()
	{

		SceneManager.LoadScene (2);
	}




}
