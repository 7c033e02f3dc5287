/*
 * Keeps a single static GameObject stack that all instances share and that scene loads do not
 * reset.
 */
using UnityEngine;
using System.Collections.Generic;


public class BackStack : MonoBehaviour
{
    public static Stack<GameObject> stack = new Stack<GameObject>();
}
