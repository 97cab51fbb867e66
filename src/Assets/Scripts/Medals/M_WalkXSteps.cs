/*
 * Medal earned after a set number of forward steps. Only MOVE events whose direction has a
 * positive z count, so sideways or backward moves are ignored; earning resets the count through
 * Reset.
 */
using UnityEngine;

public class M_WalkXSteps : Medal {
  public int nbStepsToWin;
  public int nbStepsWalked;

  public M_WalkXSteps(int nbStepsToWin) : this("Walk " + nbStepsToWin + " Steps", nbStepsToWin) {
  }

  public M_WalkXSteps(string name, int nbStepsToWin) : base(name) {
    this.Config(nbStepsToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.MOVE, OnMove);
  }

  public void Config(int nbStepsToWin) {
    this.nbStepsToWin = nbStepsToWin;
  }

  public override void Reset() {
    this.nbStepsWalked = 0;
  }

  public void OnMove(TrackingEvent evt) {
    Vector3 direction = evt.GetData<Vector3>("direction");
    if (direction.z > 0) {
      this.nbStepsWalked++;

      if (this.nbStepsWalked >= this.nbStepsToWin) {
        Earn();
      }
    }
  }
}
