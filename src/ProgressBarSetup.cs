/*
 * Instantiates the GUI/ProgressBar prefab from Resources as a child of the given object, placing
 * it at the local offset pos with no local rotation and naming it ProgBar.
 */
using UnityEngine;

public class ProgressBarSetup : MonoBehaviour {

    public static void addProgressBar(GameObject theGo, Vector3 pos)
    {
        GameObject temp = Instantiate(Resources.Load<GameObject>("GUI/ProgressBar"));
        temp.transform.parent = theGo.transform;
        temp.transform.localPosition = pos;
        temp.transform.localRotation = Quaternion.Euler(0, 0, 0);
        temp.name = "ProgBar";
    }
}
