/*
 * Checks the inventory's item counts, its timed resource popups and its HUD copy helpers, along
 * with the frame-time readout, by sending text commands and reading back the screen dump.
 */
using UnityEngine;
using Xunit;

public class InventoryTests : GameTest
{
    [Fact]
    public void RowsPopupsFrameTimeAndHudHelpers()
    {
        var inventory = Player.GetComponent<playerInventory>();
        Do("wait 2");
        Assert.Contains("text UiPlayer/FrameTime/Text: 20.0 ms (50 fps)", Do("show"));
        WalkTo(World.HotelPlace.x, World.HotelPlace.z, 3);
        inventory.AddItem("Stone", 7);
        Do("wait 0.1");
        // The row shows 5007 after adding 7, so it holds the running total and not the amount
        // added.
        Assert.Contains("Ressources/Row(Clone)/Text: Stone: 5007", Do("show"));
        inventory.StartAddUiRessource("Stone", 7);
        inventory.StartAddUiRessource("Wood", 3);
        Do("wait 0.1");
        string screen = Do("show");
        Assert.Contains("text UiPlayer/Row(Clone)/Text: Wood: 5000", screen);
        // After 0.1 s the later Wood popup is shown and the Stone popup is not shown alongside it.
        Assert.DoesNotContain("text UiPlayer/Row(Clone)/Text: Stone", screen);
        Do("wait 1");
        Assert.DoesNotContain("text UiPlayer/Row(Clone)", Do("show"));
        inventory.LoadItem("Gold", 5);
        inventory.LoadItem("Gold", 5);
        // Two loads of 5 end at 10, so a second load adds to the count and does not replace it.
        Assert.Equal(10, Bag("Gold"));
        GameObject hud = GameObject.Find("HudHotel");
        inventory.InstanciateHud(hud);
        GameObject copy = GameObject.Find("HudHotel(Clone)");
        Assert.NotNull(copy);
        inventory.DeInstanciateHud(copy);
        // Unity's bool conversion of an Object is false once the object is destroyed.
        Assert.False(copy);
        NoErrors();
    }
}
