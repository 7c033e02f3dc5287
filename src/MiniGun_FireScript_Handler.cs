using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player car's gun: while firing and holding ammo it shoots at a steady rate, counting the
/// HUD's ammo down and damaging the enemy in its line of fire; empty, it shows the bullet boxes.
/// </summary>
public class MiniGun_FireScript_Handler : MonoBehaviour
{
    public GameObject bullets;
    public float fireRate = 0.1f;
    public float damage = 10f;
    public Transform Target;
    GamePlayHud gpHud;
    bool isFiring;
    float nextShot;

    void Start()
    {
        gpHud = FindObjectOfType<GamePlayHud>();
    }

    public void FireBullet(bool fire)
    {
        isFiring = fire;
        bullets.SetActive(fire);
    }

    void Update()
    {
        if (!isFiring)
        {
            return;
        }
        if (gpHud.bulletCounter <= 0)
        {
            FireBullet(false);
            gpHud.BulletFireButton.SetActive(false);
            gpHud.BulletsEmptyButton.SetActive(true);
            foreach (GameObject box in gpHud.BulletBoxes)
            {
                box.SetActive(true);
            }
            gpHud.bulletBoxVisible = true;
            return;
        }
        nextShot -= Time.deltaTime;
        if (nextShot > 0)
        {
            return;
        }
        nextShot = fireRate;
        gpHud.bulletCounter--;
        gpHud.bulletCount.GetComponentInChildren<Text>().text = gpHud.bulletCounter + "/100";
        if (Target)
        {
            Target.GetComponent<HealthScript>().Damage(damage);
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Target = other.transform;
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Enemy"))
        {
            Target = null;
        }
    }
}
