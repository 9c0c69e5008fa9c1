/*
 * Checks the vehicle menu of the "lifter" scene: paging through LifterSelection, the lock on
 * vehicles not yet open, the blinking indicators, and the unlock-all purchase through
 * AndroidInAppPurchases. Results are read from the LifterPanel animator, from what is shown, from
 * Host.LevelRequested and from PlayerPrefs.
 */
using GSSAndroidInApp;
using UnityEngine;
using Xunit;

public class LifterTests : SceneTest
{
    [Fact]
    public void VehicleMenu_PagesBetweenVehicles_LocksDuringTheSlide_AndSelectLoadsTheDrivingScene()
    {
        Load("lifter", "LifterSelection.RightBtnPressed");
        Assert.True(Anim("LifterPanel").GetBool("Right"));
        Assert.False(Shown("RightBtn"));
        Assert.False(Shown("Lock"));
        // A second press before RemoveTween is ignored, so the panel can't page mid-slide; after
        // RemoveTween the press goes through and the TweenRotation is gone.
        Do("LifterSelection.LeftButtonPressed");
        Assert.False(Anim("LifterPanel").GetBool("Left"));
        Do("LifterSelection.RemoveTween", "LifterSelection.LeftButtonPressed");
        Assert.True(Anim("LifterPanel").GetBool("Left"));
        Assert.False(Shown("LeftBtn"));
        Assert.Null(Obj("LifterPanel").GetComponent<TweenRotation>());
        Do("LifterSelection.SelectBtnPressed");
        Assert.Equal("3", Host.LevelRequested);
        Assert.Equal(1, PlayerPrefs.GetInt("CurrentLifter"));
    }

    [Fact]
    public void VehicleMenu_ALockedVehicleShowsTheLockAndCannotBeSelected()
    {
        // With CurrentLevel 7 the third vehicle is locked and Select requests nothing; from the
        // first vehicle, the same save requests "4" instead of "3".
        Load("lifter", "CurrentLevel=7", "LifterSelection.RightBtnPressed", "LifterSelection.RemoveTween", "LifterSelection.RightBtnPressed");
        Assert.True(Shown("Lock") && Shown("UnlockAll"));
        Do("LifterSelection.SelectBtnPressed");
        Assert.Null(Host.LevelRequested);
        Load("lifter", "CurrentLevel=7", "LifterSelection.SelectBtnPressed");
        Assert.Equal("4", Host.LevelRequested);
    }

    [Fact]
    public void VehicleMenu_IndicatorsBlinkEveryHalfSecond()
    {
        // 0.45 and 0.55 fall on either side of one switch and 1.05 after the next, so the
        // indicators swap every 0.5.
        Load("lifter", "0.45");
        Assert.True(Shown("Indicator1") && !Shown("Indicator2"));
        Do("0.1");
        Assert.True(!Shown("Indicator1") && Shown("Indicator2"));
        Do("0.5");
        Assert.True(Shown("Indicator1") && !Shown("Indicator2"));
    }

    [Fact]
    public void UnlockAll_TheUnpaidStoreUnlocksNothing()
    {
        Load("lifter", "LifterSelection.UnlockAllBtnPressed");
        Assert.Equal(0, PlayerPrefs.GetInt("Lifter3Unlock"));
    }

    [Fact]
    public void UnlockAll_APaidPurchaseUnlocksEveryVehicle()
    {
        Load("lifter", "LifterSelection.RightBtnPressed", "LifterSelection.RemoveTween", "LifterSelection.RightBtnPressed");
        // answersPaid is static, so this paid answer holds for later purchase calls until it is
        // set back.
        AndroidInAppPurchases.answersPaid = true;
        Do("LifterSelection.UnlockAllBtnPressed");
        Assert.Equal(1, PlayerPrefs.GetInt("Lifter3Unlock"));
        Assert.False(Shown("Lock") || Shown("UnlockAll"));
        Do("LifterSelection.SelectBtnPressed");
        Assert.Equal(3, PlayerPrefs.GetInt("CurrentLifter"));
    }
}
