/*
 * Pauses all scaled game time when this object hits a DeathCollider-tagged object.
 */
using UnityEngine;
using UnityEngine.UI;

public class GamePlayController : MonoBehaviour
{
    public void OnCollisionEnter(Collision colinfo)
    {
        if(colinfo.gameObject.CompareTag("DeathCollider"))
        {
            Time.timeScale = 0;
        }
    }
}
