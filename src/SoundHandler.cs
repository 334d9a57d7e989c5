/*
 * Plays a named sound effect from Resources/Sound/SFX, either on the given object or, by default,
 * on a new SoundFx object at its position that is destroyed once the clip's length has passed.
 * Names with numbered variants get a random suffix. Nothing happens while sound is disabled in
 * GameSettings.
 */
using UnityEngine;

public class SoundHandler : MonoBehaviour
{

    public static void playSound(GameObject theGo, string type, bool isLooping = false, bool randomize = true, bool createGo = true)
    {
        if (GameSettings.sound)
        {
            bool isCreated = false;

            if (createGo)
            {
                Vector3 saveTran = theGo.transform.position;
                theGo = new GameObject();
                theGo.transform.position = saveTran;
                theGo.name = "SoundFx";
                isCreated = true;
            }

            // tempType holds the variant count; zero keeps the name as given.
            int tempType = 0;

            if (type == "Crash")
            {
                tempType = 6;
            }

            if (type == "Squish")
            {
                tempType = 5;
            }

            if (type == "Explosion" || type == "Slide" ||
                type == "MetalBreakHard" || type == "SnowBreakHard" || type == "StoneBreakHard" ||
                type == "IceBreakHard" || type == "ChessBreakHard" || type == "SandStoneBreakHard" ||
                type == "SandBreakHard")
            {
                tempType = 2;
            }

            if (tempType > 0)
            {
                // The integer Random.Range excludes its maximum, so Crash becomes Crash1 to
                // Crash6, Squish gets 1 to 5, and the listed names get 1 or 2.
                type = type + Random.Range(1, tempType + 1);
            }

            AudioClip soundClip = Resources.Load<AudioClip>("Sound/SFX/SFX_" + type);


            if (soundClip != null)
            {

                // SoundScript configures the AudioSource, starts the clip and then removes itself.
                theGo.AddComponent<SoundScript>().PlaySound(soundClip, isLooping, randomize);

                if (isCreated)
                {
                    theGo.AddComponent<RemoveWhenDonePlayingSound>();

                    // Destruction is scheduled after one clip length, whether or not isLooping is
                    // set.
                    theGo.GetComponent<RemoveWhenDonePlayingSound>().Invoke("removeMe", soundClip.length);
                }
            }
            else if (isCreated)
            {
                // With no clip found, a created object is removed at once.
                Destroy(theGo);
            }
        }

    }

}
