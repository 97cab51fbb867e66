/// <summary>
/// Saves the ambient-sound setting, then has the ambient and music managers reread it; initial
/// state comes from that setting.
/// </summary>
public class ToggleAmbiantSound : ToggleButton
{
    protected override void Action(bool isOn)
    {
        UserConfig.SetAmbiantSound(isOn);

        AmbiantSound.Instance.CheckAmbientState();
		BackgroundMusicManager.Instance.CheckAmbientState();
    }

    protected override bool GetStartingValue()
    {
        return UserConfig.AmbiantSound;
    }
}
