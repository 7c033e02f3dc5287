/*
 * Drives the rocket button. A click disables the button and shows its first child, then starts
 * refilling the second child's image from zero while the first child fades. After a one-second
 * delay with a firing sound, it spawns a rocket. Update re-enables the button once the fill is
 * nearly full, and wasFired and onceCall make that happen once per shot.
 */
using UnityEngine;
using System.Collections;

public class LauncherMechanics_Handler : MonoBehaviour {

	public GameObject rocketSpawn_Point;
	public GameObject launcherButton;
	public GameObject rocket;
	public bool wasFired;
	public bool onceCall;
	public AudioSource fireRocket;

	void Update(){

		// The 0.99 threshold catches the fill just before it reaches exactly 1. At 0.1 per second,
		// the button stays disabled for about ten seconds.
		if (wasFired && launcherButton.transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount > 0.99f && onceCall) {
			onceCall = false;
			wasFired = false;
			launcherButton.transform.GetChild (0).gameObject.SetActive (false);
			launcherButton.GetComponent<UnityEngine.UI.Image> ().fillAmount = 1f;
			launcherButton.GetComponent<UnityEngine.UI.Button> ().interactable = true;

		} 

	}
	IEnumerator FillFiller() {

		Color temp = launcherButton.transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().color;

		while (launcherButton.transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount < 1f) {
			launcherButton.transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount += 0.1f*Time.deltaTime;
			// At 2 per second, an alpha of 1 reaches zero in about half a second, well before the
			// fill completes.
			temp.a -= 2.0f*Time.deltaTime;
			launcherButton.transform.GetChild (0).GetComponent<UnityEngine.UI.Image> ().color = temp;

			yield return null;
		}
	}

	public void rocketLauncher_Clicked () {
		wasFired = true;
		onceCall = true;
		launcherButton.transform.GetChild (1).GetComponent<UnityEngine.UI.Image> ().fillAmount = 0f;
		StartCoroutine (FillFiller ());
		launcherButton.transform.GetChild (0).gameObject.SetActive (true);
		launcherButton.GetComponent<UnityEngine.UI.Button> ().interactable = false;
		StartCoroutine (delayedRocketFire ());
	}
		

	IEnumerator delayedRocketFire() {
		fireRocket.Play ();
		yield return new WaitForSeconds (1f);

		Instantiate (rocket, rocketSpawn_Point.transform.position, rocket.transform.rotation);
	}
}
