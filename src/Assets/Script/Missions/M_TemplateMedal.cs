/*
 * Counts events received from the event manager and awards the medal once the count reaches the
 * objective. Init subscribes OnEvent, Config sets the target, and Reset zeroes the counter so a
 * new run starts from nothing.
 */
using UnityEngine;

public class M_TemplateMedal : Medal
{
    int objective;
    int counter;

    public M_TemplateMedal(int objective) : this("default name", objective)
    {

    }

    public M_TemplateMedal(string name, int objective) : base(name)
    {
        Config(objective);
    }

    public override void Init()
    {
        EventManager.Instance.Listen(EventType.UNDEFINED, OnEvent);
    }

    public void Config(int objective)
    {
        this.objective = objective;
    }

    public override void Reset()
    {
        counter = 0;
    }

    public void OnEvent(TrackingEvent evt)
    {
        var data = evt.GetData<object>("data");

        if (data != null)
        {
            counter++;
            // With objective 3, the third event carrying data calls Earn, and each later event
            // with data also passes this check.
            if (counter >= objective)
            {
                Earn();
            }
        }
    }
}
