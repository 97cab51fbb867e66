/*
 * Medal earned when the number of KILL_ENEMY events within the last timeOffset seconds reaches
 * nbEnemiesToKillToEarn. Each kill queues its real-time stamp; sum tracks the queue length, rising
 * by one per kill and falling by one per stamp dropped from the front.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_SpeedKiller : Medal {
  int nbEnemiesToKillToEarn;
  float timeOffset;

  int sum = 0;
  Queue<float> killingWindow;

  public M_SpeedKiller(int nbEnemiesToKillToEarn, float timeOffset) : this("Speed Killer", nbEnemiesToKillToEarn, timeOffset) {
  }

  public M_SpeedKiller(string name, int nbEnemiesToKillToEarn, float timeOffset) : base(name) {
    this.Config(nbEnemiesToKillToEarn, timeOffset);

    this.killingWindow = new Queue<float>();
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.KILL_ENEMY, OnKill);
  }

  public void Config(int nbEnemiesToKillToEarn, float timeOffset) {
    this.nbEnemiesToKillToEarn = nbEnemiesToKillToEarn;
    this.timeOffset = timeOffset;
  }

  public override void Reset() {
    this.killingWindow.Clear();
    this.sum = 0;
  }

  public void AddKill() {
    float currentTime = Time.realtimeSinceStartup;
    this.killingWindow.Enqueue(currentTime);
    this.sum += 1;

    this.CheckScore(currentTime);
  }

  public void CheckScore(float currentTime) {
    // For example, with 3 kills needed in 2 s, kills at 0, 1.5 and 2.5 s give a sum of 2 at the
    // last one, because the 0 s stamp is 2.5 s old and dropped.
    while (this.killingWindow.Count > 0 && (currentTime - this.killingWindow.Peek()) > this.timeOffset) {
      this.sum -= 1;
      this.killingWindow.Dequeue();
    }
  }


  public void OnKill(TrackingEvent evt) {
    this.AddKill();

    if (this.sum >= this.nbEnemiesToKillToEarn) {
      Earn();
    }
  }
}
