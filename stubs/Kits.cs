// Stand-ins for the outside kits the scripts call: the vehicle physics kit (RCC_*: no driving,
// only the state the scripts set), the minimap kit (bl_MiniMapItem: whether its icon shows) and
// the tween kit (iTween: moves an object to a point over time, frame by frame).
using System;
using UnityEngine;
using System.Collections;

public class RCC_CarControllerV3 : MonoBehaviour
{
    public bool canControl;
}

public class RCC_AICarController : MonoBehaviour
{
}

public class RCC_Camera : MonoBehaviour
{
    public GameObject playerCar;

    public void SetPlayerCar(GameObject player) => playerCar = player;
}

public class bl_MiniMapItem : MonoBehaviour
{
    public bool iconShown;

    public void ShowItem() => iconShown = true;
    public void HideItem() => iconShown = false;
}

public class iTween : MonoBehaviour
{
    Vector3 from, to;
    float duration, elapsed;

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.from = target.transform.position;
        tween.to = new Vector3(Convert.ToSingle(args["x"]), Convert.ToSingle(args["y"]), Convert.ToSingle(args["z"]));
        tween.duration = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        elapsed += Time.deltaTime;
        float t = Math.Min(1, elapsed / duration);
        transform.position = from + (to - from) * t;
        if (t >= 1) Destroy(this);
    }
}
