/// <summary>
/// Toggle whose state is the saved notifications setting, written back on each click.
/// </summary>
public class ToggleNotification : ToggleButton
{
    protected override void Action(bool isOn)
    {
        UserConfig.SetNotification(isOn);
    }

    protected override bool GetStartingValue()
    {
        return UserConfig.Notifications;
    }
}
