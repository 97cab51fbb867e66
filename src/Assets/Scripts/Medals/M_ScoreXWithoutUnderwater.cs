/*
 * Medal earned when SCORE points, read from point_scored, add up to scoreToEarn with no UNDERWATER
 * event in between. An UNDERWATER event zeroes the running total through Reset, as does earning,
 * so the count always restarts from 0.
 */
using UnityEngine;

public class M_ScoreXWithoutUnderwater : Medal {
  int scoreToEarn;
  int scoreTillLastUnderwater;

  public M_ScoreXWithoutUnderwater(int scoreToEarn) : this("Wild Cat", scoreToEarn) {
  }

  public M_ScoreXWithoutUnderwater(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
    EventManager.Instance.Listen(EventType.UNDERWATER, OnUnderWater);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastUnderwater = 0;
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastUnderwater += pointScored;

    if (this.scoreTillLastUnderwater >= this.scoreToEarn) {
      Earn();
    }
  }

  public void OnUnderWater(TrackingEvent evt) {
    this.Reset();
  }
}
