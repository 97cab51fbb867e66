/*
 * Loads a remote JSON configuration and keeps it on a single scene-wide component. FetchConfigFile
 * asks AWSManager for "config.json", parses the text into a Config with JsonUtility, and stores it
 * only when the result reports no error. The callback then receives whatever config currently
 * holds. That can be an older value, or null if no fetch has succeeded yet. Callers reach the
 * component through Instance, which finds or creates it on first use.
 */
using UnityEngine;
using System;

#region Models
/// <summary>
/// JsonUtility maps these public fields by name, so renaming one changes the JSON keys that are
/// read and written.
/// </summary>
[Serializable]
public class Config : AWSManager.AWSResult
{
    public string version;
    public int param_int;
    public double param_float;

    public string SaveToJsonString()
    {
        return JsonUtility.ToJson(this);
    }

    public static Config CreateFromJSON(string jsonString)
    {
        return JsonUtility.FromJson<Config>(jsonString);
    }
}
#endregion

public class ConfigManager : MonoBehaviour{

    public Config config { get; private set; }
    private static ConfigManager _instance;


    private static object _lock = new object();

   
    public void FetchConfigFile(Action<Config> Callback)
    {
        // Parsing and storing happen inside the download callback, so config is updated only when
        // that callback runs.
        AWSManager.Instance.GetObjectFromS3("config.json", delegate (string configRaw) {

            Config c = Config.CreateFromJSON(configRaw);

            if (c.IsError())
            {
                Debug.LogError("Error while fetching config file: " + c.errorMessage);
            }
            else
            {
                config = c;
            }


            // The callback runs on both success and error, so a caller that needs fresh data must
            // check IsError itself or compare values.
            if (Callback != null)
            {
                Callback(config);
            }
        });

    }

    /// <summary>
    /// The lock covers the lookup and creation, so two threads entering at once cannot both create
    /// a component. If the scene already holds more than one ConfigManager, the first one found is
    /// returned and an error is logged. If none exists, a new persistent GameObject is created to
    /// host one.
    /// </summary>
    public static ConfigManager Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (ConfigManager)FindObjectOfType(typeof(ConfigManager));

                    if (FindObjectsOfType(typeof(ConfigManager)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong " +
                            " - there should never be more than 1 singleton!" +
                            " Reopenning the scene might fix it.");
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<ConfigManager>();
                        singleton.name = "(singleton) " + typeof(ConfigManager).ToString();

                        DontDestroyOnLoad(singleton);

                        Debug.Log("[Singleton] An instance of " + typeof(ConfigManager) +
                            " is needed in the scene, so '" + singleton +
                            "' was created with DontDestroyOnLoad.");
                    }
                }

                return _instance;
            }
        }
    }
}
