/*
 * Debug harness that maps keyboard keys to calls on the CharacterScoreManager and ConfigManager
 * singletons and logs the asynchronous results. Update polls for key presses every frame, and each
 * of A, Z, E, R, P, S and D triggers one request. The static callback delegates receive the result
 * object and print either its error message or its fields. The S, D and R variants pass null
 * callbacks, so nothing in this class logs their outcome.
 */
using UnityEngine;
using System;

public class AWSTESTER : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        // Each key is checked independently, so several requests can fire in the same frame if
        // several keys go down together.
        if (Input.GetKeyDown(KeyCode.A))
        {
            TestGetScores();
        }
        if (Input.GetKeyDown(KeyCode.Z))
        {
            TestGetScoresCharacter();
        }
        if (Input.GetKeyDown(KeyCode.E))
        {
            TestScoreUpdate();
        }
        if (Input.GetKeyDown(KeyCode.R))
        {
            TestValidateToken();
        }
        if (Input.GetKeyDown(KeyCode.P))
        {
            TestConfig();
        }

        if (Input.GetKeyDown(KeyCode.S))
        {
            TestGetScoresCharacterFail();
        }
        if (Input.GetKeyDown(KeyCode.D))
        {
            TestScoreUpdateFail();
        }
    }

    /// <summary>
    /// Static field initialised once per class and shared by every TestGetScores call. On error
    /// only errorMessage is read; otherwise each entry of scoresCharacters is logged.
    /// </summary>
    static Action<CharacterScoreManager.GetScoresResult> _getScoresCallback = delegate (CharacterScoreManager.GetScoresResult result)
    {
        if (result.IsError())
        {
            Debug.Log("Error: " + result.errorMessage);
        }
        else
        {
            foreach (CharacterScoreManager.GetScoresCharacterResult scoreCharacterResult in result.scoresCharacters)
            {
                Debug.Log("Results for " + scoreCharacterResult.character + ", score: " + scoreCharacterResult.score + ", week: " + scoreCharacterResult.week);
            }
        }
    };
    public void TestGetScores()
    {
        CharacterScoreManager.Instance.GetScores(_getScoresCallback);
    }

    static Action<CharacterScoreManager.GetScoresCharacterResult> _getScoresCharacterCallback = delegate (CharacterScoreManager.GetScoresCharacterResult result)
    {
        if (result.IsError())
        {
            Debug.Log("Error: " + result.errorMessage);
        }
        else
        {
            Debug.Log("Results:\ncharacter: " + result.character + ", score: " + result.score + ", week: " + result.week);
        }
    };
    public void TestGetScoresCharacter()
    {
        CharacterScoreManager.Instance.GetScoresCharacter("Ninja", _getScoresCharacterCallback);
    }
    public void TestGetScoresCharacterFail()
    {
        // Sends a different character name from TestGetScoresCharacter and passes no callback, so
        // any result goes nowhere in this class.
        CharacterScoreManager.Instance.GetScoresCharacter("Ninjaa", null);
    }
    static Action<CharacterScoreManager.ScoreUpdateResult> getScoreUpdateCallback = delegate (CharacterScoreManager.ScoreUpdateResult result)
    {
        if (result.IsError())
        {
            Debug.Log("Error: " + result.errorMessage);
        }
        else
        {
            Debug.Log("Results: character: " + result.score);
        }
    };
    public void TestScoreUpdate()
    {
        CharacterScoreManager.Instance.ScoreUpdate("Ninja", 250, getScoreUpdateCallback);
    }
    public void TestScoreUpdateFail()
    {
        // Same as TestScoreUpdate but with a different character name and no callback.
        CharacterScoreManager.Instance.ScoreUpdate("Ninjaa", 250, null);
    }
    public void TestValidateToken()
    {
        // Sends a fixed token with no callback.
        CharacterScoreManager.Instance.ValidateToken("hello", null);
    }

    /// <summary>
    /// Logs only the version of a non-null config; a null config is ignored silently.
    /// </summary>
    static Action<Config> getConfigCallback = delegate (Config config)
    {
        if (config != null)
        {
            Debug.Log(config.version);
        }
    };
    public void TestConfig()
    {
        ConfigManager.Instance.FetchConfigFile(getConfigCallback);
    }
}
