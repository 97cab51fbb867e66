/*
 * Medal earned after a set number of KILL_ENEMY events and named after that number, so 10 gives
 * "Killing Machine 10". Each kill adds one; reaching the target calls Earn, whose Reset starts the
 * count again from zero.
 */
using UnityEngine;

public class M_KillXEnemies : Medal {
  public int nbKilledEnemiesToWin;
  public int nbKilledEnemies;

  public M_KillXEnemies(int nbKilledEnemiesToWin) : this("Killing Machine " + nbKilledEnemiesToWin, nbKilledEnemiesToWin) {
  }

  public M_KillXEnemies(string name, int nbKilledEnemiesToWin ) : base(name) {
    this.Config(nbKilledEnemiesToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.KILL_ENEMY, OnEnemyKilled);
  }

  public void Config(int nbKilledEnemiesToWin) {
    this.nbKilledEnemiesToWin = nbKilledEnemiesToWin;
  }

  public override void Reset() {
    this.nbKilledEnemies = 0;
  }

  public void OnEnemyKilled(TrackingEvent evt) {
    this.nbKilledEnemies++;
    if (this.nbKilledEnemies >= this.nbKilledEnemiesToWin) {
      Earn();
    }
  }
}
