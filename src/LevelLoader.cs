/*
 * Spawns the level prefab at the saved SELECTED_LEVEL index, defaulting to 0, at a fixed world
 * position.
 */
using UnityEngine;

public class LevelLoader : MonoBehaviour {

    public Transform[] levelsArray;

    void Awake()
    {
       
    }

    public void CreateEnemies()
    {
        Instantiate(levelsArray[PlayerPrefs.GetInt("SELECTED_LEVEL", 0)], new Vector3(-15.28748f, 112.9f, -525.3112f), Quaternion.identity);
    }

}
