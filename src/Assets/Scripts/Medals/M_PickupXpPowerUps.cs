/*
 * Medal earned after a set number of PICKUP_ITEM events, named from that number, so 5 gives
 * "Pickup 5 power ups". Every pickup event counts, whatever the item; when the target is reached,
 * Earn fires and its Reset zeroes the count.
 */
using UnityEngine;

public class M_PickupXpPowerUps : Medal {
  public int nbPowerUpsPickedUpToWin;
  public int nbPowerUpsPickedUp;

  public M_PickupXpPowerUps(int nbPowerUpsPickedUpToWin) : this("Pickup " + nbPowerUpsPickedUpToWin + " power ups", nbPowerUpsPickedUpToWin) {
  }

  public M_PickupXpPowerUps(string name, int nbPowerUpsPickedUpToWin) : base(name) {
    this.Config(nbPowerUpsPickedUpToWin);
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.PICKUP_ITEM, OnPickupItem);
  }

  public void Config(int nbPowerUpsPickedUpToWin) {
    this.nbPowerUpsPickedUpToWin = nbPowerUpsPickedUpToWin;
  }

  public override void Reset() {
    this.nbPowerUpsPickedUp = 0;
  }

  public void OnPickupItem(TrackingEvent evt) {
    this.nbPowerUpsPickedUp++;
    if (this.nbPowerUpsPickedUp >= this.nbPowerUpsPickedUpToWin) {
      Earn();
    }
  }
}
