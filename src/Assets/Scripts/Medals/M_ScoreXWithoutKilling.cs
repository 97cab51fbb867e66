/*
 * Medal earned when SCORE points, read from point_scored, add up to scoreToEarn with no KILL_ENEMY
 * event in between. Any kill zeroes the running total through Reset, as does earning the medal, so
 * each win needs a fresh kill-free stretch.
 */
using UnityEngine;

public class M_ScoreXWithoutKilling : Medal {
  int scoreToEarn;
  int scoreTillLastKill = 0;

  public M_ScoreXWithoutKilling(int scoreToEarn) : this("Ghost ninja", scoreToEarn) {
  }

  public M_ScoreXWithoutKilling(string name, int scoreToEarn) : base(name) {
    this.Config(scoreToEarn);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.KILL_ENEMY, OnEnemyKilled);
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
  }

  public void Config(int scoreToEarn) {
    this.scoreToEarn = scoreToEarn;
  }

  public override void Reset() {
    this.scoreTillLastKill = 0;
  }

  public void OnEnemyKilled(TrackingEvent evt) {
    this.Reset();
  }

  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");
    this.scoreTillLastKill += pointScored;

    if (this.scoreTillLastKill >= this.scoreToEarn) {
      Earn();
    }
  }
}
