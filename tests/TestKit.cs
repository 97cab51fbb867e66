using UnityEngine;
using UnityEngine.SceneManagement;

// Drives the game as play/ does: boots the project's start once, loads a scene, types commands.
static class Game
{
    static bool s_Booted;

    public static void Load(string scene)
    {
        if (!s_Booted)
        {
            GameStart.Boot();
            EngineLoop.Run(1f);
            s_Booted = true;
        }
        SceneManager.LoadScene(scene);
        EngineLoop.Run(1f);
    }

    public static void Do(params string[] command) { Program.Do(command); }
}
