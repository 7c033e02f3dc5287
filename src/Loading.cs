/*
 * Loads Constant.CurrentScene asynchronously two seconds after this object is enabled, but only
 * when tutorialFinished is set.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

public class Loading : MonoBehaviour
{
    [HideInInspector]
    public static bool tutorialFinished = false;

    float timeSinceStarted;

    void OnEnable() { 
        if (tutorialFinished) {
            timeSinceStarted = Time.realtimeSinceStartup;
            StartCoroutine(LevelCoroutine(Constant.CurrentScene));
            Resources.UnloadUnusedAssets();
            // Clearing the flag keeps a later re-enable from starting a second load.
            tutorialFinished = false;
        }
    }

    IEnumerator LevelCoroutine(string levelName) {
    
        yield return new WaitForSeconds(2);
        AsyncOperation async = SceneManager.LoadSceneAsync(levelName);
        async.allowSceneActivation = true;
        while (!async.isDone && Time.realtimeSinceStartup - timeSinceStarted > 3f) {
            yield return null;
        }
    }

}
