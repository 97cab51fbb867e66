using UnityEngine;
using UnityEngine.SceneManagement;

// Drives the game as play/ does: boots the project's start once, loads a scene, types commands.
static class Game
{
    static bool s_Booted;

    public static void Load(string scene)
    {
        // The static world outlives each test, so the project's start runs only on the first Load.
        if (!s_Booted)
        {
            GameStart.Boot();
            EngineLoop.Run(1f);
            s_Booted = true;
        }
        SceneManager.LoadScene(scene);
        EngineLoop.Run(1f);
    }

    // the endless scene after the tutorial, with a fresh collection holding the given orbs
    public static void Endless(int money = 0)
    {
        PlayerPrefs.SetInt("TutoDone", 1);
        GameConstants.InTutorial = false;
        Load("Gameplay_Seamless");
        // Reset follows the load, so each test begins with an empty collection plus the given
        // money.
        UserCollection.Instance.Reset();
        UserCollection.Instance.AddMoney(money);
    }

    public static void Do(params string[] command) { Program.Do(command); }
}
