/*
 * Unity's JsonUtility only reads and writes objects, so arrays pass through a private Wrapper
 * whose Items field holds them.
 */
using System;
using UnityEngine;

public static class JsonHelper
{
    public static T[] ArrayFromJson<T>(string json)
    {
        Wrapper<T> wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper.Items;
    }

    public static string ToJson<T>(T[] array)
    {
        Wrapper<T> wrapper = new Wrapper<T>();
        wrapper.Items = array;
        return JsonUtility.ToJson(wrapper);
    }

    public static string Wrap(string json)
    {
        // Turns a bare array like [1,2] into {"Items":[1,2]}, matching Wrapper's field name.
        return "{\"Items\":" + json + "}";
    }

    public static T[] WrapArrayFromJson<T>(string json)
    {
        return ArrayFromJson<T>(Wrap(json));
    }

    [Serializable]
    private class Wrapper<T>
    {
        public T[] Items;
    }
}
