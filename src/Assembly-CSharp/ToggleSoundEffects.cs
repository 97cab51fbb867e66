/*
 * Toggles the sound-effects setting and plays a confirmation sound when enabled.
 */
using UnityEngine;

public class ToggleSoundEffects : ToggleButton
{
    public AudioClip ConfirmationSound;
    protected override void Action(bool isOn)
    {
        // Saved first, because Play checks this setting and would stay silent otherwise.
        UserConfig.SetSoundFX(isOn);
        if(isOn)
        {
            SoundManager.Instance.Play(ConfirmationSound);
        }
    }

    protected override bool GetStartingValue()
    {
        return UserConfig.SoundFX;
    }
}
