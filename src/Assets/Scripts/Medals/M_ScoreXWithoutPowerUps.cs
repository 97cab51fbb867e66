/*
 * Medal earned when SCORE points, read from point_scored, add up to scoreToEarn with no
 * USE_POWER_UP event in between. The total starts at int's default of 0; a power-up use resets it,
 * and so does earning.
 */
using UnityEngine;

public class M_ScoreXWithoutPowerUps : Medal {
  int scoreToEarn;
  int scoreTillLastPowerUpUse;

  public M_ScoreXWithoutPowerUps(int scoreToEarn) : this("Score " + scoreToEarn + " without power ups", scoreToEarn) {
  }

  public M_ScoreXWithoutPowerUps(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
    EventManager.Instance.Listen(EventType.USE_POWER_UP, OnPowerUpUse);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastPowerUpUse = 0;
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastPowerUpUse += pointScored;

    if (this.scoreTillLastPowerUpUse >= this.scoreToEarn) {
      Earn();
    }
  }

  public void OnPowerUpUse(TrackingEvent evt) {
    this.Reset();
  }

}
