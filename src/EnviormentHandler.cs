/*
 * Turns on the assigned environment object as soon as this component awakens.
 */
using UnityEngine;

public class EnviormentHandler : MonoBehaviour
{
    public GameObject _enviorment;

    private void Awake()
    {
        _enviorment.SetActive(true);
    }
}
