/*
 * On Start, sets up the object's TextMesh at font size 100 with BABYCAKE from Resources by
 * default, gives the renderer that font's material, and passes any existing text to TextHandler to
 * add a drop shadow. The shadow clone named drop also carries this component, and the name check
 * stops it from making shadows of itself in a chain.
 */
using UnityEngine;

public class TextSetup : MonoBehaviour {

    public Font theFont;

    public bool useDefualtFont = true;

    void Start()
    {

        if (useDefualtFont)
        {
            theFont = Resources.Load<Font>("Fonts/BABYCAKE");
        }

        TextMesh tempMesh = gameObject.GetComponent<TextMesh>();

        tempMesh.fontSize = 100;
        tempMesh.font = theFont;
        tempMesh.lineSpacing = 1;

        Material newMat = theFont.material;

        // The renderer takes the font's own material.
        gameObject.GetComponent<MeshRenderer>().material = newMat;

        if (tempMesh.text != string.Empty && name != "drop") // fixes insane run on
        {
            TextHandler.addText(gameObject, tempMesh.text, 1);
        }
    }
	
}
