/*
 * Wins when enough enemy kills fall inside a sliding time window. Each kill's timestamp is queued
 * and sum is raised. CheckScore then drops timestamps older than timeOffset seconds, so sum
 * matches the kills still inside the window. GetProgression prunes first, so the ratio reflects
 * the current moment even between kills.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class C_KillXEnnemiesInLessThanTSeconds : Challenge
{
    private int nbEnemiesToKillToWin;
    private float timeOffset;
    private int sum;
    private Queue<float> killingWindow;
    
    public override void Init()
    {
        type = ChallengeType.KillXEnemiesInLessThanTseconds;
        ChallengesManager.Instance.Listen(this, EventType.KILL_ENEMY, OnKill);
    }

    public Challenge Config(int nbEnemiesToKillToWin, float timeOffset)
    {
        // The queue is created here, so Config has to run before Reset or any kill, both of which
        // use it.
        killingWindow = new Queue<float>();
        this.nbEnemiesToKillToWin = nbEnemiesToKillToWin;
        this.timeOffset = timeOffset;
        return this;
    }

    protected override void Reset()
    {
        killingWindow.Clear();
        sum = 0;
    }

    public void AddKill()
    {
        // realtimeSinceStartup measures wall-clock seconds, unaffected by Time.timeScale.
        float currentTime = Time.realtimeSinceStartup;
        killingWindow.Enqueue(currentTime);
        ++sum;
        CheckScore(currentTime);
    }

    public void CheckScore(float currentTime)
    {
        // Timestamps arrive in order, so pruning from the front stops at the first one still in
        // range; e.g. with timeOffset 5, kills at 0, 2 and 6 leave 2 and 6 queued and sum at 2. A
        // timestamp exactly timeOffset old is kept.
        while (killingWindow.Count > 0 && currentTime - killingWindow.Peek() > timeOffset)
        {
            --sum;
            killingWindow.Dequeue();
        }
    }

    public void OnKill(TrackingEvent evt)
    {
        AddKill();
        if (sum >= nbEnemiesToKillToWin)
            Win();
    }

    public override float GetProgression()
    {
        CheckScore(Time.realtimeSinceStartup);
        if (nbEnemiesToKillToWin == 0)
            return 1;
        
        return (float)sum / (float)nbEnemiesToKillToWin;
    }

    public override string Description
    {
        get
        {
            string s = MDescriptionLocalized.Descriptions[LanguageManager.CurrentLanguage];
            s = s.Replace("X", nbEnemiesToKillToWin.ToString());
            // Y takes the window length in seconds, after X has taken the kill target.
            s = s.Replace("Y", timeOffset.ToString());
            
            return s;
        }
    }
    
    static ChallengeLocalizedDescription m_DescriptionLocalized;
    private static ChallengeLocalizedDescription MDescriptionLocalized => m_DescriptionLocalized ?? (m_DescriptionLocalized = new ChallengeLocalizedDescription(
        "Attack X enemies in Y seconds", 
        "Attaque X ennemis en Y secondes",
        "atacar X enemigos en Y segundos", 
        "Attaccare X nemici in Y secondi", 
        "Angriff X feinde in Y sekunden"));
}
