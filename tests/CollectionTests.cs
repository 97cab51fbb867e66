using Xunit;

// Issue 4: UserCollection and LanguageManager.
// Both keep static state (UserCollection.Instance, the language in PlayerPrefs): keep these tests out of parallel runs
// with other tests that touch them (same [Collection] or parallelization off).
public class CollectionTests
{
    // A new run of the program: forget the loaded collection, Init reads the save file again
    static UserCollection FreshLoad()
    {
        UserCollection.Instance = null;
        UserCollection.Init();
        return UserCollection.Instance;
    }

    [Fact]
    public void SavedCollectionIsReadBackAfterANewInit()
    {
        UserCollection c = FreshLoad();
        c.Reset();
        c.AddMoney(250);
        c.AddItemToCollection("ninja_red");
        MissionResult mr = new MissionResult("pack_a_mission_0");
        mr.CompletionTime = 42.5f;
        mr.Completed = true;
        c.UpdateMissionResult("pack_a_mission_0", mr);
        c.CodeHasBeenUsed("PROMO1");
        c.Save();

        UserCollection r = FreshLoad();
        Assert.NotSame(c, r);
        Assert.Equal(250, r.CurrentMoney);
        Assert.True(r.IsItemUnlocked("ninja_red"));
        Assert.False(r.IsItemUnlocked("ninja_blue"));
        MissionResult back = r.GetMissionResult("pack_a_mission_0");
        Assert.Equal(42.5f, back.CompletionTime);
        Assert.True(back.Completed);
        Assert.False(back.CompletedNoKill);
        Assert.Equal(-1f, r.GetMissionResult("pack_a_mission_1").CompletionTime);
        Assert.True(r.HasCodeBeenUsed("PROMO1"));
        Assert.False(r.HasCodeBeenUsed("PROMO2"));
    }

    [Fact]
    public void RemoveMoneyRefusesAShortWallet()
    {
        UserCollection c = FreshLoad();
        c.Reset();
        c.AddMoney(100);

        Assert.False(c.RemoveMoney(150, "test"));
        Assert.False(c.RemoveMoney(101, "test", true));
        Assert.Equal(100, c.CurrentMoney);

        Assert.True(c.RemoveMoney(60, "test"));
        Assert.Equal(40, c.CurrentMoney);
    }

    [Fact]
    public void SwitchLanguageChangesTheTextsAndCyclesBackAfterFive()
    {
        int start = LanguageManager.CurrentLanguage;
        string buy = LanguageManager.LocalizedText_Buy;

        LanguageManager.Instance.SwitchLanguage();
        Assert.Equal((start + 1) % 5, LanguageManager.CurrentLanguage);
        Assert.NotEqual(buy, LanguageManager.LocalizedText_Buy);

        for (int i = 0; i < 4; i++)
            LanguageManager.Instance.SwitchLanguage();
        Assert.Equal(start, LanguageManager.CurrentLanguage);
        Assert.Equal(buy, LanguageManager.LocalizedText_Buy);
    }
}
