using System;

// What a challenge, a parchment or a code gives: orbs, or an unlockable
[Serializable]
public class Reward
{
    public int money;
    public UnlockableInCollection unlockable;

    public Reward(int money)
    {
        this.money = money;
    }

    public Reward(float money) : this((int)money)
    {
    }

    public Reward(UnlockableInCollection unlockable)
    {
        this.unlockable = unlockable;
    }
}
