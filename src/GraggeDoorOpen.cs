using UnityEngine;

public class GraggeDoorOpen : MonoBehaviour {
    public GameObject GraggeDoor;
    float IncreaseTime = 1f;
    Vector3 doorpos = new Vector3(0f, 0f, 0f);

    // Use this for initialization
    void Start()
    {
        GraggeDoor = GameObject.FindGameObjectWithTag("Door");
    }

    // Update is called once per frame
    void Update()
    {

        // The door rises from 0 to 5.
        if(doorpos.y < 5)
        {
            doorpos.y += Time.deltaTime * IncreaseTime;
            GraggeDoor.transform.localPosition = new Vector3(GraggeDoor.transform.localPosition.x, doorpos.y, GraggeDoor.transform.localPosition.z);

        }
    }
}
