/*
 * Checks that the Save button's data is loaded at the next start, that the save file is stored
 * encoded under a versioned name and is read only under that name, and that a login day counts
 * once and only when later than the stored one. Each test runs on its own new save folder.
 */
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : Play
{
    static string SaveFile(string name) => Path.Combine(Application.persistentDataPath, name);

    [Fact]
    public void SaveButtonKeepsTheGameForTheNextStart()
    {
        NewGame();
        Player.playerItem.AddItem(Assets.key, 2);
        Player.playerMoney.Value = 77;
        Run("click Pause", "click Save");
        Start();
        var d = DataStore.Instance;
        Assert.Equal((77, 0, 0), (d.money, d.chapterNum, d.level));
        Assert.Contains(d.itemIdNumArray, i => i.id == Assets.key.id && i.num == 2);
        Assert.Contains(d.itemIdNumArray, i => i.id == Assets.gun.id && i.num == 1);
        Assert.Equal(100, DataStoreLogin.Instance.initGold);
    }

    [Fact]
    public void SaveIsEncodedJsonUnderItsVersion()
    {
        Start();
        DataStore.Instance.money = 42;
        DataStore.Instance.SaveToJSON();
        // The file is read as DataStore_3, and its raw text must not show the field name.
        var text = File.ReadAllText(SaveFile("DataStore_3"));
        Assert.DoesNotContain("money", text);
        Assert.Contains("\"money\":42", EncryptorDecryptor.EncryptDecrypt(text));
        // Under the name DataStore_2 the file is not read, so money falls back to 0. Once it is
        // moved back, 42 is read again.
        File.Move(SaveFile("DataStore_3"), SaveFile("DataStore_2"));
        DataStore.LoadFromJSONorDefault(Assets.dataStore);
        Assert.Equal(0, DataStore.Instance.money);
        File.Move(SaveFile("DataStore_2"), SaveFile("DataStore_3"));
        DataStore.LoadFromJSONorDefault(Assets.dataStore);
        Assert.Equal(42, DataStore.Instance.money);
        // The loaded instance is a separate object, not the asset itself.
        Assert.NotSame(Assets.dataStore, DataStore.Instance);
    }

    [Theory]
    [InlineData(-1, false)]
    [InlineData(0, false)]
    [InlineData(1, true)]
    public void LoginCountsALaterDayOnce(int days, bool counts)
    {
        Start();
        var login = DataStoreLogin.Instance;
        // Yesterday and today do not count and tomorrow does, once. The second call with the same
        // day always returns false, so the count ends at 2 or 1.
        var day = DateTime.Now.AddDays(days).ToString(CultureInfo.CurrentCulture);
        Assert.Equal(counts, login.CheckDayPass(day));
        Assert.False(login.CheckDayPass(day));
        Assert.Equal(counts ? 2 : 1, login.loginDayCount);
    }
}
