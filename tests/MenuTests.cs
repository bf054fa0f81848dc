/*
 * Drives the main menu: StartMenu opens it after its first frame, and "frames N" lets the store's
 * answers arrive. Ownership of cars, levels and colours is kept in PlayerPrefs as strings of '1'
 * (open) and '0' (locked), 16, 5 and 12 characters long. The menu mirrors those strings by showing
 * a price label only on locked items, and AssertOpen checks that both views agree. OpenIAB.Grant
 * marks a product as paid, so buying or restoring it succeeds; without a grant a purchase fails
 * and changes nothing.
 */
using System.Linq;
using System.Text.RegularExpressions;
using OnePF;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : Play
{
    // Which of a row's prices are hidden (1, open) or shown (0, locked).
    static string Open(string row, int count) => string.Concat(Enumerable.Range(0, count).Select(i => Find<Text>(row + i).enabled ? '0' : '1'));

    /// <summary>
    /// Compares the three saved strings with the strings read back from the price labels, in the
    /// order cars, levels, colours.
    /// </summary>
    static void AssertOpen(string cars, string levels, string colors)
    {
        Assert.Equal(new[] { cars, levels, colors }, new[] { PlayerPrefs.GetString("OwnedCars"), PlayerPrefs.GetString("OpenedLevels"), PlayerPrefs.GetString("OpenedColors") });
        Assert.Equal(new[] { cars, levels, colors }, new[] { Open("CarPrice", 16), Open("LevelPrice", 5), Open("ColorPrice", 12) });
    }

    [Fact]
    public void FirstStartSignsInStartsBillingAndSavesTheDefaults()
    {
        StartMenu();
        // One frame lets sign-in and billing answer, which fills PriceOfAll and registers the
        // achievement list.
        Do("frames 1");
        Assert.True(Games.authenticated);
        Assert.Contains("YOUR_ACHIEVEMENT_ID", Games.achievements);
        Assert.Equal("$2.99", Text("PriceOfAll"));
        // By default only car 0, level 0 and colours 0 to 2 are open.
        AssertOpen("1000000000000000", "10000", "111000000000");
        Assert.Equal(0.9f, PlayerPrefs.GetFloat("Volume"));
        Assert.All(new[] { "Sound", "CameraLevel", "CameraView", "Shadows" }, key => Assert.Equal(1, PlayerPrefs.GetInt(key)));
        Assert.All(new[] { "CASH", "SelectedCar", "SelectedColor", "GameMode" }, key => Assert.True(PlayerPrefs.HasKey(key) && PlayerPrefs.GetInt(key) == 0));
        // On first start the cash label reads "0", with no "c" suffix, while the price labels use
        // the "N C" form.
        Assert.Equal(new[] { "0", "1000 C", "2000 C", "900 C" }, new[] { Text("Cash"), Text("CarPrice1"), Text("LevelPrice1"), Text("ColorPrice3") });
    }

    [Fact]
    public void RestartRestoresProgressAndSettingsAndPadsShortStrings()
    {
        PlayerPrefs.SetInt("CASH", 700);
        PlayerPrefs.SetInt("SelectedCar", 2);
        PlayerPrefs.SetInt("SelectedColor", 1);
        // Saved strings shorter than their row are padded with '0' on the right: "101" becomes the
        // 16-character "1010000000000000", and "11" becomes "11000".
        PlayerPrefs.SetString("OwnedCars", "101");
        PlayerPrefs.SetString("OpenedLevels", "11");
        PlayerPrefs.SetFloat("Volume", 0.5f);
        PlayerPrefs.SetInt("Sound", 0);
        PlayerPrefs.SetInt("Shadows", 3);
        PlayerPrefs.SetInt("CameraLevel", 2);
        PlayerPrefs.SetInt("CameraView", 0);
        StartMenu();
        Assert.Equal("700c", Text("Cash"));
        // SelectedCar 2 marks only the third car, so the marks read "001".
        Assert.Equal("001", string.Concat(new[] { "CarMark0", "CarMark1", "CarMark2" }.Select(m => Find<Image>(m).enabled ? '1' : '0')));
        Assert.True(Find<Image>("ColorMark1").enabled);
        Assert.Equal("1010000000000000", PlayerPrefs.GetString("OwnedCars"));
        Assert.Equal("101", Open("CarPrice", 3));
        Assert.Equal("11000", PlayerPrefs.GetString("OpenedLevels"));
        Assert.Equal("11000", Open("LevelPrice", 5));
        // Shadows 3 becomes quality level 3, Sound 0 mutes the AudioListener, and Volume 0.5 sets
        // only the Music source; each slider shows the value it was saved with.
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(0.5f, Find<AudioSource>("Music").volume);
        Assert.Equal(new[] { 3, 0.5f, 0, 2, 0 }, new[] { "GraphicsSlider", "ChangeVolume", "SoundSlider", "ChangeCamera", "ChangeView" }.Select(s => Find<Slider>(s).value));
    }

    [Theory]
    [InlineData("ALL", 3, "1111111111111111", "11111", "111111111111")]
    [InlineData("CARS", 1, "1111111111111111", "10000", "111000000000")]
    [InlineData("LEVELS", 1, "1000000000000000", "11111", "111000000000")]
    [InlineData("COLORS", 1, "1000000000000000", "10000", "111111111111")]
    public void RestartAppliesSavedUnlockFlags(string flag, int value, string cars, string levels, string colors)
    {
        PlayerPrefs.SetInt(flag, value);
        StartMenu();
        AssertOpen(cars, levels, colors);
    }

    [Fact]
    public void ShopShowsPricesAndGrantsOnlyPaidPurchases()
    {
        StartMenu();
        Do("frames 1");
        Assert.Equal(new[] { "$2.99", "$0.99", "$1.99", "$4.99" }, new[] { Text("PriceOfAll"), Text("PriceOfTiny"), Text("PriceOfMedium"), Text("PriceOfLarge") });
        // Option 2 is tyni_coins; without a grant the store reports "not paid" and cash stays at
        // 0.
        Do("BuyOption 2", "frames 2");
        Assert.Contains("tyni_coins failed: not paid", log.ToString());
        Assert.Equal(0, PlayerPrefs.GetInt("CASH"));
        OpenIAB.Grant("unlock_all");
        // Option 1 is unlock_all, which both opens every row and sets cash to 50000.
        Do("BuyOption 1", "frames 2");
        Assert.Equal("50000c", Text("Cash"));
        AssertOpen("1111111111111111", "11111", "111111111111");
        OpenIAB.Grant("large_coins");
        // Buying the granted large_coins twice raises cash from 50000 to 70000, 20000 in all.
        Do("BuyOption 4", "BuyOption 4", "frames 2");
        Assert.Equal(70000, PlayerPrefs.GetInt("CASH"));
    }

    [Fact]
    public void ShopRestoresPurchasesTheStoreHolds()
    {
        OpenIAB.Grant("unlock_all");
        OpenIAB.Grant("medium_coins");
        // Products the store already holds are restored at start-up: cash becomes 5000 and every
        // row opens. Starting the menu a second time restores them again but leaves cash at 5000,
        // so a restore does not add its coins twice.
        StartMenu();
        Do("frames 1");
        Assert.Equal("5000c", Text("Cash"));
        AssertOpen("1111111111111111", "11111", "111111111111");
        StartMenu();
        Do("frames 1");
        Assert.Equal("5000c", Text("Cash"));
    }

    [Fact]
    public void GarageSelectsOwnedCarsBuysAffordableOnesAndOpensTheShopForTheRest()
    {
        PlayerPrefs.SetInt("CASH", 2500);
        StartMenu();
        // With 2500 cash, car 1 costs 1000, shown as "1000", and DoThis confirms it: cash drops to
        // 1500, shown as "1500C". The car is then owned and selected.
        Do("SelectCar 1");
        Assert.True(Shown("SureCanvas"));
        Assert.Equal("1000", Text("SureText"));
        Do("DoThis");
        Assert.Equal("1500C", Text("Cash"));
        Assert.Equal(1500, PlayerPrefs.GetInt("CASH"));
        Assert.Equal("1100000000000000", PlayerPrefs.GetString("OwnedCars"));
        Assert.Equal(1, PlayerPrefs.GetInt("SelectedCar"));
        // An owned car is selected at once, with no confirmation, and the selection mark moves to
        // it.
        Do("SelectCar 0");
        Assert.Equal(0, PlayerPrefs.GetInt("SelectedCar"));
        Assert.True(Find<Image>("CarMark0").enabled && !Find<Image>("CarMark1").enabled);
        // A car that costs more than the remaining 1500 opens the shop instead and leaves cash
        // alone.
        Do("SelectCar 2");
        Assert.True(Shown("ShopCanvas") && !Shown("GarageCanvas"));
        Assert.Equal(1500, PlayerPrefs.GetInt("CASH"));
    }

    [Fact]
    public void ColoursFollowTheSamePattern()
    {
        PlayerPrefs.SetInt("CASH", 1000);
        StartMenu();
        // Colour 2 is open by default, so selecting it needs no confirmation.
        Do("SelectColor 2");
        Assert.Equal(2, PlayerPrefs.GetInt("SelectedColor"));
        Assert.False(Shown("SureCanvas"));
        // Colour 3 costs 900: 1000 - 900 = 100 cash left, and the fourth character of OpenedColors
        // turns to '1'.
        Do("SelectColor 3");
        Assert.Equal("900", Text("SureText"));
        Do("DoThis");
        Assert.Equal("100C", Text("Cash"));
        Assert.Equal("111100000000", PlayerPrefs.GetString("OpenedColors"));
        // With only 100 left, colour 4 sends the player to the shop.
        Do("SelectColor 4");
        Assert.True(Shown("ShopCanvas") && !Shown("ColorCanvas"));
    }

    [Fact]
    public void LevelsLoadWhenOpenedAndAreBoughtOtherwise()
    {
        PlayerPrefs.SetInt("CASH", 2000);
        StartMenu();
        // SelectLevel counts from 1, so SelectLevel 2 stands for the second character of
        // OpenedLevels. Level 3 costs more than 2000, so it opens the shop.
        Do("SelectLevel 3");
        Assert.True(Shown("ShopCanvas") && !Shown("LevelsCanvas"));
        // Level 2 costs exactly 2000, which is affordable and leaves cash at 0. Until DoThis
        // confirms, no scene loads.
        Do("SelectLevel 2");
        Assert.Equal("2000", Text("SureText"));
        Assert.Equal(0, Application.loadedLevel);
        Do("DoThis");
        Assert.Equal("11000", PlayerPrefs.GetString("OpenedLevels"));
        Assert.Equal(0, PlayerPrefs.GetInt("CASH"));
        MainMenuScript menu = Object.FindObjectOfType<MainMenuScript>();
        // Once a level is opened, selecting it again loads its scene behind the loading canvas.
        Do("SelectLevel 2");
        Assert.True(menu.loading.enabled);
        Assert.Equal("Level 2", Application.loadedLevelName);
    }

    [Fact]
    public void GameModeIsSaved()
    {
        StartMenu();
        Do("SelectGameMode 1");
        Assert.Equal(1, PlayerPrefs.GetInt("GameMode"));
    }

    [Fact]
    public void SettingsFollowTheSliders()
    {
        StartMenu();
        // Each slider writes its pref: ChangeVolume also sets Music, SoundSlider 0 mutes the
        // AudioListener, and GraphicsSlider 2 sets both the quality level and Shadows.
        Do("slider ChangeVolume 0.4", "slider SoundSlider 0", "slider ChangeCamera 2", "slider ChangeView 0", "slider GraphicsSlider 2");
        Assert.Equal(0.4f, PlayerPrefs.GetFloat("Volume"));
        Assert.Equal(0.4f, Find<AudioSource>("Music").volume);
        Assert.Equal(0, AudioListener.volume);
        Assert.Equal(2, QualitySettings.GetQualityLevel());
        Assert.Equal(new[] { 0, 2, 0, 2 }, new[] { "Sound", "CameraLevel", "CameraView", "Shadows" }.Select(PlayerPrefs.GetInt));
    }

    [Theory]
    [InlineData(1, "1111111111111111", "11111", "111111111111")]
    [InlineData(2, "1111111111111111", "10000", "111000000000")]
    [InlineData(3, "1000000000000000", "11111", "111000000000")]
    [InlineData(4, "1000000000000000", "10000", "111111111111")]
    public void TestUnlockOpensItsPart(int part, string cars, string levels, string colors)
    {
        StartMenu();
        Do("TestUnlock " + part);
        AssertOpen(cars, levels, colors);
    }

    [Fact]
    public void ExitQuitsOnceConfirmedOrAtOnce()
    {
        StartMenu();
        Do("ToDo Exit");
        Assert.Equal("Exit", Text("SureText"));
        Assert.False(Engine.quit);
        Do("DoThis");
        Assert.True(Engine.quit);
        Engine.quit = false;
        Do("ExitApp");
        Assert.True(Engine.quit);
    }

    [Fact]
    public void ShareSendsTheGamesLink()
    {
        StartMenu();
        Do("ShareApp");
        // The share intent is a plain-text ACTION_SEND whose EXTRA_TEXT carries the game's store
        // link.
        Assert.Matches(@"startActivity\(android.content.Intent setAction\(\S+ACTION_SEND\) setType\(text/plain\) .*EXTRA_TEXT, .*details\?id=", log.ToString());
    }

    [Fact]
    public void RateOpensTheGamesPageOrPutsItOff()
    {
        StartMenu();
        // Rate 2 puts the request off by setting GamesToRate to 4 without setting Rated, while
        // Rate 3 sets Rated to 1.
        Do("Rate 2");
        Assert.Equal(4, PlayerPrefs.GetInt("GamesToRate"));
        Assert.False(PlayerPrefs.HasKey("Rated"));
        Do("Rate 3");
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        PlayerPrefs.DeleteAll();
        // With prefs cleared, Rate 1 opens the market page and sets Rated. The package id in that
        // link must match the one in the shared text.
        Do("ShareApp", "Rate 1");
        Assert.Equal(1, PlayerPrefs.GetInt("Rated"));
        string[] ids = Regex.Matches(log.ToString(), @"details\?id=([\w.]+)").Select(m => m.Groups[1].Value).ToArray();
        Assert.Equal(2, ids.Length);
        Assert.Equal(ids[0], ids[1]);
        Assert.Contains("Opening market://details?id=", log.ToString());
    }

    [Fact]
    public void LeaderBoardShowsTheBoards()
    {
        StartMenu();
        // LeaderBoard writes the boards to the log.
        Do("LeaderBoard");
        Assert.Contains("Leaderboards:", log.ToString());
    }
}
