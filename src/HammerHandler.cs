/*
 * Turns a hammer toward Enemy-tagged objects that enter its trigger, re-aiming every 0.05 seconds
 * until Target is cleared on exit, when local rotation returns to zero. Public methods clear the
 * HammerHit animator flag and re-enable the hit button that PlayerHandler disables. Two seconds
 * after Start the object is retagged Player.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class HammerHandler : MonoBehaviour
{
    public Button HammerHitButton;
    Animator anim;
    public Transform Target;
    // Start is called before the first frame update
    void Start()
    {
        anim=this.GetComponent<Animator>();
        StartCoroutine(TagAssign());
    }

    private void OnTriggerEnter(Collider other)
    {
        Debug.Log(other.name);
        if(other.gameObject.CompareTag("Enemy"))
        {
            Target = other.transform;
            StartCoroutine(LookTowardsTarget());
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.gameObject.CompareTag("Enemy"))
        {
            Target=null;
            transform.localRotation=Quaternion.Euler(0,0,0);
        }
    }

    IEnumerator LookTowardsTarget()
    {
        yield return new WaitForSeconds(0.05f);
        transform.LookAt(Target);
        if(Target!=null)
        {
            // Each enter starts its own loop, so repeated enters run loops side by side until
            // Target becomes null.
            StartCoroutine(LookTowardsTarget());
        }
    }

    public void HammerHittedDone()
    {
        anim.SetBool("HammerHit",false);
    }

    public void SetOriginal()
    {
        HammerHitButton.interactable=true;
    }

    IEnumerator TagAssign()
    {
        yield return new WaitForSeconds(2);
        this.gameObject.tag="Player";
    }


}
