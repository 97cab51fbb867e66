using UnityEngine;

public class M_ReachDifficultyX : Medal {
  private int levelToReach;

  public M_ReachDifficultyX(int levelToReach) : this("Moving Forward " + levelToReach, levelToReach) {
  }

  public M_ReachDifficultyX(string name, int levelToReach) : base(name) {
    this.Config(levelToReach);
  }

  public override void Init() {
  }

  public void Config(int objective) {
    levelToReach = objective;
  }

  public override void Reset() {
  }

  public void OnEvent(TrackingEvent evt) {
  }
}
