/*
 * Medal earned when the points from SCORE events within the last timeOffset seconds add up to
 * scoreToEarn. Each score is queued with its real-time stamp and added to a running sum, and
 * entries older than the window are dropped from the front before the sum is compared.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class M_ScoreXInLessThanYSeconds : Medal {
  int scoreToEarn;
  float timeOffset;

  int sum = 0;
  Queue<KeyValuePair<float, int>> scoresWindow;

  public M_ScoreXInLessThanYSeconds(int scoreToEarn, float timeOffset) : this("Speed Scorrer", scoreToEarn, timeOffset) {
  }

  public M_ScoreXInLessThanYSeconds(string name, int scoreToEarn, float timeOffset) : base(name) {
    this.Config(scoreToEarn, timeOffset);

    // Created after Medal's constructor has already run Init; that is fine because Init only
    // subscribes, and the queue is needed only when a score arrives.
    this.scoresWindow = new Queue<KeyValuePair<float, int>>();
  }

  public override void Init() {
    EventManager.Instance.Listen(EventType.SCORE, OnScore);
  }

  public void Config(int scoreToEarn, float timeOffset) {
    this.scoreToEarn = scoreToEarn;
    this.timeOffset = timeOffset;
  }

  public override void Reset() {
    this.scoresWindow.Clear();
    this.sum = 0;
  }

  public void AddScore(int score) {
    float currentTime = Time.realtimeSinceStartup;
    this.scoresWindow.Enqueue(new KeyValuePair<float, int>(currentTime, score));
    this.sum += score;

    this.CheckScore(currentTime);
  }


  public void CheckScore(float currentTime) {
    // A stamp exactly timeOffset old is kept because the test is strict. For example, with a 5 s
    // window, 20 points at 0 s, 3 s and 6 s leave a sum of 40 at 6 s, since the 0 s entry is
    // dropped.
    while (this.scoresWindow.Count > 0 && (currentTime - this.scoresWindow.Peek().Key) > this.timeOffset) {
      this.sum -= this.scoresWindow.Dequeue().Value;
    }
  }


  public void OnScore(TrackingEvent evt) {
    int pointScored = evt.GetData<int>("point_scored");

    this.AddScore(pointScored);

    if (this.sum >= this.scoreToEarn) {
      Earn();
    }
  }
}
