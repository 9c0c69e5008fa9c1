/*
 * Checks the driving game in the "edy" scene: what a saved CurrentLevel picks, engine start, stops
 * and parking, coin pay, damage, time limits, the chasing helicopter, the controls, the walker and
 * the forklift load. Each test builds the scene with SceneTest's Load, feeds more steps with Do,
 * and then asserts on what is shown, on component fields, on lines of Host.Screen(), and on
 * PlayerPrefs and Currency. Steps are strings: saved values like "CurrentLevel=5", method calls
 * like "GameManager.StopDone", and plain numbers, which the asserts around them treat as spans of
 * time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DrivingTests : SceneTest
{
    /// <summary>
    /// Calls Obj on every read rather than caching, so it follows whichever object Obj finds after
    /// each Load.
    /// </summary>
    static GameManager GM { get { return Obj("GameManager").GetComponent<GameManager>(); } }
    /// <summary>
    /// Set-up leaves this on until the engine starts, as the first and third tests assert.
    /// </summary>
    static bool Braking { get { return Obj("MAIN").GetComponent<UIControllerEdy>().brake; } }

    [Fact]
    public void SetUp_CurrentLevelPicksVehicleWorldStartStopsAndSnow_ThenTheObjectiveIsHeard()
    {
        Load("edy", "CurrentLevel=5");
        Assert.True(Shown("Jeep") && !Shown("Bus") && !Shown("Taxi"));
        Assert.Equal("(40.0, 0.0, 0.0)", Obj("Jeep").transform.position.ToString());
        Assert.Equal(90, Obj("Jeep").transform.eulerAngles.y, 3);
        Assert.True(Shown("Jungle") && !Shown("City") && !Shown("Snowland") && Shown("Snow"));
        Assert.Equal(1, GM.StopsCount);
        Assert.Same(Obj("Jeep"), Obj("MAIN").GetComponent<CarMain>().SelectedCar);
        Assert.True(Braking);
        // The objective sound is absent right after set-up and present after the "2" step, so it
        // comes after a delay rather than at load.
        Assert.DoesNotContain("ObjectiveSound", Host.Screen());
        Do("2");
        Assert.Contains("ObjectiveSound: plays objective 5", Host.Screen());
    }

    [Theory]
    [InlineData(1, "Bus", "City", true)]
    [InlineData(4, "Taxi", "City", true)]
    [InlineData(6, "Taxi", "Jungle Snowland", true)]
    [InlineData(7, "Bus", "Snowland", false)]
    [InlineData(8, "Bus", "Snowland", false)]
    public void SetUp_EachLevelsVehicleWorldAndMap(int level, string vehicle, string worlds, bool map)
    {
        // The "2.1" step lets the start-up from EngineStarted finish, since the map shows only
        // between 1.9 and 2.1 after it (see the next test).
        Load("edy", "CurrentLevel=" + level, "GameManager.EngineStarted", "2.1");
        // Filtering a fixed list by Shown and joining it gives a single name when only one vehicle
        // is visible; for level 6 the worlds join to "Jungle Snowland" because both are shown.
        Assert.Equal(vehicle, string.Join(" ", new[] { "Taxi", "Jeep", "Bus" }.Where(Shown)));
        Assert.Equal(worlds, string.Join(" ", new[] { "City", "Jungle", "Snowland" }.Where(Shown)));
        Assert.Equal(map, Shown("MapCity1"));
        Assert.Same(Obj(vehicle), Obj("MAIN").GetComponent<CarMain>().SelectedCar);
    }

    [Fact]
    public void EngineStart_ReleasesTheBrake_StartsPlay_AndTheHelicopter()
    {
        Load("edy", "CurrentLevel=1", "GameManager.EngineStarted");
        Assert.Contains("EngineSound: plays", Host.Screen());
        Assert.False(Braking);
        // The 1.9 step and the further 0.2 step bracket the moment GamePlayUI appears.
        Do("1.9");
        Assert.False(Shown("GamePlayUI"));
        Do("0.2");
        Assert.True(Shown("GamePlayUI") && Shown("MapCity1") && Shown("engineidle"));
        Assert.Equal(GameManager.GameState.InGame, GM.gameState);
        Assert.False(Obj("FollowHeli").GetComponent<MoveTowardsCar>().canMove);
        // The helicopter may move only after 1.5 more, which is 3.6 after engine start, the span
        // the chase test below waits.
        Do("1.5");
        Assert.True(Obj("FollowHeli").GetComponent<MoveTowardsCar>().canMove);
    }

    [Fact]
    public void StopsAndParking_EndPointAfterTheLastStop_TwoSecondHold_ThenSuccessAndCoins()
    {
        Load("edy", "CurrentLevel=1", "GameManager.StopDone");
        Assert.False(Shown("EndPoint"));
        // One StopDone left EndPoint hidden; the second lets the parking hold begin.
        Do("GameManager.StopDone", "Body+EndPoint", "1");
        // The bar is half full after 1, so a full hold takes 2; after leaving the point, the
        // re-entry is given a full 2.1.
        Assert.Equal(0.5f, Obj("ParkingImage").GetComponent<Image>().fillAmount, 1);
        Do("Body-EndPoint");
        Assert.False(Shown("ParkingImage"));
        Do("Body+EndPoint", "2.1");
        // A finished park snaps the bus onto the EndPoint's position and swaps to SideCam with the
        // gameplay UI hidden.
        Assert.Equal(Obj("EndPoint").transform.position.ToString(), Obj("Bus").transform.position.ToString());
        Assert.True(Shown("SideCam") && !Shown("GamePlayUI"));
        // LevelSuccess appears between 5.5 and 6 after the park, and level 1 pays no coins.
        Do("5.5");
        Assert.False(Shown("LevelSuccess"));
        Do("0.5");
        Assert.True(Shown("LevelSuccess"));
        Assert.Equal(GameManager.GameState.LevelSuccess, GM.gameState);
        Assert.Equal(0, Currency.GetCoinAmount());
    }

    [Theory]
    [InlineData(1, 0)]
    [InlineData(3, 10000)]
    [InlineData(5, 40000)]
    [InlineData(7, 60000)]
    public void LevelSuccess_PaysTheLevelsCoins(int level, int coins)
    {
        // Coins are read straight after the LevelSuccess call, with no time step, so the pay lands
        // at once.
        Load("edy", "CurrentLevel=" + level, "GameManager.LevelSuccess");
        Assert.Equal(coins, Currency.GetCoinAmount());
    }

    [Fact]
    public void TrafficDamage_LowersTheSlider_ShowsTheText_AndAtZeroTheBusCrashes()
    {
        // Damage 0.4 leaves the slider at 0.6; a later 0.6 brings the total to 1.0, and at 0 the
        // level fails as "Bus Crashed".
        Load("edy", "CurrentLevel=1", "GameManager.ShowTrafficText:0.4");
        Assert.Equal(0.6f, Obj("DamageSlider").GetComponent<Slider>().value, 3);
        Assert.True(Shown("TrafficText"));
        // After 2.1 the text is hidden again, and 0.6 left is not a fail.
        Do("2.1");
        Assert.False(Shown("TrafficText") || Shown("LevelFail"));
        Do("GameManager.ShowTrafficText:0.6");
        Assert.Equal("Bus Crashed", Text("FailReason"));
        Assert.Equal(GameManager.GameState.LevelFail, GM.gameState);
    }

    [Fact]
    public void TimeLimit_ALevelWithATimeChildCountsDownAndFailsAtZero()
    {
        // The TimeBar reads "10" after the first step, and the fail lands only between a further
        // 9.9 and 10.1; level 2 shows no TimeBar and has not failed after 30.
        Load("edy", "CurrentLevel=4", "10");
        Assert.Equal("10", Text("TimeBar"));
        Do("9.9");
        Assert.False(Shown("LevelFail"));
        Do("0.2");
        Assert.Equal("Time Over", Text("FailReason"));
        Load("edy", "CurrentLevel=2", "30");
        Assert.False(Shown("TimeBar") || Shown("LevelFail"));
    }

    [Fact]
    public void Helicopter_CountsDownWithin23Percent_ResetsWhenLeft_AndBustsTheBus()
    {
        // At 12 after engine start, the helicopter is not yet in range; 1.5 later, DistanceSlider
        // is at or under 0.23 and the countdown shows.
        Load("edy", "CurrentLevel=1", "GameManager.EngineStarted", "12");
        Assert.False(Shown("BustCountDown"));
        Do("1.5");
        Assert.True(Obj("DistanceSlider").GetComponent<Slider>().value <= 0.23f);
        Assert.True(Shown("BustCountDown"));
        // Putting the bus 200 away hides the countdown at once, so leaving range resets it.
        Do("Bus@0,0,200", "0.1");
        Assert.False(Shown("BustCountDown"));
        List<string> shown = new List<string>();
        int frames = 0;
        // Physics at 100 steps a second while frames come 50 a second: the bust still takes 3 s.
        Time.fixedDeltaTime = 0.01f;
        // Runs at most 2000 single steps and stops as soon as BustCam shows; each step with the
        // countdown visible counts as a frame and adds its text once.
        for (int i = 0; i < 2000 && !Shown("BustCam"); i++)
        {
            Host.Step();
            if (!Shown("BustCountDown")) continue;
            frames++;
            if (!shown.Contains(Text("BustCountDown"))) shown.Add(Text("BustCountDown"));
        }
        Assert.Equal("3 2 1 0", string.Join(" ", shown));
        // 148 to 152 frames at 50 a second is about 3 s for the count from 3 down to 0.
        Assert.InRange(frames, 148, 152);
        Assert.True(Shown("car") && Braking && !Shown("GamePlayUI"));
        // After the bust, LevelFail lands between 2.9 and 3.1 later.
        Do("2.9");
        Assert.False(Shown("LevelFail"));
        Do("0.2");
        Assert.True(Shown("LevelFail"));
    }

    [Fact]
    public void Helicopter_ChasesTheLevelsVehicle_NotTheHiddenBus()
    {
        // With the Jeep at z 900 and the helicopter at the origin, no countdown shows; once the
        // helicopter sits beside the Jeep, it does.
        Load("edy", "CurrentLevel=5", "GameManager.EngineStarted", "3.6", "Jeep@40,0,900", "FollowHeli@0,20,0", "0.1");
        Assert.False(Shown("BustCountDown"));
        Do("FollowHeli@40,20,900", "0.1");
        Assert.True(Shown("BustCountDown"));
    }

    [Fact]
    public void Controls_LightsCameraTargetReverseBeepAndNextVehicle()
    {
        // lightActions dims the directional light to 0 and shows BusLights; ChangeCamTarget goes
        // to TopCamPos, then back to the level's vehicle, the Taxi on level 6.
        Load("edy", "CurrentLevel=6", "GameManager.lightActions");
        Assert.Contains("Directional Light: light 0", Host.Screen());
        Assert.True(Shown("BusLights"));
        Do("GameManager.ChangeCamTarget");
        Assert.Same(Obj("TopCamPos"), GM.currentCamTarget);
        Do("GameManager.ChangeCamTarget");
        Assert.Same(Obj("Taxi"), GM.currentCamTarget);
        Do("GameManager.PlayReverseSound");
        // The number after "at" goes from 1 to 0 between PlayReverseSound and StopReverseSound.
        Assert.Contains("reversebeep: plays reversebeep at 1", Host.Screen());
        Do("GameManager.StopReverseSound");
        Assert.Contains("reversebeep: plays reversebeep at 0", Host.Screen());
        // ChangeTargetCar swaps the Taxi for the Jeep, shows EndPoint2, and points both CarMain
        // and the helicopter at the Jeep.
        Do("GameManager.ChangeTargetCar");
        Assert.True(Shown("Jeep") && !Shown("Taxi") && Shown("EndPoint2") && Shown("engineidle"));
        Assert.Same(Obj("Jeep"), Obj("MAIN").GetComponent<CarMain>().SelectedCar);
        Assert.Same(Obj("Jeep"), Obj("FollowHeli").GetComponent<MoveTowardsCar>().FollowObject);
    }

    [Fact]
    public void Walker_WalksAndBoardsTheCarOnLevelsOneToThree()
    {
        Load("edy", "CurrentLevel=2");
        // On level 2 the walker walks at Speed 1 with rotation frozen, and touching the car body
        // starts boarding; on level 4 the walker is hidden.
        Assert.Equal(1, Anim("Man").GetFloat("Speed"));
        Assert.Equal(RigidbodyConstraints.FreezeRotation, Obj("Man").rigidbody.constraints);
        Do("Man+Body", "0.02");
        Assert.True(Anim("Man").GetBool("EnterCar"));
        Assert.Contains("car2: anim playing 0", Host.Screen());
        Assert.False(Obj("Man").rigidbody.useGravity);
        Load("edy", "CurrentLevel=4", "Man+Body", "0.02");
        Assert.False(Shown("Man"));
    }

    [Fact]
    public void ForkliftLoad_LiftedBetweenThreeAndSix_FullOver2Point5_EndsWhenLoweredOnTheEndPoint()
    {
        // Heights are set by placing Load: at 4 it is lifted, at 2.5 it stays lifted, and at 1.9
        // it drops.
        Load("edy", "CurrentLevel=7", "Load@60,4,20", "0.1");
        LiftObjectScript load = Obj("Load").GetComponent<LiftObjectScript>();
        Assert.True(load.isLifted);
        // Below the ground the ray finds nothing, and the last height holds.
        Do("Load@60,-1,20", "0.1");
        Assert.True(load.isLifted);
        Do("Load@60,2.5,20", "0.1");
        Assert.True(load.isLifted);
        Do("Load+Body", "0.1");
        Assert.False(GM.isLifterFull);
        // Full needs more than 2.5: at 2.5 with body contact it is not full, and at 2.6 it is.
        Do("Load@60,2.6,20", "0.1");
        Assert.True(GM.isLifterFull);
        Do("Load@60,1.9,20", "0.1");
        Assert.False(load.isLifted);
        Do("Load+EndPoint", "0.1");
        Assert.True(Shown("LevelSuccess"));
    }

    [Fact]
    public void ForkliftLoad_HighOver30FailsTheLevel()
    {
        // 29 is still fine and 31 fails, so the limit lies between them.
        Load("edy", "CurrentLevel=7", "Load@60,29,20", "0.1");
        Assert.False(Shown("LevelFail"));
        Do("Load@60,31,20", "0.1");
        Assert.True(Shown("LevelFail"));
    }
}
