/*
 * Runs a level as a sequence of enemy waves. Constant.EnemyTaskLevelBase holds the current wave's
 * count, loaded from WaveTask[index]. When Update sees that count at zero or below, it either
 * advances to the next wave or shows the level-complete dialog. Between waves outside the
 * tutorial, Showgarage and then HidegarageAnimation play a garage cutscene: the player is frozen,
 * the cameras are swapped, and the next wave's cars are activated. In the tutorial, the first
 * queued vehicle is enabled instead, and objective dialogs trigger at counts 2 and 1.
 */
using UnityEngine;
using System.Collections;

public class LevelBaseTask : MonoBehaviour
{
	public int EnemyWaves;
	public int[] WaveTask;
	GameObject MainCamera;
	GameObject canvas;
	public GameObject GarageCamera;
	public GameObject[] CarAnimation;
	public Animator GarageCameraAnimation;
	public GameObject[] carsWave2;
	public GameObject[] carsWave3;
	SoundManager SoundManager;
	private GamePlayHud gameplay;
	public GameObject _GarageDoor;
	private bool isLevelComplete;
	private bool once;
	private bool onceMore;
	private int index;
	bool oneTimeMore;

	[HideInInspector]
	public static bool rollBack = false;

	void Start ()
	{
		Constant.EnemyTaskLevelBase = WaveTask [index];
		MainCamera = GameObject.FindGameObjectWithTag ("MainCamera");
		canvas = GameObject.FindGameObjectWithTag ("Menu");
		SoundManager = FindObjectOfType<SoundManager> ();
		gameplay = FindObjectOfType<GamePlayHud> ();
	}

	// Update is called once per frame
	void Update ()
	{
		// EnemyWaves counts the waves left, including the current one, so with EnemyWaves at 3 the
		// index steps 0, 1, 2 and WaveTask needs three entries. isLevelComplete keeps the dialog
		// from being shown again every frame.
		if (Constant.EnemyTaskLevelBase <= 0 && !isLevelComplete) {
			if (EnemyWaves > 1) {
				EnemyWaves--;
				index++;
				Constant.EnemyTaskLevelBase = WaveTask [index];
				if (gameplay.isTutorial) {
					StartCoroutine (InstantiateLastVehicle ());
				} else {
					Debug.Log ("StartCoroutine(ShowGarage)");
					StartCoroutine (Showgarage ());
				}
			} else {
				canvas.GetComponent<GamePlayHud> ().ShowLevelCompleteDialog ();
				isLevelComplete = true;
			}
		}

		if (gameplay != null && gameplay.isTutorial) {
			// The once and onceMore flags stop each objective coroutine from restarting on later
			// frames while the count stays at 2 or 1.
			switch (Constant.EnemyTaskLevelBase) {
			case 1:
				if (!onceMore) {
					StartCoroutine (ShowLastObjective ());
					onceMore = true;
				}
				break;
			case 2:
				if (!once) {
					StartCoroutine (ShowNextObjective ());
				
					once = true;
				}
				break;
			}
		}

	}

	IEnumerator InstantiateLastVehicle ()
	{
		yield return new WaitForSeconds (0.01f);
		carsWave2 [0].SetActive (true);
	}

	/// <summary>
	/// Keeps the player's rigidbody kinematic until rollBack becomes true. rollBack is reset first
	/// so that an earlier true value does not end the wait at once.
	/// </summary>
	public IEnumerator RigidBodyBusiness ()
	{
		rollBack = false;
		gameplay.Player.GetComponent<Rigidbody> ().isKinematic = true;
		while (!rollBack) {
			yield return null;
		}
		gameplay.Player.GetComponent<Rigidbody> ().isKinematic = false;
	}

	IEnumerator ShowNextObjective ()
	{
		yield return new WaitForSeconds (2);
		Loading.tutorialFinished = false;
		gameplay.LoadingScreen.SetActive (true);
		FindObjectOfType<TutorialScript> ().SetCarPosition ();
		yield return new WaitForSeconds (2);
		gameplay.LoadingScreen.SetActive (false);
		FindObjectOfType<TutorialScript> ().CatchBulletsDialog ();
		gameplay.bulletCounter = 0;
		gameplay.FireBullets (true);
		gameplay.bulletCount.GetComponentInChildren<UnityEngine.UI.Text> ().text = gameplay.bulletCounter + "/100";
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (RigidBodyBusiness ());
	}

	IEnumerator ShowLastObjective ()
	{
		yield return new WaitForSeconds (3);
		FindObjectOfType<TutorialScript> ().FireBulletsOnCarDialog ();
		yield return new WaitForSeconds (0.5f);
		StartCoroutine (RigidBodyBusiness ());
	}

	IEnumerator Showgarage ()
	{
		yield return new WaitForSeconds (4);
		if (GameObject.FindGameObjectWithTag ("Player") != null) {
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = true;
		}
		canvas.SetActive (false);
		MainCamera.SetActive (false);

		FindObjectOfType<WirlPoolLevelController> ().GarageDoor.SetActive (false);
		GarageCamera.SetActive (true);
		if (_GarageDoor) {
			_GarageDoor.SetActive (true);
		}
		GarageCameraAnimation.Play ("GarageAnimationLevel4");
		// Update has already incremented index, so after the first wave this shows
		// CarAnimation[0], the same entry HidegarageAnimation later hides.
		CarAnimation [index - 1].SetActive (true);

		SoundManager.PlaySound (44);
		StartCoroutine (HidegarageAnimation ());
	}

	IEnumerator HidegarageAnimation ()
	{
		yield return new WaitForSeconds (5);
		if (GameObject.FindGameObjectWithTag ("Player") != null) {
			GameObject.FindGameObjectWithTag ("Player").GetComponent<Rigidbody> ().isKinematic = false;
		}
		canvas.SetActive (true);
		MainCamera.SetActive (true);
		GarageCamera.SetActive (false);
		if (_GarageDoor) {
			_GarageDoor.SetActive (false);
		}
		CarAnimation [index - 1].SetActive (false);

		FindObjectOfType<WirlPoolLevelController> ().GarageDoor.SetActive (true);
		GarageCameraAnimation.StopPlayback ();
		// Index 1 means the first wave has just ended, so carsWave2 comes in, and index 2 brings
		// carsWave3. Later waves activate no cars here.
		if (index == 1 && carsWave2 != null) {
			for (int i = 0; i < carsWave2.Length; i++) {
				carsWave2 [i].SetActive (true);
			}
		} else if (index == 2 && carsWave3 != null) {
			for (int i = 0; i < carsWave3.Length; i++) {
				carsWave3 [i].SetActive (true);
			}
		}
	}
}
