/*
 * Plays the booths through GameTest's commands and checks inventory, HUD text and component state:
 * repairing a gear booth for 100 Wood, which shows its building and unlocks its skill page; buying
 * skill levels, the element-tab lock, the reset and the class switch; and the hotel's stat
 * upgrades and their reset. Each test begins from a freshly started game, so amounts such as 5000
 * Wood are start values.
 */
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
        // Once the booth is repaired, pressing the button again gets a "no active" reply from the
        // command.
        Assert.Contains("no active", Do("button RepairHud(Clone)/Repair"));
        NoErrors();
    }

    [Fact]
    public void ReenteringALockedBoothThenRepairingChargesOnce()
    {
        // Entering, leaving and entering again opens the repair HUD twice; one repair still costs
        // only 100 Wood, 5000 down to 4900.
        WalkTo(-20, 10);
        WalkTo(0, 0);
        WalkTo(-20, 10);
        Do("button RepairHud(Clone)/Repair");
        Assert.Equal(4900, Bag("Wood"));
    }

    [Fact]
    public void HoldingExactlyTheCostIsEnoughToRepair()
    {
        // AddItem takes a negative amount here: from the 5000 start it adds -4900, leaving exactly
        // the 100 Wood the repair costs, so the repair ends at 0.
        Player.GetComponent<playerInventory>().AddItem("Wood", 100 - Bag("Wood"));
        RepairBooth(0);
        Assert.Equal(0, Bag("Wood"));
        Assert.True(Player.GetComponent<playerInventory>().GetUnlockBuild("BuildWeapon"));
    }

    [Fact]
    public void BoothSkillsListBuyLevelLockTabsAndReset()
    {
        RepairBooth(0);
        string hud = "HudWeapon/Panels/Warrior/Elements/";
        // Slot 2 costs 100 EssenceWarrior and 50 Wood per level, so the two buys below take 200
        // and 100.
        Assert.Contains(hud + "Pages/Neutre/Slot2/Buy/Button/Price: C:  100 EssenceWarrior |  50 Wood", Do("show"));
        int essence = Bag("EssenceWarrior"), wood = Bag("Wood");
        Do(Buy("Weapon", 2), Buy("Weapon", 2));
        Assert.Equal(essence - 200, Bag("EssenceWarrior"));
        Assert.Equal(wood - 100, Bag("Wood"));
        SpellInfo axe = Player.GetComponent<playerEntity>().allSpell[0].ListSpell[2];
        Assert.Equal((2, 2, "Neutre"), (axe.Id, axe.Level, axe.Type));
        Assert.Contains("Slot2/Description: Hache lancée qui revient comme un boomerang , upgrade de niveau < 3 >", Do("show"));
        // Buying on the Neutre page disables the Fire tab; after the reset empties the slot and
        // prints nothing, Fire opens and a Fire buy disables Neutre in turn.
        Assert.False(Of<UnityEngine.UI.Button>(hud + "Tabs/Fire").interactable);
        Assert.True(Of<UnityEngine.UI.Button>(hud + "Tabs/Neutre").interactable);
        Assert.Empty(Do("button HudWeapon/Panels/Warrior/ResetBar/Reset"));
        Assert.Null(Player.GetComponent<playerEntity>().allSpell[0].ListSpell[2]);
        Do("button " + hud + "Tabs/Fire");
        Assert.Contains(hud + "Pages/Fire/Slot0/Description: Boule de feu , upgrade de niveau < 1 >", Do("show"));
        Do(Buy("Weapon", 0, "Fire"));
        Assert.Equal("Fire", Player.GetComponent<playerEntity>().allSpell[0].ListSpell[0].Type);
        Assert.False(Of<UnityEngine.UI.Button>(hud + "Tabs/Neutre").interactable);
        Do("button HudWeapon/Classes/Mage");
        Assert.Null(GameObject.Find("HudWeapon/Panels/Warrior"));
        Assert.Contains("HudWeapon/Panels/Mage/Elements/Pages/Neutre/Slot3/Description: Leurre", Do("show"));
        Assert.Contains("text UiPlayer/Ressources/Row(Clone)/Text: Wood:", Do("show"));
        WalkTo(0, 0);
        Assert.DoesNotContain("Ressources/Row", Do("show"));
        Assert.DoesNotContain("HudWeapon", Do("show"));
        NoErrors();
    }

    [Fact]
    public void HotelUpgradesStatsAndItsResetRestoresThem()
    {
        WalkTo(World.HotelPlace.x, World.HotelPlace.z);
        string slot = "button HudHotel/Frame/Window/List/Page/Slots/Slot";
        // Slot 0 is bought twice and slots 1 to 3 once, 2500 EssenceLife in all from 10000; max
        // life rises 10 per level of slot 0, from 200 to 220.
        Do(slot + "0/Buy/Button", slot + "0/Buy/Button", slot + "1/Buy/Button", slot + "2/Buy/Button", slot + "3/Buy/Button");
        var hero = Player.GetComponent<playerEntity>();
        Assert.Equal((220, 20, 10, 10f), (hero.Maxlife, hero.AutoAttack, hero.FearResist, hero.CollectUpgrade));
        Assert.Contains("text UiPlayer/Life/Max: 220", Do("show"));
        Assert.Contains("Slot0/Description: Augmente la vie maximum de 10 , upgrade de niveau < 3 >", Do("show"));
        Assert.Equal(10000 - 5 * 500, Bag("EssenceLife"));
        // The reset returns the four stats to their start values and empties slot 0.
        Do("button HudHotel/Frame/Window/ResetBar/Reset");
        Assert.Equal((200, 10, 0, 0f), (hero.Maxlife, hero.AutoAttack, hero.FearResist, hero.CollectUpgrade));
        Assert.Null(Player.GetComponent<playerHotel>().allStatus[0].ListSpell[0]);
        NoErrors();
    }
}
