/*
 * Medal earned after a set number of MOVE events with no SCORE event in between. Every move counts
 * whatever its direction; any score, even 0 points, zeroes the count, as does earning.
 */
using UnityEngine;

public class M_WalkXWithoutScoring : Medal {
  public int nbStepsToWin;
  public int nbStepsWalked = 0;

  public M_WalkXWithoutScoring(int nbStepsToWin) : this("Forgot Something", nbStepsToWin) {
  }

  public M_WalkXWithoutScoring(string name, int nbStepsToWin) : base(name) {
    this.Config(nbStepsToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.MOVE, OnMove);
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
  }

  public void Config(int nbStepsToWin) {
    this.nbStepsToWin = nbStepsToWin;
  }

  public override void Reset() {
    this.nbStepsWalked = 0;
  }

  public void OnMove(TrackingEvent evt) {
   this.nbStepsWalked++;

    if (this.nbStepsWalked >= this.nbStepsToWin) {
      Earn();
    }
  }

  public void OnScore(TrackingEvent evt) {
    this.Reset();
  }
}
