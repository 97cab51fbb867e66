/*
 * Medal earned after a set number of BREAK events. Each event adds one to the counter, and Earn
 * calls Reset, which sets it back to 0, so another full count earns the medal again.
 */
using UnityEngine;

public class M_Breakout : Medal {
  public int nbBreakToWin;
  public int nbBrekedBreakable;

  public M_Breakout(int nbBreakToWin) : this("Breakout", nbBreakToWin) {
  }

  public M_Breakout(string name, int nbBreakToWin) : base(name) {
    this.Config(nbBreakToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.BREAK, OnBreak);
  }

  public void Config(int nbBreakToWin) {
    this.nbBreakToWin = nbBreakToWin;
  }

  public override void Reset() {
    this.nbBrekedBreakable = 0;
  }

  public void OnBreak(TrackingEvent evt) {
    this.nbBrekedBreakable++;
    if (this.nbBrekedBreakable >= this.nbBreakToWin) {
      Earn();
    }
  }

}
