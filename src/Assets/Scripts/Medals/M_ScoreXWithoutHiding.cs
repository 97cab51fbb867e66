/*
 * Medal earned when SCORE points, read from the event's point_scored entry, add up to scoreToEarn
 * with no HIDE event in between. A HIDE zeroes the running total, and so does earning, so the
 * count restarts either way.
 */
using UnityEngine;

public class M_ScoreXWithoutHiding : Medal {
  int scoreToEarn;
  int scoreTillLastHiding = 0;

  public M_ScoreXWithoutHiding(int scoreToEarn) : this("Score " + scoreToEarn + " without hiding" , scoreToEarn) {
  }

  public M_ScoreXWithoutHiding(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
    EventManager.Instance.Listen(EventType.HIDE, OnHide);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastHiding = 0;
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastHiding += pointScored;

    if (this.scoreTillLastHiding >= this.scoreToEarn) {
      Earn();
    }
  }

  public void OnHide(TrackingEvent evt) {
    this.Reset();
  }
}
