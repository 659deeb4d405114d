/*
 * Drives the audio settings panel. For each volume panel it builds a nested AudioSetting that ties
 * a slider, a numeric label and an icon to an AudioProfile. That profile is saved under
 * "AUDIO_PROFILE_" plus the mixer parameter name, and slider values go to the AudioMixer as
 * decibels. Start copies the inspector arrays and mixer into static fields before building the
 * entries, because the nested class and the static MixerChange read only those statics. NumCheck
 * turns the mute flags of the first two entries into num_static (0 neither muted, 1 first only, 2
 * second only, 3 both), and MixerChange advances that code by one, wrapping 3 to 0. In scene 0 it
 * works through the live sliders; in any other scene it edits the saved profiles and the mixer
 * directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using TMPro;
using BayatGames.SaveGameFree;

public class AudioSetting_Canvas : MonoBehaviour
{
    [SerializeField]
    private GameObject backbutton;
    [SerializeField]
    private GameObject audiosettingbutton;
    [SerializeField]
    private GameObject base_panel;
    [SerializeField]
    private GameObject[] volume_panels;
    [SerializeField]
    private AudioMixer aud_mixer;
    [SerializeField]
    private Sprite[] vol_images;
    [SerializeField]
    string[] mix_name;

    /// <summary>
    /// Shared by all instances and read by the static MixerChange, so MixerChange needs Start to
    /// have run in some instance first; MixerChange touches only entries 0 and 1.
    /// </summary>
    static AudioSetting[] audiosetting;
    static Sprite[] volumeimages;
    static AudioMixer audiomixer;

    static string[] mixName_static;
    /// <summary>
    /// Set only to 0, 1, 2 or 3, by NumCheck and MixerChange; BGM_SE_MuteManagement uses it as a
    /// sprite index.
    /// </summary>
    public static int num_static;

    /// <summary>
    /// Set only after every entry exists, so ValueChange ignores any call made while the array
    /// still holds null entries.
    /// </summary>
    bool complete;

    // Start is called before the first frame update
    void Start()
    {
        // These assignments must come before the loop, because each AudioSetting constructor calls
        // VolumeImage_Change, which reads volumeimages and audiomixer.
        mixName_static = mix_name;
        volumeimages = vol_images;
        audiomixer = aud_mixer;
        int aud_set_length = volume_panels.Length;
        audiosetting = new AudioSetting[aud_set_length];
        for (int i = 0; i < aud_set_length; i++)
        {
            // Panel i is paired with mix_name[i], so mix_name needs at least as many entries as
            // volume_panels.
            audiosetting[i] = new AudioSetting(volume_panels[i], i, mix_name[i]);
        }
        complete = true;
        StartCoroutine(NumCheck());
    }

    IEnumerator NumCheck()
    {
        // Reads entries 0 and 1 only after the frame ends; at least two volume panels are needed.
        yield return new WaitForEndOfFrame();
        if (audiosetting[0].ap.mixer_mute)
        {
            if (audiosetting[1].ap.mixer_mute)
            {
                num_static = 3;
            }
            else
            {
                num_static = 1;
            }
        }
        else
        {
            if (audiosetting[1].ap.mixer_mute)
            {
                num_static = 2;
            }
            else
            {
                num_static = 0;
            }
        }
        yield return new WaitForEndOfFrame();
        // After another frame end, the mute button's sprite is redrawn from the new code.
        BGM_SE_MuteManagement.MuteStateImageCheck();
    }

    /// <summary>
    /// Advances the mute code one step. 0 to 1 mutes the first channel only, 1 to 2 mutes the
    /// second only, 2 to 3 mutes both, and 3 to 0 unmutes both.
    /// </summary>
    public static void MixerChange()
    {
        string profilename = "AUDIO_PROFILE_";
        float volume = 0;
        if (num_static == 0)
        {
            // In scene 0 each flag is first set to the opposite of its target, because Slider_Mute
            // toggles. Here the first flag is set false so Slider_Mute mutes it, zeroes its slider
            // and saves it. The second is set true so Slider_Mute unmutes it and restores its
            // slider.
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(true);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                // Outside scene 0 no slider is touched: the saved profile is loaded, its flag set,
                // the mixer parameter written and the profile saved again. volume is still 0 here,
                // so the first channel goes to the -80 floor.
                var ap = SaveGame.Load<AudioProfile>(profilename + mixName_static[0]);
                ap.flag_change(true);
                float set_value = volume / 100;
                // Maps the level onto decibels with a square-root curve, sqrt(v/100)*80-80.
                // Example: v=0 gives -80, v=25 gives 0.5*80-80 = -40, and v=100 gives 0.
                float setFloat = Mathf.Sqrt(set_value) * 80f - 80f;
                Debug.Log("set_value" + set_value.ToString());
                // SetFloat returns false when the mixer has no exposed parameter by that name; the
                // call is then tried once more and both results are logged.
                bool result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                if (result)
                {
                    Debug.Log("set_Float:" + result.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result.ToString());
                    result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                    Debug.Log("re_set_Float:" + result.ToString());
                }

                SaveGame.Save(profilename + ap.mixer_name, ap);

                var ap2 = SaveGame.Load<AudioProfile>(profilename + mixName_static[1]);
                // The second channel gets back its stored level, which muting never changes, so
                // unmuting brings back the earlier level.
                float volume2 = ap2.mixer_volume;
                ap2.flag_change(false);
                float set_value2 = volume2 / 100;
                float setFloat2 = Mathf.Sqrt(set_value2) * 80f - 80f;
                Debug.Log("set_value" + set_value2.ToString());
                bool result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                if (result2)
                {
                    Debug.Log("set_Float:" + result2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result2.ToString());
                    result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                    Debug.Log("re_set_Float:" + result2.ToString());
                }

                SaveGame.Save(profilename + ap2.mixer_name, ap2);
            }
            // The code moves to its next value whether or not the mixer calls succeeded.
            num_static = 1;

        }
        else if (num_static == 1)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(false);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                var ap = SaveGame.Load<AudioProfile>(profilename + mixName_static[0]);
                // The first channel is unmuted at its stored level, while the second below is
                // forced to 0, the -80 floor.
                volume = ap.mixer_volume;
                ap.flag_change(false);
                float set_value = volume / 100;
                float setFloat = Mathf.Sqrt(set_value) * 80f - 80f;
                Debug.Log("set_value" + set_value.ToString());
                bool result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                if (result)
                {
                    Debug.Log("set_Float:" + result.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result.ToString());
                    result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                    Debug.Log("re_set_Float:" + result.ToString());
                }
                SaveGame.Save(profilename + ap.mixer_name, ap);

                var ap2 = SaveGame.Load<AudioProfile>(profilename + mixName_static[1]);
                float volume2 = 0;
                ap2.flag_change(true);
                float set_value2 = volume2 / 100;
                float setFloat2 = Mathf.Sqrt(set_value2) * 80f - 80f;
                Debug.Log("set_value" + set_value2.ToString());
                bool result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                if (result2)
                {
                    Debug.Log("set_Float:" + result2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result2.ToString());
                    result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                    Debug.Log("re_set_Float:" + result2.ToString());
                }

                SaveGame.Save(profilename + ap2.mixer_name, ap2);
            }
            num_static = 2;

        }
        else if (num_static == 2)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(false);
                audiosetting[1].ap.flag_change(false);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                var ap = SaveGame.Load<AudioProfile>(profilename + mixName_static[0]);
                // Both channels go to the -80 floor with their flags set; the stored levels stay
                // for the next step.
                volume = 0;
                ap.flag_change(true);
                float set_value = volume / 100;
                float setFloat = Mathf.Sqrt(set_value) * 80f - 80f;
                Debug.Log("set_value" + set_value.ToString());
                bool result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                if (result)
                {
                    Debug.Log("set_Float:" + result.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result.ToString());
                    result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                    Debug.Log("re_set_Float:" + result.ToString());
                }
                SaveGame.Save(profilename + ap.mixer_name, ap);

                var ap2 = SaveGame.Load<AudioProfile>(profilename + mixName_static[1]);
                float volume2 = 0;
                ap2.flag_change(true);
                float set_value2 = volume2 / 100;
                float setFloat2 = Mathf.Sqrt(set_value2) * 80f - 80f;
                Debug.Log("set_value" + set_value2.ToString());
                bool result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                if (result2)
                {
                    Debug.Log("set_Float:" + result2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result2.ToString());
                    result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                    Debug.Log("re_set_Float:" + result2.ToString());
                }

                SaveGame.Save(profilename + ap2.mixer_name, ap2);
            }
            num_static = 3;
        }
        else if (num_static == 3)
        {
            if (SceneManager.GetActiveScene().buildIndex == 0)
            {
                audiosetting[0].ap.flag_change(true);
                audiosetting[1].ap.flag_change(true);
                audiosetting[0].Slider_Mute();
                audiosetting[1].Slider_Mute();
            }
            else
            {
                var ap = SaveGame.Load<AudioProfile>(profilename + mixName_static[0]);
                // Both channels return to their stored levels with both flags cleared.
                volume = ap.mixer_volume;
                ap.flag_change(false);
                float set_value = volume / 100;
                float setFloat = Mathf.Sqrt(set_value) * 80f - 80f;
                Debug.Log("set_value" + set_value.ToString());
                bool result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                if (result)
                {
                    Debug.Log("set_Float:" + result.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result.ToString());
                    result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                    Debug.Log("re_set_Float:" + result.ToString());
                }
                SaveGame.Save(profilename + ap.mixer_name, ap);

                var ap2 = SaveGame.Load<AudioProfile>(profilename + mixName_static[1]);
                float volume2 = ap2.mixer_volume;
                ap2.flag_change(false);
                float set_value2 = volume2 / 100;
                float setFloat2 = Mathf.Sqrt(set_value2) * 80f - 80f;
                Debug.Log("set_value" + set_value2.ToString());
                bool result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                if (result2)
                {
                    Debug.Log("set_Float:" + result2.ToString());
                }
                else
                {
                    Debug.Log("set_Float:" + result2.ToString());
                    result2 = audiomixer.SetFloat(ap2.mixer_name, setFloat2);
                    Debug.Log("re_set_Float:" + result2.ToString());
                }

                SaveGame.Save(profilename + ap2.mixer_name, ap2);
            }
            num_static = 0;
        }

        Debug.Log("num_static::" + num_static.ToString());
    }

    public void ValueChange(int num)
    {
        if (complete)
        {
            Debug.Log("here");
            Debug.Log(audiosetting.Length);
            audiosetting[num].Slider_ValueChange();
        }

    }

    public void ValueDown_Button(int num)
    {
        audiosetting[num].Slider_ValueChange_Button(false);
    }

    public void ValueUp_Button(int num)
    {
        audiosetting[num].Slider_ValueChange_Button(true);
    }



    public void MuteButton(int num)
    {
        audiosetting[num].Slider_Mute();
    }

    public void BackButton_Push()
    {
        base_panel.SetActive(false);
        backbutton.SetActive(false);
        audiosettingbutton.SetActive(true);
        // Recomputes num_static when the panel closes, since the sliders and mute buttons may have
        // changed the first two flags.
        StartCoroutine(NumCheck());

    }

    public void BackButton2_Push()
    {
        base_panel.SetActive(false);
        backbutton.SetActive(false);
        audiosettingbutton.SetActive(false);
    }

    public void AudioSettingButton_Push()
    {
        base_panel.SetActive(true);
        backbutton.SetActive(true);
        audiosettingbutton.SetActive(false);
    }

    /// <summary>
    /// Opens the panel without a back button, unlike AudioSettingButton_Push.
    /// </summary>
    public void AudioSettingButton2_Push()
    {
        base_panel.SetActive(true);
        backbutton.SetActive(false);
        audiosettingbutton.SetActive(false);
    }

    /// <summary>
    /// Per-panel controller whose slider, label and icon come from the panel's children. It reads
    /// the outer class's static sprites and mixer, so it must be built after Start has set them.
    /// </summary>
    class AudioSetting : AudioSetting_Canvas
    {
        const string audioprofile = "AUDIO_PROFILE_";
        Slider slider { get; set; }
        TextMeshProUGUI text_tmp { get; set; }
        Image volume_image { get; set; }
        public AudioProfile ap { get; set; }
        public int my_number { get; private set; }

        public AudioSetting(GameObject object_, int number, string name_ap)
        {
            slider = object_.GetComponentInChildren<Slider>();
            // Index 1 takes the second text and the second Image found in the panel and its
            // children, so each panel needs at least two of each.
            text_tmp = object_.GetComponentsInChildren<TextMeshProUGUI>()[1];
            volume_image = object_.GetComponentsInChildren<Image>()[1];
            my_number = number;
            var ap_load = SaveGame.Load<AudioProfile>(audioprofile + name_ap);
            // With no saved profile, one is created from the slider's current value, unmuted, and
            // saved at once.
            if (ap_load == null)
            {
                ap = new AudioProfile(name_ap, slider.value, false);
                SaveGame.Save(audioprofile + ap.mixer_name, ap);
            }
            else
            {
                ap = ap_load;
                slider.value = ap.mixer_volume;
            }
            // A muted profile shows 0 on the slider while mixer_volume keeps the level to restore
            // later.
            if (ap.mixer_mute)
            {
                slider.value = 0;
            }
            VolumeImage_Change(slider.value);
        }

        public void Slider_ValueChange()
        {
            Debug.Log("Slider_Change");
            // An audible value clears the mute flag first, so it is saved unmuted with its level.
            VolumeImage_Change(slider.value);
            // While the flag stays set (value below 0.8), the stored level is not overwritten, so
            // a muted slider at 0 keeps the level to restore.
            if (!ap.mixer_mute)
            {
                ap.volume_change(slider.value);
            }
            SaveGame.Save(audioprofile + ap.mixer_name, ap);
        }

        /// <summary>
        /// Only moves the slider by 10, which the slider clamps to its own limits; this method
        /// itself neither saves nor writes the mixer.
        /// </summary>
        public void Slider_ValueChange_Button(bool up)
        {
            if (up)
            {
                slider.value += 10;
            }
            else
            {
                slider.value -= 10;
            }
        }

        /// <summary>
        /// Toggles mute: muting zeroes the slider and keeps mixer_volume, and unmuting restores the
        /// slider to mixer_volume. The profile is saved before the icon and mixer are refreshed.
        /// </summary>
        public void Slider_Mute()
        {
            Debug.Log("Mute_" + ap.mixer_mute.ToString());
            if (!ap.mixer_mute)
            {
                ap.flag_change(true);
                slider.value = 0;
            }
            else
            {
                ap.flag_change(false);
                slider.value = ap.mixer_volume;
            }
            SaveGame.Save(audioprofile + ap.mixer_name, ap);
            VolumeImage_Change(slider.value);
        }

        /// <summary>
        /// Shows the value as a whole number and picks one of four icons by level, clearing the
        /// mute flag for any value of 0.8 or more. Example: 50 is above 33.3 but not 66.6, so it
        /// gets volumeimages[2]; 0.5 gets volumeimages[0] and keeps the flag.
        /// </summary>
        public void VolumeImage_Change(float value)
        {
            text_tmp.text = value.ToString("F0");
            if (value > 66.6f)
            {
                volume_image.sprite = volumeimages[3];
                if (ap.mixer_mute)
                {
                    ap.flag_change(false);
                }
            }
            else if (value > 33.3f)
            {
                volume_image.sprite = volumeimages[2];
                if (ap.mixer_mute)
                {
                    ap.flag_change(false);
                }
            }
            else if (value >= 0.8f)
            {
                volume_image.sprite = volumeimages[1];
                if (ap.mixer_mute)
                {
                    ap.flag_change(false);
                }
            }
            else
            {
                volume_image.sprite = volumeimages[0];
            }
            // Every icon update also writes the slider value to the mixer, including the one made
            // in the constructor.
            MixerValue_Change();
        }

        /// <summary>
        /// Uses the slider value, not mixer_volume, so a muted slider at 0 sends -80.
        /// </summary>
        public void MixerValue_Change()
        {
            float set_value = slider.value / 100;
            float setFloat = Mathf.Sqrt(set_value) * 80f - 80f;
            Debug.Log("set_value" + set_value.ToString());
            bool result = audiomixer.SetFloat(ap.mixer_name, setFloat);
            if (result)
            {
                Debug.Log("set_Float:" + result.ToString());
            }
            else
            {
                Debug.Log("set_Float:" + result.ToString());
                result = audiomixer.SetFloat(ap.mixer_name, setFloat);
                Debug.Log("re_set_Float:" + result.ToString());
            }
        }
    }

    /// <summary>
    /// Saved data for one mixer channel; mixer_volume holds the last level given by volume_change,
    /// and flag_change leaves it as it is.
    /// </summary>
    class AudioProfile
    {
        public string mixer_name { get; private set; }
        public float mixer_volume { get; private set; }
        public bool mixer_mute { get; private set; }


        public AudioProfile(string mixer_name)
        {
            this.mixer_name = mixer_name;
        }

        public AudioProfile(string mixer_name, float mixer_volume, bool mixer_mute)
        {
            this.mixer_name = mixer_name;
            this.mixer_volume = mixer_volume;
            this.mixer_mute = mixer_mute;
        }

        public void volume_change(float value)
        {
            mixer_volume = value;
        }

        public void flag_change(bool value)
        {
            mixer_mute = value;
        }
    }
}
