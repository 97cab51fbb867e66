/*
 * Medal earned when SCORE points, read from point_scored, add up to scoreToEarn with no DASH event
 * in between. A dash calls Reset, zeroing the total, and earning zeroes it as well, so each win
 * needs a fresh dash-free stretch.
 */
using UnityEngine;

public class M_SlowAndSteady : Medal {
  int scoreToEarn;
  int scoreTillLastDash;

  public M_SlowAndSteady(int scoreToEarn) : this("Slow'n'Steady", scoreToEarn) {
  }

  public M_SlowAndSteady(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
    EventManager.Instance.Listen(EventType.DASH, OnDash);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastDash = 0;
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastDash += pointScored;

    if (this.scoreTillLastDash >= this.scoreToEarn) {
      Earn();
    }
  }

  public void OnDash(TrackingEvent evt) {
    this.Reset();
  }

}
