/*
 * Destroys its object when removeMe runs; SoundHandler schedules that call for the end of a clip.
 */
using UnityEngine;

public class RemoveWhenDonePlayingSound : MonoBehaviour
{

    public void removeMe()
    {
        Destroy(gameObject);
    }

}
