/*
 * Runs endless Free mode waves. Update watches the shared Constant.EnemyTaskLevelBase counter,
 * which HealthScript lowers as enemies die, and when it reaches zero moves to the next wave and
 * starts Showgarage. Showgarage waits 4 seconds, then swaps to the garage camera and car
 * animation. HidegarageAnimation follows 10 seconds later: it restores the cameras and menu,
 * spawns two enemy cars and heals the player.
 */
using System.Collections;
using UnityEngine;

public class FreeModeScript : MonoBehaviour
{
    //#####################  INITIALIZATION  ##################### 
    public GameObject BackCamera;
    public int EnemyWaves;  // Represents the number of rounds for Free mode
    public int[] WaveTask;  // Represents the task to be completed in each round
    public GameObject[] EnemyCars;
    private GameObject MainCamera;
    private GameObject canvas;
    public GameObject GarageCamera;
    public GameObject[] CarAnimation;
    public Animation GarageCameraAnimation;
    public GameObject[] carsWave2;
    public GameObject[] carsWave3;
    private GameObject SoundManager;
    bool isLevelComplete;
    bool isWave;  // Used to verify if we are in a new round
    int index;
    bool IsBackcamera;

    //#####################  HANDLING ENEMY WAVES  ##################### 
    public Vector3[] EnemyCarPos;
    int EnemycarIndex;
    private GameObject PlayerCar;
    //###################################################################

    //#####################  METHODS  ##################### 
    void Start()
    {
        Constant.EnemyTaskLevelBase = WaveTask[index];
        MainCamera = GameObject.FindGameObjectWithTag("MainCamera");
        canvas = GameObject.FindGameObjectWithTag("Menu");
        SoundManager = GameObject.FindGameObjectWithTag("Sound");

        PlayerCar = GameObject.FindGameObjectWithTag("Player");
    }

    void Update()
    {
        // The counter is refilled from WaveTask in the same frame, which keeps later frames from
        // advancing again while it stays positive.
        if (Constant.EnemyTaskLevelBase <= 0 && !isLevelComplete)
        {
            if (EnemyWaves > 1)
            {
                // Because index resets to 0 and is then incremented, it cycles 1 to 4 after the
                // first wave: WaveTask[0] is read only in Start, and CarAnimation[index - 1] runs
                // over 0 to 3.
                if (index == 4)
                {
                    index = 0;
                }
                EnemyWaves--;
                index++;
                Constant.EnemyTaskLevelBase = WaveTask[index];
                StartCoroutine(Showgarage());
            }
            else
            {
                // When EnemyWaves is 1 it becomes 5 here, and the next frame still sees the
                // counter at zero and advances, so the waves keep coming.
                EnemyWaves = 5; // Reset the value.
            }
        }
    }

    IEnumerator Showgarage()
    {
        yield return new WaitForSeconds(4f);
        canvas.SetActive(false);
        if (BackCamera.activeSelf)
        {
            BackCamera.SetActive(false);
            IsBackcamera = true;
        }
        MainCamera.SetActive(false);

        GarageCamera.SetActive(true);
        // Reads index when the coroutine runs, 4 seconds after Update advanced it.
        CarAnimation[index - 1].SetActive(true);
        GarageCameraAnimation.Play();
        SoundManager.GetComponent<SoundManager>().PlaySound(44);

        StartCoroutine(HidegarageAnimation());

    }

    IEnumerator HidegarageAnimation()
    {
        yield return new WaitForSeconds(10f);
        canvas.SetActive(true);
        if (IsBackcamera)
        {
            BackCamera.SetActive(true);
            IsBackcamera = false;
        }
        MainCamera.SetActive(true);
        GarageCamera.SetActive(false);
        CarAnimation[index - 1].SetActive(false);
        GarageCameraAnimation.Stop();


        // Spawns two cars at EnemyCarPos[0] and EnemyCarPos[1], taking EnemyCars in turn and
        // wrapping after the eighth, so nine spawns use cars 0 to 7 and then 0 again.
        for (int i = 0; i < 2; i++)
        {
            if (EnemycarIndex == 8)
            {
                EnemycarIndex = 0;
            }
            Instantiate(EnemyCars[EnemycarIndex], EnemyCarPos[i], Quaternion.identity);
            EnemycarIndex++;
        }

        // Restores 30% of the player's current health, capped at full; see
        // HealthScript.UpdateHealth.
        PlayerCar.GetComponent<HealthScript>().UpdateHealth();
    }
    //#####################  METHODS ENDED  ##################### 

}
