/*
 * Tracks health for a player or enemy car, choosing the behaviour by the object's tag. Damage
 * lowers health and updates either the enemy health bar or the HUD. On death it hands off to
 * HideCar for slow motion and removal, and enemy deaths also lower the shared
 * Constant.EnemyTaskLevelBase counter that FreeModeScript watches. UpdateHealth and
 * reSpawnPlayerCar restore health and push the new ratio to the HUD.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;

public class HealthScript : MonoBehaviour
{
    public float[] _playerhealthPerLevel ; 
    public float startingHealth;
    public float currentHealth;
    public GameObject destroyedObjects, NotDestroyedObjects;
    public GameObject HealthBar;
    public GameObject SmokeParticle;
    public GameObject Wheel;
    public GameObject Hammer;
    GamePlayHud Menu;
    public GameObject BackCameraObject;
    bool isBackCameraOn;

    Vector3 healthBarScale;
    bool tutorial;
    public GameObject Arrow1;

    // Use this for initialization
    void Start()
    {

        // The array is indexed from level 1, so level 1 reads _playerhealthPerLevel[0].
        startingHealth = _playerhealthPerLevel[Constant.Selected_Level - 1];
        currentHealth = _playerhealthPerLevel[Constant.Selected_Level - 1];
        if (SceneManager.GetActiveScene().name.Equals(Constant.GameplayScreen))
        {
            // Menu is looked up only in the gameplay scene; the player path below checks the scene
            // before using it.
            Menu = Object.FindObjectOfType<GamePlayHud>();
            tutorial = Menu.isTutorial;
        }
    }



    public void Damage(float damage)
    {

        Debug.Log("Damage....");
        currentHealth -= damage;

        //SETTING HEALTH BAR STATUS  
        if (this.gameObject.tag == "Enemy")
        {
            // In the tutorial the first enemy falls to one hit.
            if (tutorial && Constant.EnemyTaskLevelBase == 3)
            {
                currentHealth = -1;
                Arrow1.SetActive(false);
            }

            healthBarScale = HealthBar.transform.localScale;
            // The bar's z scale holds the health fraction, so 30 of 100 gives 0.3.
            healthBarScale.z = currentHealth / startingHealth;
            HealthBar.transform.localScale = healthBarScale;

            // Checking enabled counts each enemy only once, because the script disables itself
            // below and later hits skip this block.
            if (currentHealth <= 0 && this.gameObject.GetComponent<HealthScript>().enabled)
            {
                Constant.EnemyTaskLevelBase--;
                Menu.UpdateScore(1);
                HealthBar.SetActive(false); // Disabled as car is destroyed.
                this.gameObject.GetComponent<RCC_CarControllerV3>().enabled = false;
                this.gameObject.GetComponent<RCC_AICarController>().enabled = false;
                this.gameObject.GetComponent<EnemyDamage>().enabled = false;
                this.gameObject.GetComponent<HealthScript>().enabled = false;
                Wheel.SetActive(false);
                StartCoroutine(HideCar());
            }
            else if (currentHealth / startingHealth <= 0.5f)
            {
                // Smoke appears at half health or less, for example 50 of 100.
                SmokeParticle.SetActive(true);

            }
        }
        if (this.gameObject.tag == "Player")
        {
            if (Application.loadedLevelName == Constant.GameplayScreen)
            {
                Menu.UpdateHealth(currentHealth / startingHealth);
            }
            // Death comes with the hit that takes health to zero or below; later hits don't fail the
            // level again.
            if (currentHealth <= 0 && currentHealth + damage > 0)
            {
                if (Application.loadedLevelName == Constant.GameplayScreen)
                {
                    // Fail reason 0 marks the car's death, while GTimer uses 1 for running out of
                    // time.
                    Constant.reasonOfLevelFail = 0;
                    Menu.ShowFailedDialog();
                }
                StartCoroutine(HideCar());
            }
        }
    }

    IEnumerator SlowTimescale()
    {
        Time.timeScale = 0.5f;
        yield return new WaitForSeconds(2f);
        Time.timeScale = 1f;
    }

    IEnumerator HideCar()
    {
        // Called once for each death; slow motion runs and health is then set to 0.
        if (currentHealth <= 0)
        {
            // WaitForSeconds uses scaled time, so at timeScale 0.5 the 2-second wait lasts about 4
            // real seconds.
            StartCoroutine(SlowTimescale());
            currentHealth = 0;
            yield return new WaitForSeconds(0.3f);
        }

        yield return new WaitForSeconds(3f);
        // Only enemies, or any car on the home screen, are destroyed; the player car is kept in
        // the gameplay scene.
        if (Application.loadedLevelName == Constant.HomeScreen || gameObject.CompareTag("Enemy"))
        {
            Destroy(this.gameObject);
            Resources.UnloadUnusedAssets();
        }
    }


    /// <summary>
    /// Toggles the back camera and keeps isBackCameraOn in step with it.
    /// </summary>
    public void OnBackCamera()
    {
        if (!isBackCameraOn)
        {
            BackCameraObject.SetActive(true);
            isBackCameraOn = true;
        }
        else
        {
            BackCameraObject.SetActive(false);
            isBackCameraOn = false;
        }
    }

    public void reSpawnPlayerCar()
    {
        // Respawn brings back half health, so 100 gives 50 and a HUD ratio of 0.5; the car is then
        // set upright and lifted 3 units.
        currentHealth = startingHealth / 2;
        Menu.UpdateHealth(currentHealth / startingHealth);
        SmokeParticle.SetActive(false);
        transform.rotation = Quaternion.identity;
        transform.position = new Vector3(transform.position.x, transform.position.y + 3, transform.position.z);
    }

    public void UpdateHealth()
    {
        // Heals by 30% of current health, not starting health, and caps at full: 60 of 100 becomes
        // 78, 90 becomes 100, and 0 stays 0.
        currentHealth += currentHealth * 0.3f;
        if (currentHealth >= startingHealth)
        {
            currentHealth = startingHealth;
        }
        Menu.UpdateHealth(currentHealth / startingHealth);
    }
}
