/*
 * Checks the milk delivery scene "milk" and its tanker variants "milk:1" to "milk:3": filling
 * bottles at MilkShop, dropping them at houses, and the tanker, whose fill shows on the Image of
 * MilkManager's TankFill_Slider. Speeds and times come from step strings, and results are read
 * from texts, from what is shown, from colliders and from GameManager's state.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MilkTests : SceneTest
{
    /// <summary>
    /// Finds MilkShop through GameObject.Find on every read, so MilkShop must be active in the
    /// hierarchy.
    /// </summary>
    static float Tank { get { return GameObject.Find("MilkShop").GetComponent<MilkManager>().TankFill_Slider.GetComponent<Image>().fillAmount; } }

    [Fact]
    public void ShopFill_ASlowVehicleFillsOneBottleASecondUpToTheRequiredCount()
    {
        // One bottle after 1.1 and three after 3.1; the fill then stops, its slider hides and the
        // shop is hidden.
        Load("milk", "Vehicle+MilkShop", "1.1");
        Assert.Equal("1", Text("MilkBottleNum"));
        Do("2");
        Assert.Equal("3", Text("MilkBottleNum"));
        Assert.False(Shown("FillSlider"));
        Assert.Contains("MilkShop: hidden", Host.Screen());
    }

    [Fact]
    public void ShopFill_NothingAt4UnitsASecond()
    {
        // At 3.9 a bottle still fills, but at 4 none does.
        Load("milk", "Vehicle+MilkShop", "Vehicle~3.9,0,0", "1.1");
        Assert.Equal("1", Text("MilkBottleNum"));
        Do("Vehicle~4,0,0", "2");
        Assert.Equal("1", Text("MilkBottleNum"));
    }

    [Fact]
    public void Delivery_ThreeSecondsAtEachHouseLeavesABottle_AndTheLastCompletesTheLevel()
    {
        // 3.1 at the shop gives three bottles; a house takes between 2.9 and 3.1 to take one,
        // leaving 2 and 1/3.
        Load("milk", "Vehicle+MilkShop", "3.1", "Vehicle-MilkShop", "Vehicle+House1", "2.9");
        Assert.Equal("0/3", Text("DropPoints_Num"));
        Do("0.2");
        Assert.Equal("1/3", Text("DropPoints_Num"));
        Assert.Equal("2", Text("MilkBottleNum"));
        Assert.Contains("House1: hidden", Host.Screen());
        Do("Vehicle-House1", "Vehicle+House2", "3.1", "Vehicle-House2", "Vehicle+House3", "3.1");
        Assert.Equal("3/3", Text("DropPoints_Num"));
        Assert.True(Shown("LevelSuccess"));
        Assert.Equal(GameManager.GameState.LevelSuccess, Obj("GameManager").GetComponent<GameManager>().gameState);
    }

    [Fact]
    public void Delivery_NeedsABottleAndAVehicleUnder2UnitsASecond()
    {
        Load("milk", "Vehicle+House1", "4");
        Assert.Equal("0/3", Text("DropPoints_Num"));
        // With bottles on board but moving at 2, no drop happens.
        Load("milk", "Vehicle+MilkShop", "3.1", "Vehicle-MilkShop", "Vehicle+House1", "Vehicle~2,0,0", "4");
        Assert.Equal("0/3", Text("DropPoints_Num"));
    }

    [Fact]
    public void Tanker_FillsAtACustomerOver10Seconds_ThenScene1DrainsAtTheShopOver10Seconds()
    {
        // The tank is half full after 5 at a house and full after 10.1, and that house's collider
        // is then off; in scene 1 the shop drains it the same way without finishing the level.
        Load("milk:1", "Player+House1", "5");
        Assert.Equal(0.5f, Tank, 1);
        Do("5.1");
        Assert.Equal(1f, Tank);
        Assert.False(Obj("House1").collider.enabled);
        Do("Player-House1", "Player+MilkShop", "5");
        Assert.Equal(0.5f, Tank, 1);
        Do("5.1");
        Assert.Equal(0f, Tank);
        Assert.False(Obj("MilkShop").collider.enabled);
        Assert.False(Shown("LevelSuccess"));
    }

    [Fact]
    public void Tanker_Scene3DrainsInStages()
    {
        Load("milk:3", "Player+House1", "10.1", "Player-House1", "Player+MilkShop", "2.5");
        // Scene 3 drains part way, to 0.85 after 2.5 and 0.7 by 5.1, then turns the shop collider
        // off; after the second fill the drain reads 0.5 and 0.3.
        Assert.Equal(0.85f, Tank, 2);
        Do("2.6");
        Assert.Equal(0.7f, Tank);
        Assert.False(Obj("MilkShop").collider.enabled);
        Do("3");
        Assert.Equal(1, MilkManager.emptyCount);
        Do("Player-MilkShop", "Player+House2", "10.1", "Player-House2", "Player+MilkShop", "2.5");
        Assert.Equal(0.5f, Tank, 2);
        Do("2.6");
        Assert.Equal(0.3f, Tank);
    }

    [Fact]
    public void Tanker_Scene2CompletesTheLevelWhenTheTankIsEmpty()
    {
        // In scene 2, an empty tank at the shop ends the level within 0.1.
        Load("milk:2", "Player+MilkShop", "0.1");
        Assert.True(Shown("LevelSuccess"));
    }
}
