/*
 * Mirrors audio mixer volumes and two shared settings into toggles at start, and writes each
 * toggle change back to the same place. A volume of 0 dB or more counts as on. Turning a channel
 * on sets 0 dB, and turning it off sets -80 dB. The auto-focus toggle is stored inverted in
 * handFocusValue.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SettingUIMobile : MonoBehaviour
{
    public Toggle musicToggle;
    public Toggle sfxToggle;
    public Toggle fixJoyStickToggle;
    public Toggle autoFocusTogge;

    public BoolValue fixJoyStickValue;
    public BoolValue handFocusValue;

    public AudioMixer mixer;

    float musicVol;
    float sfxVol;

    void Start()
    {
        // Reads the exposed musicVol and sfxVol parameters so the toggles reflect the current
        // mixer state.
        mixer.GetFloat("musicVol", out musicVol);
        mixer.GetFloat("sfxVol", out sfxVol);

        musicToggle.isOn = musicVol >= 0;
        sfxToggle.isOn = sfxVol >= 0;

        fixJoyStickToggle.isOn = fixJoyStickValue.prop.Value;
        // Inverted: auto focus is on when hand focus is off.
        autoFocusTogge.isOn = ! handFocusValue.prop.Value;
    } 

    public void OnMusicToggle(bool on)
    {
        if (on)
        {
            mixer.SetFloat("musicVol", 0);
        }
        else
        {
            mixer.SetFloat("musicVol", -80);
        }
    }

    public void OnSfxToggle(bool on)
    {
        if (on)
        {
            mixer.SetFloat("sfxVol", 0);
        }
        else
        {
            mixer.SetFloat("sfxVol", -80);
        }
    }

    public void OnFixJoyStickToggle(bool on)
    {
        fixJoyStickValue.prop.Value = on;
    }

    public void OnAutoFocusToggle(bool on)
    {
        // Stores the opposite of the toggle, matching how Start reads it.
        handFocusValue.prop.Value = ! on ;
    }
}
