/*
 * Fires a missile at the object tagged ClosestTarget. On start it finds the launcher and the
 * target by tag, turns to face the target and moves its rigidbody onto the target's position. On
 * any hit it deals 50 damage if the object is tagged Enemy. It then spawns both explosion prefabs
 * at its own pose and destroys itself.
 */
using UnityEngine;

public class HomingMissile_Launcher : MonoBehaviour {

	public GameObject closestTarget;
	public GameObject rocketLauncher;
	// This variable contains the explosion prefab.
	public GameObject explosiveDamage;
	public GameObject explosion;

	void Start () {
		rocketLauncher = GameObject.FindWithTag ("Launcher");
		closestTarget = GameObject.FindWithTag ("ClosestTarget");

		MissileFire ();
	}

	public void MissileFire() {
		transform.LookAt (closestTarget.transform);
		// Called once from Start, so the body goes to where the target was at that moment and is
		// not steered afterward.
		GetComponent<Rigidbody> ().MovePosition (closestTarget.transform.position);

	}
	void onCompletePart1() {
		transform.LookAt (closestTarget.transform);
		iTween.MoveTo (gameObject, iTween.Hash ("x", closestTarget.transform.position.x, "y", closestTarget.transform.position.y, "z", closestTarget.transform.position.z, "time", 1.0f));
	}
	void OnCollisionEnter(Collision col){
		if(col.transform.CompareTag("Enemy")){
			col.transform.GetComponent<HealthScript>().Damage (50f);
		}

		// Instantiate the explosion
		Instantiate(explosiveDamage, transform.position, transform.rotation);
		Instantiate(explosion, transform.position, transform.rotation);


		Destroy(gameObject);
	}
}
