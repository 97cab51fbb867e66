/*
 * Keeps the running and obtained medal lists behind a singleton that is found in the scene or
 * created on first use. InitGameSessionMedals builds a fixed set of medals, and each one
 * subscribes itself to events as it is constructed. When a medal's condition is met, it calls
 * EarnMedal, which records the medal once and fires UNLOCK_MEDAL carrying its name.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class MedalsManager : MonoBehaviour {
  // CLASS
  private static MedalsManager _instance;
  public List<Medal> runningMedals;
  public List<Medal> obtainedMedals;
  private static object _lock = new object();
  // SINGLETON

  public static MedalsManager Instance {
    get {
      lock (_lock) {
        if (_instance == null) {
          _instance = (MedalsManager) FindObjectOfType(typeof(MedalsManager));

          int numberOfInstances = FindObjectsOfType(typeof(MedalsManager)).Length;
          // With more than one instance in the scene, the first one found is returned after the
          // error, and nothing is created.
          if (numberOfInstances > 1) {
            Debug.LogError("[Singleton] Something went really wrong " +
              " - there should never be more than 1 singleton!" +
              " Reopenning the scene might fix it.");
            return _instance;
          }

          // Create a new singleton instance
          if (_instance == null) {
            GameObject singleton = new GameObject();
            // AddComponent runs Awake at once on this active object, so a created instance already
            // has both lists when it is returned.
            _instance = singleton.AddComponent<MedalsManager>();
            singleton.name = "(singleton) " + typeof(MedalsManager);

            // Only a created instance is kept across scene loads by this call.
            DontDestroyOnLoad(singleton);

            Debug.Log("[Singleton] An instance of " + typeof(MedalsManager) +
              " is needed in the scene, so '" + singleton +
              "' was created with DontDestroyOnLoad.");
          }
        }

        return _instance;
      }
    }
  }

  void Awake() {
    this.runningMedals = new List<Medal>();
    this.obtainedMedals = new List<Medal>();
  }

  public void InitGameSessionMedals() {
    // Call once per session; each call appends new medal objects that all stay subscribed, and
    // nothing here removes earlier ones.
    AddMedal(new M_ScoreXWithoutKilling(50));
    AddMedal(new M_KillXEnemies(10));
    AddMedal(new M_StealXValuables(10));
    AddMedal(new M_ScoreXWithoutUnderwater(100));
    AddMedal(new M_ScoreXWithoutStealingAnyValuable(100));
    AddMedal(new M_ReachDifficultyX(2));
    AddMedal(new M_ReachDifficultyX(3));
    AddMedal(new M_ReachDifficultyX(4));
    AddMedal(new M_ReachDifficultyX(5));
    AddMedal(new M_ScoreXInLessThanYSeconds(50, 5f));
    AddMedal(new M_WalkXWithoutScoring(5));
    AddMedal(new M_WalkXSteps(100));
  }

  public void AddMedal(Medal medal) {
    runningMedals.Add(medal);
  }

  public void EarnMedal(Medal medal) {
    Debug.Log("Earn medal : " + medal.name);

    // Medal does not override equality, so this checks for the same object. A medal earned
    // repeatedly is listed once, and its nbObtained is still one short during this call because
    // Earn increments it afterwards.
    if (!obtainedMedals.Contains(medal)) {
      obtainedMedals.Add(medal);
    }
    EventManager.Instance.FireEvent(EventType.UNLOCK_MEDAL,
      new System.Collections.Hashtable() {
        {"medal_name", medal.name},
      }
    );
  }


  public void Ping() {
    Debug.Log("Hello from Medals Manager");
  }
}
