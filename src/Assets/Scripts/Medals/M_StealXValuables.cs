/*
 * Medal earned after a set number of STEAL_VALUABLE events and named from that number, so 10 gives
 * "master Thief 10". Each steal adds one; reaching the target calls Earn, whose Reset zeroes the
 * count for the next win.
 */
using UnityEngine;

public class M_StealXValuables : Medal {
  public int nbValuablesToStealToWin;
  public int nbStolenValuables;

  public M_StealXValuables(int nbValuablesToStealToWin) : this("master Thief " + nbValuablesToStealToWin, nbValuablesToStealToWin) {
  }

  public M_StealXValuables(string name, int nbValuablesToStealToWin) : base(name) {
    this.Config(nbValuablesToStealToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnStealValuable);
  }

  public void Config(int nbValuablesToStealToWin) {
    this.nbValuablesToStealToWin = nbValuablesToStealToWin;
  }

  public override void Reset() {
    this.nbStolenValuables = 0;
  }

  public void OnStealValuable(TrackingEvent evt) {
    this.nbStolenValuables++;
    if (this.nbStolenValuables >= this.nbValuablesToStealToWin) {
      Earn();
    }
  }
}
