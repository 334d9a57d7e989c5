/*
 * PlaySound sets up an AudioSource on the same object, adding one if absent, and routes it to the
 * first Sfx group of the Sound/Master mixer. It then starts the clip and removes this component,
 * leaving the AudioSource playing.
 */
using UnityEngine;
using UnityEngine.Audio;

public class SoundScript : MonoBehaviour {

    AudioSource theSource;

    float volLow = 0.5f;
    float volHigh = 1.0f;
    float pitchLow = 0.9f;
    float pitchHigh = 1.1f;
    float defMaxDistance = 250;

    public void PlaySound(AudioClip theSound, bool isLooping, bool randomize)
    {
        if (GetComponent<AudioSource>() == null)
        {
            gameObject.AddComponent<AudioSource>();
        }

        AudioMixer theMixer = (AudioMixer)Resources.Load("Sound/Master");

        theSource = GetComponent<AudioSource>();
        // FindMatchingGroups returns an array, so index 0 throws if no group matches.
        theSource.outputAudioMixerGroup = theMixer.FindMatchingGroups("Sfx")[0];

        theSource.playOnAwake = false;
        theSource.loop = isLooping;
        // A blend of 0.5 mixes 2D and 3D evenly; linear rolloff falls to silence at 250 units.
        theSource.spatialBlend = 0.5f;
        theSource.rolloffMode = AudioRolloffMode.Linear;
        theSource.maxDistance = defMaxDistance;
        theSource.clip = theSound;

        if (randomize)
        {            
            theSource.pitch = Random.Range(pitchLow, pitchHigh);
            // Pitch varies from 0.9 to 1.1 and volume from half to full soundVolume.
            theSource.volume = GameSettings.soundVolume * Random.Range(volLow, volHigh);
        }
        else
        {            
            theSource.pitch = 1;
            theSource.volume = GameSettings.soundVolume;
        }         

        theSource.Play();

        // Removes only this component; the AudioSource stays and keeps playing.
        Destroy(this);
    }

}
