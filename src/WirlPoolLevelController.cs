using UnityEngine;

/// <summary>
/// Holds the level's garage door, which LevelBaseTask hides and shows around the garage cut-scene.
/// </summary>
public class WirlPoolLevelController : MonoBehaviour
{
    public GameObject GarageDoor;
}
