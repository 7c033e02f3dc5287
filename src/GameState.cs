/*
 * Prepares saved progress at startup. It can wipe PlayerPrefs, then loads the current level for
 * the active player mode and seeds first-run values. It then opens the home screen and stays alive
 * across scenes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GameState : MonoBehaviour
{
    public bool Cleardata;
    void Awake()
    {
        if (Cleardata)
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        if (Constant.currentPlayerMode == 0)
        {
            Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
        }
        else
        {
            Constant.currentLevelGangster = PlayerPrefs.GetInt(Constant.levelGangster);
        }

        if (Constant.currentPlayerMode == 0)
        {
            // PlayerPrefs.GetInt gives 0 for a missing key, so 0 marks a first run: the level
            // becomes 1, and only mode 0 gets 1000 starting coins.
            if (Constant.currentLevel == 0)
            {
                PlayerPrefs.SetInt(Constant.level, 1);
                Constant.currentLevel = PlayerPrefs.GetInt(Constant.level);
                PlayerPrefs.SetInt(Constant.PlayerCoins, 1000);
            }
        }
        else
        {
            if (Constant.currentLevelGangster == 0)
            {
                Debug.LogError("sajfdhsaldkajs.basldbsaj,fdgasv,");
                PlayerPrefs.SetInt(Constant.levelGangster, 1);
                Constant.currentLevelGangster = PlayerPrefs.GetInt(Constant.levelGangster);

            }
        }

    }
    // Use this for initialization
    void Start()
    {

        StartCoroutine(LoadMenuScene());


        // This runs right after the coroutine starts and before its wait ends, so the object
        // survives the home screen load.
        DontDestroyOnLoad(gameObject);
    }

    IEnumerator LoadMenuScene()
    {
        yield return new WaitForSeconds(0.1f);
        Application.LoadLevel(Constant.HomeScreen);
    }
}
