/*
 * Loads sceneName in the background while an optional full-screen movie plays, then lets the scene
 * switch once loading is ready.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameSplash : MonoBehaviour
{
    public string videoName;
    public string sceneName;
    public GameObject _loading;
    // Use this for initialization
    void Start()
    {
        AsyncOperation _asyncOperation = SceneManager.LoadSceneAsync(sceneName);
        _asyncOperation.allowSceneActivation = false;
        if (videoName != null)
        {
            Handheld.PlayFullScreenMovie(videoName, Color.black, FullScreenMovieControlMode.CancelOnInput);
        }

        StartCoroutine(showSplash(_asyncOperation));
    }

    IEnumerator showSplash(AsyncOperation operation)
    {
        // With activation held back, Unity stops progress at 0.9, so this polls once a second
        // until that point before allowing the switch.
        while (operation.progress < 0.9f)
        {
            yield return new WaitForSeconds(1f);
        }
        operation.allowSceneActivation = true;
    }
}
