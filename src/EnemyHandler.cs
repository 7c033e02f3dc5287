/*
 * Activates the enemy group matching the currently selected level.
 */
using UnityEngine;

public class EnemyHandler : MonoBehaviour
{
    public GameObject[] _enemies;

    private void Awake()
    {
    }

    public void CreateEnemies()
    {
        // Levels count from 1, so level 1 activates element 0.
        _enemies[Constant.Selected_Level - 1].SetActive(true);
    }
}
