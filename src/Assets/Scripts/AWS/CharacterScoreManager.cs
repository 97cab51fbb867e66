/*
 * Client wrapper for remote functions called through AWSManager.Instance.Invoke: fetch all scores,
 * fetch one character's score, submit a score and validate a token. Each action serializes a small
 * parameter class to JSON with JsonUtility, or sends "{}" when there is no parameter, and passes a
 * function name. The callback parses the raw response into a typed AWSManager.AWSResult subclass
 * and hands it to the caller. The Instance property finds the component in the scene, or creates a
 * persistent one on first access.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CharacterScoreManager : MonoBehaviour
{
    private static object _lock = new object();

    private static CharacterScoreManager _instance;
    /// <summary>
    /// Lazy singleton: under a lock it looks up a scene instance and logs an error if more than one
    /// exists. If none exists, it creates a new GameObject kept across scene loads. Once a
    /// reference is cached, later calls return it directly.
    /// </summary>
    public static CharacterScoreManager Instance
    {
        get
        {
            lock (_lock)
            {
                if (_instance == null)
                {
                    _instance = (CharacterScoreManager)FindObjectOfType(typeof(CharacterScoreManager));

                    if (FindObjectsOfType(typeof(CharacterScoreManager)).Length > 1)
                    {
                        Debug.LogError("[Singleton] Something went really wrong  " +
                          " - there should never be more than 1 singleton!" +
                          " Reopenning the scene might fix it.");
                        // With duplicates present, the first instance found is still cached and
                        // returned.
                        return _instance;
                    }

                    if (_instance == null)
                    {
                        GameObject singleton = new GameObject();
                        _instance = singleton.AddComponent<CharacterScoreManager>();
                        singleton.name = "(singleton) " + typeof(CharacterScoreManager).ToString();

                        DontDestroyOnLoad(singleton);

                        Debug.Log("[Singleton] An instance of " + typeof(CharacterScoreManager) +
                          " is needed in the scene, so '" + singleton +
                          "' was created with DontDestroyOnLoad.");
                    }
                }
                return _instance;
            }
        }
    }

    [Serializable]
    public class GetScoresResult : AWSManager.AWSResult
    {
        public List<GetScoresCharacterResult> scoresCharacters;

        /// <summary>
        /// JsonHelper.WrapArrayFromJson turns the raw response into per-character entries, which
        /// are copied into a new list. No base AWSResult fields are read from the JSON here, so
        /// they keep their defaults.
        /// </summary>
        public static GetScoresResult CreateFromJSON(string jsonString)
        {
            GetScoresResult result = new GetScoresResult();
            result.scoresCharacters = new List<GetScoresCharacterResult>();
            result.scoresCharacters.AddRange(JsonHelper.WrapArrayFromJson<GetScoresCharacterResult>(jsonString));
            return result;
        }
    }

    [Serializable]
    public class GetScoresCharacterParam
    {
        public string character;
        
        public GetScoresCharacterParam(string characterId)
        {
            this.character = characterId;
        }

        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [Serializable]
    public class GetScoresCharacterResult : AWSManager.AWSResult
    {
        public string character;
        public int score;
        public string week;

        /// <summary>
        /// JsonUtility fills only fields whose names match JSON keys; a missing key leaves its
        /// field at its default (0 or null).
        /// </summary>
        public static GetScoresCharacterResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<GetScoresCharacterResult>(jsonString);
        }
    }

    [Serializable]
    public class ScoreUpdateParam
    {
        public string character;
        public int score;

        public ScoreUpdateParam(string characterId, int score)
        {
            this.character = characterId;
            this.score = score;
        }

        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [Serializable]
    public class ScoreUpdateResult : AWSManager.AWSResult
    {
        public int score;

        public static ScoreUpdateResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<ScoreUpdateResult>(jsonString);
        }
    }

    [Serializable]
    public class ValidateTokenParam
    {
        public string token;

        public ValidateTokenParam(string token)
        {
            this.token = token;
        }

        public string SaveToJsonString()
        {
            return JsonUtility.ToJson(this);
        }
    }

    [Serializable]
    public class ValidateTokenResult : AWSManager.AWSResult
    {
        public string reward;
        public int uses;
        public int token;

        public static ValidateTokenResult CreateFromJSON(string jsonString)
        {
            return JsonUtility.FromJson<ValidateTokenResult>(jsonString);
        }
    }

    //ACTIONS-----------------------------------------------
    private const string JSONNULL = "{}";

    public void GetScores(Action<GetScoresResult> Callback)
    {
        Debug.Log("Invoke GetScore ...");

        // getScores takes no arguments, so an empty JSON object is sent.
        AWSManager.Instance.Invoke("getScores", JSONNULL, (resultsRaw =>
        {
            GetScoresResult r = GetScoresResult.CreateFromJSON(resultsRaw);
            ReturnResult(r, Callback);
        }));
    }

    public void GetScoresCharacter(string characterId, Action<GetScoresCharacterResult> Callback)
    {
        GetScoresCharacterParam param = new GetScoresCharacterParam(characterId);
        // Example: characterId "abc" sends {"character":"abc"} to "getScoresCharacter".
        AWSManager.Instance.Invoke("getScoresCharacter", param.SaveToJsonString(), (resultsRaw =>
        {
            GetScoresCharacterResult r = GetScoresCharacterResult.CreateFromJSON(resultsRaw);
            ReturnResult(r, Callback);
        }));
    }


    public void ScoreUpdate(string characterId, int score, Action<ScoreUpdateResult> Callback)
    {
        Debug.Log("Invoke ScoreUpdate for " + characterId + ", score " + score + " ...");

        ScoreUpdateParam param = new ScoreUpdateParam(characterId, score);
        // Example: ScoreUpdate("c1", 120, cb) sends {"character":"c1","score":120} to
        // "scoreUpdate"; the result's score field holds whatever the remote function returns.
        AWSManager.Instance.Invoke("scoreUpdate", param.SaveToJsonString(), (resultsRaw =>
        {
            ScoreUpdateResult r = ScoreUpdateResult.CreateFromJSON(resultsRaw);
            ReturnResult(r, Callback);
        }));
    }

    public void ValidateToken(string token, Action<ValidateTokenResult> Callback)
    {
        Debug.Log("Invoke ValidateToken ...");

        ValidateTokenParam param = new ValidateTokenParam(token);
        AWSManager.Instance.Invoke("validateToken", param.SaveToJsonString(), (resultsRaw =>
        {
            ValidateTokenResult r = ValidateTokenResult.CreateFromJSON(resultsRaw);
            ReturnResult(r, Callback);
        }));
    }

    /// <summary>
    /// A null callback is accepted, and the parsed result is then dropped.
    /// </summary>
    private void ReturnResult<T>(T result, Action<T> Callback) where T : AWSManager.AWSResult
    {
        if (Callback != null)
        {
            Callback(result);
        }
    }
}
