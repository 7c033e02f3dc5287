/*
 * Spawns a "+N" score label under this object at anchor position zero, enables the label's
 * Animator, and destroys the label 1.3 seconds later.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class ScoringTextAnimationHandler : MonoBehaviour
{
	public GameObject _scoringText;

    private IEnumerator DestroyText(float time, GameObject textObj)
    {
        yield return new WaitForSeconds(time);
        Destroy(textObj);
    }

    public void CreateText(int scorePoints)
    {
        GameObject scoringText = Instantiate(_scoringText);
        // SetParent keeps the world position by default, so the anchored position is reset to zero
        // on the next line.
        scoringText.transform.SetParent(transform);
        scoringText.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);

        scoringText.GetComponentInChildren<Text>().text = "+"+scorePoints.ToString();
        scoringText.GetComponentInChildren<Text>().GetComponent<Animator>().enabled = true;

        StartCoroutine(DestroyText(1.3f, scoringText));
    }
	
}
