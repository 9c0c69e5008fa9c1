/*
 * Checks the main menu in the "menu" scene: the level carousel and level buttons in
 * LevelSelection, unlocking with coins, coins from ads, the Loading screen, and interstitials
 * through TimerHandler. Most tests step the scene and read button interactable flags, texts,
 * RawImage texture names, Host.LevelRequested and PlayerPrefs. The last two drive TimerHandler's
 * static timer directly on real threads and count lines in the console text that Output captures.
 */
using System.Text.RegularExpressions;
using System.Threading;
using SelteMex;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : SceneTest
{
    static bool Interactable(string name) { return Obj(name).GetComponent<Button>().interactable; }

    [Fact]
    public void Carousel_PagesWithinUnlockedLevels_ThenLoadsTheChosenLevel()
    {
        Load("menu", "UnlockedLevel=4", "LevelSelected=2");
        Assert.Equal("3/10", Text("LevelText"));
        Do("LevelSelection.RightBtnPressed");
        // While the carousel slides the right button is off; after 1.1 both arrows are on again
        // and the next level's text and image show.
        Assert.False(Interactable("RightBtn"));
        Do("1.1");
        Assert.Equal("4/10", Text("LevelText"));
        Assert.Equal("level 4", Obj("LevelImage").GetComponent<RawImage>().texture.name);
        Assert.True(Interactable("LeftBtn") && Interactable("RightBtn"));
        // SelectLevel requests the level only between 1.9 and 2.1 later, and it saves
        // LevelSelected as 4.
        Do("LevelSelection.RightBtnPressed", "1.1", "LevelSelection.SelectLevel", "1.9");
        Assert.Null(Host.LevelRequested);
        Do("0.2");
        Assert.Equal("4", Host.LevelRequested);
        Assert.Equal(4, PlayerPrefs.GetInt("LevelSelected"));
    }

    [Fact]
    public void Carousel_StopsAtTheFirstLevelAndAtTen()
    {
        Load("menu", "UnlockedLevel=12", "LevelSelected=9");
        Assert.Equal("1/10", Text("LevelText"));
        Do("LevelSelection.RightBtnPressed", "1.1");
        Assert.Equal("2/10", Text("LevelText"));
        Do("LevelSelection.LeftBtnPressed", "1.1", "LevelSelection.LeftBtnPressed", "1.1");
        Assert.Equal("1/10", Text("LevelText"));
        Load("menu", "UnlockedLevel=12", "LevelSelected=8", "LevelSelection.RightBtnPressed", "1.1", "LevelSelection.RightBtnPressed", "1.1");
        Assert.Equal("10/10", Text("LevelText"));
        PlayerPrefs.DeleteAll();
        Load("menu");
        // With nothing saved, neither arrow can be pressed.
        Assert.False(Interactable("LeftBtn") || Interactable("RightBtn"));
    }

    [Fact]
    public void LevelButton_ShowsItsObjective_AndNextLoadsItsSceneWithTheDrivingLevel()
    {
        Load("menu", "LevelSelection.NextBtnPressed", "3");
        Assert.Null(Host.LevelRequested);
        // Pressing 1 then 3 leaves 3 selected: its image gets the "selected" texture and 1's goes
        // back to plain, while NextBtnPressed before any choice requested nothing.
        Do("LevelSelection.LevelSelectBtnPressed:1", "LevelSelection.LevelSelectBtnPressed:3");
        Assert.Equal("Drive the Bus Sea Port across the Hill Road", Text("ObjText"));
        Assert.Equal("selected level 3", Obj("3").GetComponent<RawImage>().texture.name);
        Assert.Equal("level 1", Obj("1").GetComponent<RawImage>().texture.name);
        Do("LevelSelection.NextBtnPressed");
        Assert.True(Shown("LoadingImage"));
        Do("1.9");
        Assert.Null(Host.LevelRequested);
        Do("0.2");
        // Level 3 loads the edy scene with CurrentLevel 5, between 1.9 and 2.1 after the loading
        // image shows.
        Assert.Equal("scene for edy", Host.LevelRequested);
        Assert.Equal(5, PlayerPrefs.GetInt("CurrentLevel"));
    }

    [Theory]
    [InlineData("1", "scene for edy", 0)]
    [InlineData("2", "PlaneScene", 4)]
    [InlineData("4", "BoatScene", 6)]
    [InlineData("6", "Level3", 8)]
    public void LevelButton_PicksTheScene(string level, string scene, int currentLevel)
    {
        // Each level button maps to a scene and a saved CurrentLevel, and Back requests "0".
        Load("menu", "LevelSelection.LevelSelectBtnPressed:" + level, "LevelSelection.NextBtnPressed", "2.1");
        Assert.Equal(scene, Host.LevelRequested);
        Assert.Equal(currentLevel, PlayerPrefs.GetInt("CurrentLevel"));
        Load("menu", "LevelSelection.BackBtnPressed");
        Assert.Equal("0", Host.LevelRequested);
    }

    [Fact]
    public void UnlockWithCoins_OpensTheLevel_TakesThePrice_AndLastsToTheNextVisit()
    {
        // 10000 coins leaving 2500 puts the price of level 3 at 7500, which is why 7499 in the
        // next test is one coin short.
        Load("menu", "Coins=10000", "LevelSelection.UnlockLevel:3");
        Assert.True(Interactable("3"));
        // Asserts that the unlock child is inactive; the string serves only as the failure value.
        Assert.Null(Obj("3").transform.FindChild("unlock").gameObject.activeSelf ? "lock" : null);
        Assert.Equal("2500", Text("CoinsText"));
        Load("menu", "1");
        Assert.True(Interactable("3"));
        Assert.False(Obj("3").transform.FindChild("unlock").gameObject.activeSelf);
        Assert.False(Interactable("4"));
    }

    [Fact]
    public void UnlockWithTooFewCoins_DoesNothing()
    {
        Load("menu", "Coins=7499", "LevelSelection.UnlockLevel:3");
        Assert.False(Interactable("3"));
        Assert.Equal(7499, Currency.GetCoinAmount());
    }

    [Fact]
    public void CoinsFromAds_VideoGives2500_UpdateCoinsTextGives5000After5Seconds()
    {
        // The video ad adds 2500 at once, taking 100 to 2600, and requests "0"; UpdateCoinsText
        // adds 5000 only between 4.9 and 5.1 later, giving 7600.
        Load("menu", "Coins=100", "LevelSelection.CallVdoAd");
        Assert.Equal(2600, Currency.GetCoinAmount());
        Assert.Equal("0", Host.LevelRequested);
        Do("LevelSelection.UpdateCoinsText", "4.9");
        Assert.Equal(2600, Currency.GetCoinAmount());
        Do("0.2");
        Assert.Equal("7600", Text("CoinsText"));
    }

    [Fact]
    public void LoadingScreen_PlaysItsSounds_ThenHidesAndStartsTheMusic_AndLaterVisitsSkipIt()
    {
        Load("menu", "Loading.Play1Sound", "Loading.Play2Sound");
        AudioSource sound = Obj("Loading").GetComponent<AudioSource>();
        Assert.True(sound.isPlaying);
        Assert.Equal("loading 2", sound.clip.name);
        Assert.Equal(0.5f, sound.volume);
        // After EndAnimation the loading screen hides and the menu music starts; the "menu" step
        // after it leaves the screen hidden.
        Do("Loading.EndAnimation", "0.1");
        Assert.False(Shown("LoadingScreen"));
        Assert.Contains("MenuMusic: plays MenuMusic", Host.Screen());
        Do("menu", "0.1");
        Assert.False(Shown("LoadingScreen"));
    }

    [Fact]
    public void Interstitial_IsLoadedThenShownOnce_AndPollingStops()
    {
        // Output gathers console text during the Load, so counting "interstitial shown" counts the
        // ads shown.
        string output = Output(() => Load("menu", "TimerHandler.StartInvokeRepeating", "3"));
        Assert.Single(Regex.Matches(output, "interstitial shown"));
        Assert.False(Shown("TimerHandler"));
        Assert.True(MelrovikAds.canCallAdFail);
    }

    [Fact]
    public void Interstitial_StaticTimerShowsOnceAndStops()
    {
        string output = Output(() =>
        {
            // Three quick calls still give one ad, and the loop waits up to 50 × 100 ms for the
            // timer to switch itself off.
            TimerHandler.SetTimer();
            TimerHandler.SetTimer();
            TimerHandler.SetTimer();
            for (int i = 0; i < 50 && TimerHandler.aTime.Enabled; i++) Thread.Sleep(100);
        });
        Assert.Single(Regex.Matches(output, "interstitial shown"));
        Assert.False(TimerHandler.aTime.Enabled);
        // A later call shows one more, whatever the calls before it.
        Thread.Sleep(200);
        output = Output(() =>
        {
            TimerHandler.SetTimer();
            for (int i = 0; i < 50 && TimerHandler.aTime.Enabled; i++) Thread.Sleep(100);
            // The extra 200 ms lets a late tick print inside Output before the count.
            Thread.Sleep(200);
        });
        Assert.Single(Regex.Matches(output, "interstitial shown"));
    }
}
