/*
 * Plays named music tracks from Resources on a scene object called MusicPlayer and keeps its
 * volume in step with GameSettings. playMusic records the requested name even when music is off or
 * the clip is missing, so updateMusicVolume can later restart that last track once music is on.
 */
using UnityEngine;

public class MusicHandler : MonoBehaviour
{

    static string current;

    public static void playMusic(string type, bool fadeIn)
    {

        current = type;

        if (GameSettings.music)
        {

            AudioClip theMusic = Resources.Load<AudioClip>("Sound/Music/" + type);
            AudioSource theMusicSource = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();

            if (theMusic != null)
            {


                theMusicSource.Stop();
                theMusicSource.clip = theMusic;

                if (fadeIn)
                {
                    theMusicSource.volume = 0;
                    // A fade-in starts silent at a whole-second offset from 0 to 29, because the
                    // integer Random.Range excludes its maximum.
                    theMusicSource.time = Random.Range(0, 30);
                }
                else
                {
                    theMusicSource.volume = GameSettings.musicVolume;
                    theMusicSource.time = 0;
                }
                
                theMusicSource.Play();
            }
        }

    }

    public static void updateMusicVolume()
    {
        AudioSource theMusicSource = GameObject.Find("MusicPlayer").GetComponent<AudioSource>();

        theMusicSource.volume = GameSettings.musicVolume;

        // An idle player with music enabled restarts the remembered track at full set volume.
        if (!theMusicSource.isPlaying && GameSettings.music)
        {
            playMusic(current, false);
        }

        // After a direct volume change, the AudioFadeIn component on the player is switched off.
        if (GameObject.Find("MusicPlayer").GetComponent<AudioFadeIn>().enabled == true)
        {
            GameObject.Find("MusicPlayer").GetComponent<AudioFadeIn>().enabled = false;
        }
    }

}
