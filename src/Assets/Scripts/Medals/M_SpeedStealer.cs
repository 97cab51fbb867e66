/*
 * Medal earned when the number of STEAL_VALUABLE events within the last timeOffset seconds reaches
 * nbValuableToStealToEarn. Each steal queues its real-time stamp; sum rises by one per steal and
 * falls by one per expired stamp, so it always equals the queue length.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_SpeadStealer : Medal {
  int nbValuableToStealToEarn;
  float timeOffset;

  int sum = 0;
  Queue<float> stealingWindow;

  public M_SpeadStealer(int nbValuableToStealToEarn, float timeOffset) : this("Speed Stealer", nbValuableToStealToEarn, timeOffset) {
  }

  public M_SpeadStealer(string name, int nbValuableToStealToEarn, float timeOffset) : base(name) {
    this.Config(nbValuableToStealToEarn, timeOffset);

    this.stealingWindow = new Queue<float>();
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.STEAL_VALUABLE, OnSteal);
  }

  public void Config(int nbValuableToStealToEarn, float timeOffset) {
    this.nbValuableToStealToEarn = nbValuableToStealToEarn;
    this.timeOffset = timeOffset;
  }

  public override void Reset() {
    this.stealingWindow.Clear();
    this.sum = 0;
  }

  public void AddSteal() {
    float currentTime = Time.realtimeSinceStartup;
    this.stealingWindow.Enqueue(currentTime);
    this.sum += 1;

    this.CheckScore(currentTime);
  }


  public void CheckScore(float currentTime) {
    // The test is strict, so a stamp exactly timeOffset old stays. For example, with 2 steals
    // needed in 3 s, steals at 0 and 3 s both count and the medal is earned.
    while (this.stealingWindow.Count > 0 && (currentTime - this.stealingWindow.Peek()) > this.timeOffset) {
      this.sum -= 1;
      this.stealingWindow.Dequeue();
    }
  }


  public void OnSteal(TrackingEvent evt) {
    this.AddSteal();

    if (this.sum >= this.nbValuableToStealToEarn) {
      Earn();
    }
  }
}
