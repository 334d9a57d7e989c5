/*
 * Every frame, sets the two end points of the object's LineRenderer from the transform positions
 * of startGo and endGo when they are assigned, and otherwise from the stored startPos and endPos.
 */
using UnityEngine;

public class UpdateLinePos : MonoBehaviour
{

    public GameObject startGo;
    public GameObject endGo;
    public Vector3 startPos = new Vector3(0, 0, 0);
    public Vector3 endPos = new Vector3(0, 0, 0);


    void Start()
    {

    }

    void Update()
    {
        // If a target is gone, its end keeps the last copied position.
        if (startGo != null)
        {
            startPos = startGo.transform.position;
        }
        if (endGo != null)
        {
            endPos = endGo.transform.position;
        }

        GetComponent<LineRenderer>().SetPosition(0, startPos);
        GetComponent<LineRenderer>().SetPosition(1, endPos);
    }


}
