/*
 * Boot hands SceneManager one builder delegate for each scene name before doing anything else.
 * BuildLoader makes two root objects. SERVICES carries a DontDestroyOnLoad component and has the
 * shared managers as its children. LOADER carries the BackgroundSceneLoader canvas and its loading
 * label. Both roots go to Kit.FillAll only after every component under them has been attached.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

// The project's start: registers the scenes and the Resources content with the engine, then loads the loader scene.
public static class GameStart
{
    public const string LoaderScene = "BackgroundSceneLoader";

    public static void Boot()
    {
        SceneManager.RegisterScene(LoaderScene, BuildLoader);
        // Both gameplay names build the same scene and differ only in the flag given to
        // GameplayScene.Build: false for Gameplay_Seamless, true for Gameplay_Mission.
        SceneManager.RegisterScene("Gameplay_Seamless", () => GameplayScene.Build(false));
        SceneManager.RegisterScene("Gameplay_Mission", () => GameplayScene.Build(true));
        Content.Register();
        SceneManager.LoadScene(LoaderScene);
    }

    // the loader scene: BackgroundSceneLoader and the services that live across scenes
    static void BuildLoader()
    {
        GameObject services = new GameObject("SERVICES");
        services.AddComponent<DontDestroyOnLoad>();
        Kit.Make<DataManager>("DataManager", services.transform);
        CollectionLoader loader = Kit.Make<CollectionLoader>("CollectionLoader", services.transform);
        loader.addToUnlockedByName = new List<string> { "shino" };
        Kit.Make<UserIntel>("UserIntel", services.transform);
        Kit.Make<SocialManager>("SocialManager", services.transform);
        Kit.Make<SEC_AdManager>("SEC_AdManager", services.transform);
        Kit.Make<ShareImage>("ShareImage", services.transform);
        Kit.Make<NotificationManager>("NotificationManager", services.transform);
        Kit.Make<GoogleAnalyticsV3>("GoogleAnalyticsV3", services.transform);

        GameObject scene = new GameObject("LOADER");
        BackgroundSceneLoader bsl = Kit.Ui<BackgroundSceneLoader>("Canvas", scene.transform);
        bsl.LoadingText = Kit.Label("LoadingText", bsl.transform, "");
        Kit.FillAll(services);
        Kit.FillAll(scene);
    }
}
