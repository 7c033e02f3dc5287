/*
 * Acts as an ammo pickup. When a non-AI car enters its trigger, it sets the HUD's bullet count to
 * 100 and swaps the empty-ammo button for the fire button. It then hides its mesh, waits two
 * seconds, turns the mesh back on and deactivates its parent, so the pickup is visible again
 * whenever the parent is re-enabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BulletBox : MonoBehaviour
{
    GamePlayHud gpHud;
    bl_MiniMapItem miniMap;
    MeshRenderer meshRenderer;

    void OnEnable()
    {
        miniMap = transform.GetComponent<bl_MiniMapItem>();
        miniMap.ShowItem();

        gpHud = FindObjectOfType<GamePlayHud>();
        meshRenderer = GetComponent<MeshRenderer>();
    }
    void OnDisable()
    {
        miniMap.HideItem();
    }


    void OnTriggerEnter(Collider other)
    {
        // A car counts only if no AI controller component sits on the collider's parents.
        if (other.GetComponentInParent<RCC_CarControllerV3>() && !other.GetComponentInParent<RCC_AICarController>())
        {
            gpHud.bulletCounter = 100;
            gpHud.bulletCount.GetComponentInChildren<Text>().text = "100/100";
            gpHud.BulletsEmptyButton.SetActive(false);
            gpHud.BulletFireButton.SetActive(true);
            gpHud.bulletBoxVisible = false;

            if (gpHud.isTutorial && Constant.EnemyTaskLevelBase == 2)
            {
                Constant.EnemyTaskLevelBase--;
                gpHud.bulletCount.SetActive(true);
                gpHud.BulletFireButton.SetActive(true);
            }

            StartCoroutine(DisableThisGameobject());

        }
    }

    IEnumerator DisableThisGameobject()
    {
        meshRenderer.enabled = false;

        yield return new WaitForSeconds(2f);
        meshRenderer.enabled = true;
        gameObject.transform.parent.gameObject.SetActive(false);
    }
}
