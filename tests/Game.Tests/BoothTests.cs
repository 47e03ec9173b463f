using UnityEngine;
using Xunit;

public class BoothTests : GameTest
{
    [Fact]
    public void RepairPaysUnlocksShowsTheBuildingAndOpensTheSkills()
    {
        WalkTo(-20, 10);
        string screen = Do("show");
        Assert.Contains("text RepairHud(Clone)/Cost/Amount: 100 Wood", screen);
        Assert.Contains("text UiPlayer/Ressources/Row(Clone)/Text: Wood: 5000", screen);
        Do("button RepairHud(Clone)/Repair");
        Assert.Equal(4900, Bag("Wood"));
        Assert.True(GameObject.Find("Weapon").transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        Assert.True(Player.GetComponent<playerInventory>().GetUnlockBuild("BuildWeapon"));
        Assert.Contains("HudWeapon/Panels/Warrior/Elements/Pages/Neutre/Slot0/Description: Onde de choc", Do("show"));
        Assert.Contains("no active", Do("button RepairHud(Clone)/Repair"));
        NoErrors();
    }

    [Fact]
    public void ReenteringALockedBoothThenRepairingChargesOnce()
    {
        WalkTo(-20, 10);
        WalkTo(0, 0);
        WalkTo(-20, 10);
        Do("button RepairHud(Clone)/Repair");
        Assert.Equal(4900, Bag("Wood"));
    }

    [Fact]
    public void HoldingExactlyTheCostIsEnoughToRepair()
    {
        Player.GetComponent<playerInventory>().AddItem("Wood", 100 - Bag("Wood"));
        RepairBooth(0);
        Assert.Equal(0, Bag("Wood"));
        Assert.True(Player.GetComponent<playerInventory>().GetUnlockBuild("BuildWeapon"));
    }
}
