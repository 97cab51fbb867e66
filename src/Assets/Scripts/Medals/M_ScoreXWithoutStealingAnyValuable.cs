/*
 * Medal earned when SCORE points, read from point_scored, add up to scoreToEarn without any
 * STEAL_VALUABLE event in between. Each steal zeroes the running total through Reset, and earning
 * zeroes it too, so every win needs a new steal-free run.
 */
using UnityEngine;

public class M_ScoreXWithoutStealingAnyValuable : Medal {
  int scoreToEarn;
  int scoreTillLastValuable = 0;

  public M_ScoreXWithoutStealingAnyValuable(int scoreToEarn) : this("Where is The Loot ?", scoreToEarn) {
  }

  public M_ScoreXWithoutStealingAnyValuable(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
    EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnStealValuable);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastValuable = 0;
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastValuable += pointScored;

    if (this.scoreTillLastValuable >= this.scoreToEarn) {
      Earn();
    }
  }

  public void OnStealValuable(TrackingEvent evt) {
    this.Reset();
  }
}
