/*
 * Medal earned after a set number of WATERFALL_WALK events. The counter starts at 0, rises by one
 * per event and is zeroed by Reset once Earn runs, so each further win needs the full count again.
 */
using UnityEngine;

public class M_GoldenShower : Medal {
  public int nbWaterfallToWin;
  public int nbWalkedWaterfall;

  public M_GoldenShower(int nbWaterfallToWin) : this("Golden Shower", nbWaterfallToWin) {
  }

  public M_GoldenShower(string name, int nbWaterfallToWin) : base(name) {
    this.Config(nbWaterfallToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.WATERFALL_WALK, OnWaterfallWalked);
  }

  public void Config(int nbWaterfallToWin) {
    this.nbWaterfallToWin = nbWaterfallToWin;
  }

  public override void Reset() {
    this.nbWalkedWaterfall = 0;
  }

  public void OnWaterfallWalked(TrackingEvent evt) {
    this.nbWalkedWaterfall++;
    if (this.nbWalkedWaterfall >= this.nbWaterfallToWin) {
      Earn();
    }
  }

}
