/*
 * Medal earned when, on some MOVE event, the map section at the player's cached grid row is at or
 * past a target difficulty level. The section is looked up from the player's z through the map
 * manager, and rows with no section are skipped.
 */
using UnityEngine;

public class M_ReachDifficultyX : Medal {
  private int levelToReach;

  public M_ReachDifficultyX(int levelToReach) : this("Moving Forward " + levelToReach, levelToReach) {
  }

  public M_ReachDifficultyX(string name, int levelToReach) : base(name) {
    this.Config(levelToReach);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.MOVE, OnEvent);
  }

  public void Config(int objective) {
    levelToReach = objective;
  }

  public override void Reset() {
  }

  // levelToReach counts the map's difficulties from 1 (EASY): 2 is MEDIUM, 3 HARD, 4 EXTREME
  public void OnEvent(TrackingEvent evt) {
    MapSection section = MapManager.Instance.GetMapSectionForZ((int)PlayerControl.CachedGridCase.z);
    // nbObtained stays 0 until Earn has run once, so each instance of this medal is earned at most
    // once, and Reset has nothing to clear.
    if (this.nbObtained == 0 && section != null && (int)section.m_SectionType + 1 >= levelToReach) {
      Earn();
    }
  }
}
