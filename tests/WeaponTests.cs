/*
 * Exercises weapons and gameplay in a started level through the Play harness: rocket cooldown and
 * damage, minigun ammo and damage, the empty gun and refill boxes, hammer aiming, mesh denting and
 * repair, the fall zone, and the tutorial's steps. Each test feeds named events with Do and
 * advances time with Run.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Play;

public class WeaponTests
{
    [Fact]
    public void RocketLauncherCoolsDownAndItsRocketHitsTheTargetForFifty()
    {
        Started(1, 2);
        Do("Canvas FireRocketLauncher");
        Button button = Go("RocketButton").GetComponent<Button>();
        // Firing disables the button and shows Flash at once, and the rocket reaches Enemy1 after
        // a second.
        Assert.False(button.interactable);
        Assert.True(Shown("Flash"));
        Run(1);
        GameObject rocket = Go("Rocket(Clone)");
        Assert.Equal(Go("Enemy1").transform.position, rocket.transform.position);
        Do("hit Rocket(Clone) Enemy1");
        Assert.Equal(50, Health("Enemy1").currentHealth);
        Assert.True(Shown("Explosion(Clone)") && Shown("ExplosionDamage(Clone)"));
        Assert.False(Shown("Rocket(Clone)"));
        // Counting the second already run, the button is still off at 9.7 s and on again at 10.0
        // s, so the cooldown ends in that window.
        Run(8.7f);
        Assert.False(button.interactable);
        Run(0.3f);
        Assert.True(button.interactable);
        Assert.False(Shown("Flash"));
    }

    [Fact]
    public void MinigunCountsAmmoDownDamagesItsTargetAndStopsAfterRelease()
    {
        GamePlayHud hud = Started(1, 2);
        Do("hit Gun Enemy1", "Canvas FireBullets 1");
        Run(0.5f);
        Assert.True(Shown("Bullets"));
        // The counter starts at 100, so this is the number of rounds fired: 5 or 6 in half a
        // second.
        int fired = 100 - hud.bulletCounter;
        Assert.InRange(fired, 5, 6);
        Assert.Equal(hud.bulletCounter + "/100", hud.bulletCount.GetComponentInChildren<Text>().text);
        // Each round in contact does 10 damage, so 5 rounds leave 100 - 50 = 50.
        Assert.Equal(100 - 10 * fired, Health("Enemy1").currentHealth);
        Do("Canvas FireBullets 0");
        Run(0.3f);
        int left = hud.bulletCounter;
        // Rounds still go out briefly after release, and then the count holds for a full second.
        Assert.True(left < 100 - fired);
        Run(1);
        Assert.Equal(left, hud.bulletCounter);
        Assert.False(Shown("Bullets"));
        Do("leave Gun Enemy1", "Canvas FireBullets 1");
        Run(0.5f);
        // Health is still computed from 100 - left, so the burst after leave deals no damage.
        Assert.Equal(100 - 10 * (100 - left), Health("Enemy1").currentHealth);
    }

    [Fact]
    public void EmptyGunShowsTheBoxesAndABoxRefillsItThenGoes()
    {
        GamePlayHud hud = Started(1, 2);
        // With one round left, a single burst empties the gun and swaps the fire button for the
        // empty one.
        hud.bulletCounter = 1;
        Do("Canvas FireBullets 1", "wait 0.1");
        Assert.True(hud.BulletsEmptyButton.activeSelf && hud.bulletBoxVisible && Shown("BulletBox1"));
        Assert.False(hud.BulletFireButton.activeSelf);
        Do("Canvas FireEmptyBullets");
        Assert.True(hud.emptyFirBarrel.isPlaying);
        // Driving Car1 into the box refills to 100 and hides the box's renderer at once; the box
        // object is gone two seconds later.
        Do("hit BulletBox1 Car1");
        Assert.Equal(100, hud.bulletCounter);
        Assert.Equal("100/100", hud.bulletCount.GetComponentInChildren<Text>().text);
        Assert.True(hud.BulletFireButton.activeSelf);
        Assert.False(hud.BulletsEmptyButton.activeSelf || hud.bulletBoxVisible);
        Assert.False(Go("BulletBox1").GetComponent<MeshRenderer>().enabled);
        Run(2);
        Assert.False(Shown("BulletBox1"));
    }

    [Fact]
    public void HammerSwingsTurnsToAnEnemyInReachAndItsEventsRearmTheButton()
    {
        Started(1, 2);
        Do("PlayerHandler HammerHit HammerHitButton");
        GameObject hammer = Go("Hammer");
        Assert.False(Go("HammerHitButton").GetComponent<Button>().interactable);
        Assert.True(hammer.GetComponent<Animator>().GetBool("HammerHit"));
        Do("hit Hammer Enemy1", "wait 0.1");
        Vector3 toEnemy = Go("Enemy1").transform.position - hammer.transform.position;
        // Inside the trigger, the hammer's forward axis points at Enemy1 to three decimals, and
        // leaving resets it to identity without logging an error.
        Assert.Equal(1, Vector3.Dot(hammer.transform.rotation * Vector3.forward, toEnemy.normalized), 3);
        Do("leave Hammer Enemy1", "wait 0.1");
        Assert.Equal(Quaternion.identity, hammer.transform.localRotation);
        Assert.DoesNotContain("Error", Play.Console);
        // Together the two animation events clear HammerHit and rearm the button.
        Do("Hammer HammerHittedDone", "Hammer SetOriginal");
        Assert.False(hammer.GetComponent<Animator>().GetBool("HammerHit"));
        Assert.True(Go("HammerHitButton").GetComponent<Button>().interactable);
    }

    [Fact]
    public void HardContactsDentTheMeshWithinTheMaximumAndRepairEasesItBack()
    {
        Started(1, 2);
        GameObject enemy = Go("Enemy1");
        Go("Car1").transform.position = enemy.transform.position + new Vector3(2, 0, 0);
        Mesh mesh = enemy.GetComponentInChildren<MeshFilter>().mesh;
        Vector3[] original = mesh.vertices;
        // The vertex at (1,0,0) is on the side toward Car1, which is placed two units along x.
        int side = Array.FindIndex(original, v => v.x == 1 && v.y == 0 && v.z == 0);
        // The third word is hit strength: 4 leaves the mesh untouched, 12 moves that vertex 0.2 to
        // 0.3, and 100 stops it at about 0.5.
        Do("hit Enemy1 Car1 4");
        Assert.Equal(original, mesh.vertices);
        Do("hit Enemy1 Car1 12");
        Assert.InRange((mesh.vertices[side] - original[side]).magnitude, 0.2f, 0.3f);
        Assert.Equal(original[0], mesh.vertices[0]);
        Do("hit Enemy1 Car1 100");
        Assert.InRange((mesh.vertices[side] - original[side]).magnitude, 0.49f, 0.5001f);
        // The vertices ease back to within 0.002 over three seconds, and the flag clears itself.
        enemy.GetComponent<EnemyDamage>().repairNow = true;
        Run(3);
        Assert.InRange((mesh.vertices[side] - original[side]).magnitude, 0, 0.002f);
        Assert.False(enemy.GetComponent<EnemyDamage>().repairNow);
    }

    [Fact]
    public void FallZoneWrecksACarByItsPartAndFailsThePlayer()
    {
        GamePlayHud hud = Started(1, 2);
        // The zone touches a child mesh object rather than the root, and Enemy2's health is still
        // disabled.
        EngineHost.Contact(Go("FallZone"), Go("Enemy2").GetComponentInChildren<MeshFilter>().gameObject);
        Assert.False(Health("Enemy2").enabled);
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Do("hit FallZone Body");
        Run(4.1f);
        Assert.True(hud.LevelFail.activeSelf);
    }

    [Fact]
    public void TutorialWalksItsStepsHoldingTheCarUntilEachDialogCloses()
    {
        GamePlayHud hud = Level(0, 1);
        Rigidbody car = Go("Car1").GetComponent<Rigidbody>();
        Assert.True(hud.isTutorial && Shown("TutorialObjectiveDialog"));
        Assert.False(hud.Objectivedialog.activeSelf || Shown("FireButton") || Shown("BulletCount"));
        // The tutorial starts with Car1 at (0,0,-50), its dialog up and the normal HUD hidden.
        Assert.Equal(new Vector3(0, 0, -50), car.transform.position);
        Do("Canvas CloseObjectiveDialog", "Canvas FireRocketLauncher", "wait 1", "hit Rocket(Clone) Enemy1");
        Assert.False(Shown("TutorialObjectiveDialog") || Health("Enemy1").enabled || Health("Enemy1").Arrow1.activeSelf);
        // Finished tasks step EnemyTaskLevelBase down: 2 after the rocket, 1 after the box, 0
        // after the gunned car.
        Assert.Equal(2, Constant.EnemyTaskLevelBase);
        Run(6.6f);
        // An open dialog holds the car kinematic, and hiding the dialog releases it.
        Assert.True(Shown("CatchBulletsDialog") && Shown("BulletBox1") && car.isKinematic);
        Assert.Equal("0/100", hud.bulletCount.GetComponentInChildren<Text>().text);
        Do("Tutorial HideObjectiveDialog", "wait 0.1");
        Assert.False(Shown("CatchBulletsDialog") || car.isKinematic);
        Do("hit BulletBox1 Car1");
        Assert.Equal(1, Constant.EnemyTaskLevelBase);
        Assert.True(Shown("FireButton") && Shown("BulletCount"));
        Run(3.6f);
        Assert.True(Shown("FireBulletsOnCarDialog") && car.isKinematic);
        Do("Tutorial HideObjectiveDialog", "hit Gun Enemy2", "Canvas FireBullets 1", "wait 1.2");
        Assert.Equal(0, Constant.EnemyTaskLevelBase);
        Run(5.1f);
        Assert.True(hud.LevelComplete.activeSelf);
    }
}
