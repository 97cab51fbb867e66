/*
 * Base for medals: construction names the medal and subscribes it to events through Init, and Earn
 * reports the win, counts it, then calls Reset.
 */
using UnityEngine;

public class Medal {
	public string name = "unnamed medal";
  public string description = "?";
  public int nbObtained = 0;

  public Medal(string name) {
    this.name = name;
    this.nbObtained = 0;

    // This runs before the subclass constructor body, so an Init override must not rely on fields
    // that Config sets.
    this.Init();
  }

  // Virtual Init function
	public virtual void Init() {
  }

  // Virtual Reset function
  public virtual void Reset() {
  }

  // Parent Earn function
  public virtual void Earn() {
    MedalsManager.Instance.EarnMedal(this);
    this.nbObtained++;
    this.Reset();
  }
}
