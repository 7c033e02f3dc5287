/*
 * Acts as a kill zone: a PlayerC collider fails the level at once, and a collider whose parent is
 * a player or enemy car takes 1000 damage.
 */
using UnityEngine;

public class HitWithDownCollider : MonoBehaviour {
	void OnTriggerEnter (Collider other) {
       
        if(other.gameObject.CompareTag("PlayerC"))
        {
            FindObjectOfType<GamePlayHud>().ShowFailedDialog();
        }
        else
        if (other.gameObject.transform.parent.gameObject.CompareTag("Player") || other.gameObject.transform.parent.gameObject.CompareTag("Enemy"))
        {
            other.gameObject.GetComponentInParent<HealthScript>().Damage(1000);
        }
	}
}
