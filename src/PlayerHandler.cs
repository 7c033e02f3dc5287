/*
 * Places the saved vehicle (index defaults to 0) at the selected level's spawn point, activates
 * it, enables control, hands it to the camera and caches its hammer. HammerHit then disables the
 * pressed button and raises the hammer's HammerHit animator flag, which HammerHandler later
 * resets.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerHandler : MonoBehaviour
{
    public GameObject[] _myPlayer;

    public RCC_Camera _RCC_Camera;

    public Transform[] _spawnPosition;
    public GameObject[] _lights;
    public GameObject Currenthammer;

    void Awake()
    {
        int vehicleSelected = PlayerPrefs.GetInt("VehicleSelected", 0);
        // Levels count from 1, so level 1 uses spawn index 0.
        _myPlayer[vehicleSelected].transform.position = _spawnPosition[Constant.Selected_Level - 1].position;
        _myPlayer[vehicleSelected].transform.rotation = _spawnPosition[Constant.Selected_Level - 1].rotation;
        _myPlayer[vehicleSelected].SetActive(true);
        _myPlayer[vehicleSelected].GetComponent<RCC_CarControllerV3>().canControl = true;
        _RCC_Camera.SetPlayerCar(_myPlayer[vehicleSelected]);
        Currenthammer=_myPlayer[vehicleSelected].GetComponent<HealthScript>().Hammer;
    }
    public void EnableAnimatedLights(bool status)
    {
        foreach(GameObject light in _lights)
        {
            light.SetActive(status);
        }
    }

    public void HammerHit(Button HammerHitButton)
    {
        HammerHitButton.interactable=false;
        Currenthammer.GetComponent<Animator>().SetBool("HammerHit",true);
    }
}
