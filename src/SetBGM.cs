/*
 * Picks and plays the background clip for the current game mode on Awake, through
 * Selected_BGM.SetAudioClip.
 */
using UnityEngine;

public class SetBGM : MonoBehaviour
{
    static AudioSource audiosource;
    public void Awake()
    {
        audiosource = this.GetComponent<AudioSource>();
        AudioChange();
        AudioPlay();
    }

    public void AudioChange()
    {
        // Modes 0, 1 and 2 map to scene entries 1, 2 and 3, since entry 0 holds the title music;
        // other modes pass through unchanged.
        int game_mode = Game_Select.GameMode;

        if (game_mode == 0)
        {
            game_mode = 1;
        }
        else if (game_mode == 1)
        {
            game_mode = 2;
        }
        else if (game_mode == 2)
        {
            game_mode = 3;
        }

        audiosource.clip = Selected_BGM.SetAudioClip(game_mode);
        if (audiosource.clip == null)
        {
            Debug.Log("Audio_null");
        }
    }

    public void AudioPlay()
    {
        audiosource.Play();
    }

    public void AudioStop()
    {
        audiosource.Stop();
    }

}
