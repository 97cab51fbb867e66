/*
 * Event object holding a type and an optional Hashtable payload, which is created on the first
 * write or lookup. Subclasses wrap fixed key strings around SetData and GetData.
 */
using System.Collections;

public class TrackingEvent : ITrackingEvent
{
    public EventType type;
    public Hashtable payload;

    public TrackingEvent()
    {
        type = EventType.UNDEFINED;
        payload = null;
    }

    public TrackingEvent(EventType type)
    {
        this.type = type;
        payload = null;
    }

    public TrackingEvent(EventType type, Hashtable payload)
    {
        this.type = type;
        this.payload = payload;
    }

    /// <summary>
    /// Returns this for chaining, e.g. new TrackingEvent(t).SetData("a", 1).SetData("b", 2).
    /// </summary>
    public TrackingEvent SetData(string key, object value)
    {
        CheckPayload();
        payload[key] = value;
        return this;
    }

    void CheckPayload()
    {
        if (payload == null) { payload = new Hashtable(); }
    }

    /// <summary>
    /// Even a read allocates an empty payload when none exists.
    /// </summary>
    public bool ContainsData(string key)
    {
        CheckPayload();
        return payload.ContainsKey(key);
    }

    public object GetData(string key)
    {
        if (ContainsData(key))
        {
            return payload[key];
        }
        return null;
    }

    /// <summary>
    /// A type mismatch throws InvalidCastException, and a missing key unboxed to a value type
    /// throws NullReferenceException.
    /// </summary>
    public T GetData<T>(string key)
    {
        return (T)GetData(key);
    }
}
