using UnityEngine;

public class TextHandler : MonoBehaviour
{

    public static void addText(GameObject theObject, string theText, int multiline)
    {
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
                    temp += "\n"; ;
                    tempInt = 0;
                }
            }
            theText = temp;
        }
        
        theObject.GetComponent<TextMesh>().text = theText;

        if (theObject.transform.FindChild("drop") == null)
        {
            GameObject theDrop = (GameObject)Instantiate(theObject, theObject.transform.position, theObject.transform.rotation);

            theDrop.transform.parent = theObject.transform;
            theDrop.transform.localScale = Vector3.one;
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
