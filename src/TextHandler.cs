/*
 * Sets the text of a TextMesh and keeps a black drop-shadow copy as a child named drop. The first
 * call clones the object itself to make the shadow; later calls only update the shadow's text. The
 * int overload wraps text by turning spaces into line breaks once a line reaches the given length.
 */
using UnityEngine;

public enum TEXT_ALIGN { Center }

public class TextHandler : MonoBehaviour
{
    /// <summary>
    /// Sets the text centred on the object's position, drop shadow included.
    /// </summary>
    public static void addText(GameObject theObject, string theText, TEXT_ALIGN align)
    {
        TextMesh mesh = theObject.GetComponent<TextMesh>();
        mesh.anchor = TextAnchor.MiddleCenter;
        mesh.alignment = TextAlignment.Center;
        addText(theObject, theText, 1);
    }

    public static void addText(GameObject theObject, string theText, int multiline)
    {
        // After at least multiline characters since the last break, the next space becomes a
        // newline; with 5, "ab cdefg hi" becomes "ab cdefg" and "hi" on two lines. Values of 1 or
        // less leave the text unchanged.
        if (multiline > 1)
        {
            string temp = string.Empty;
            int tempInt = 0;

            for (int i = 0; i < theText.Length; i++)
            {
                tempInt++;
                temp += theText[i];
                if (tempInt >= multiline && theText[i] == ' ')
                {
                    temp = temp.Remove(temp.Length - 1);
                    temp += "\n";
                    tempInt = 0;
                }
            }
            theText = temp;
        }
        
        theObject.GetComponent<TextMesh>().text = theText;

        if (theObject.transform.FindChild("drop") == null)
        {
            // Instantiate copies the object with its components, and the copy becomes the shadow.
            GameObject theDrop = Instantiate(theObject, theObject.transform.position, theObject.transform.rotation);

            theDrop.transform.parent = theObject.transform;
            theDrop.transform.localScale = Vector3.one;
            // Shifts the shadow right, down and slightly behind the original in local space.
            theDrop.transform.localPosition += new Vector3(0.5f, -0.5f, 0.01f);
            theDrop.name = "drop";
            theDrop.GetComponent<TextMesh>().color = new Color(0, 0, 0);
        }
        else
        {
            theObject.transform.FindChild("drop").GetComponent<TextMesh>().text = theText;
        }
    }

}
