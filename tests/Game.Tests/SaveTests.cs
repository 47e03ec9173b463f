/*
 * Checks the save cycle: progress made at the booths and the hotel is written to PlayerPrefs as
 * strings on quit, read back by a restart, wiped by the menu's Reset, and written to the prefs
 * file by the menu's Quit. Gear strings hold groups split by '-', each group holds four slots
 * split by ';', and each slot is written as id*level*type*timer with nul for an empty slot.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    /// <summary>
    /// A missing key reads as "null", which is how a wiped save shows up.
    /// </summary>
    static string State(string key) { return PlayerPrefs.GetString(key, "null"); }

    /// <summary>Repairs and buys in two booths and the hotel.</summary>
    static void MakeProgress()
    {
        RepairBooth(0);
        // Buying weapon slot 3 twice is what the save later shows as id:3 at level 2.
        Do(Buy("Weapon", 3), Buy("Weapon", 3));
        WalkTo(0, 0);
        RepairBooth(3);
        Do(Buy("Boots", 2));
        WalkTo(World.HotelPlace.x, World.HotelPlace.z, 3);
        Do("button HudHotel/Frame/Window/List/Page/Slots/Slot0/Buy/Button");
    }

    [Fact]
    public void QuittingSavesAndTheNextStartRestores()
    {
        MakeProgress();
        int wood = Bag("Wood");
        Do("quit");
        Assert.Contains("BuildWeapon:true", State("StateBuild"));
        Assert.Contains("Wood:" + wood + ";", State("StateRessource"));
        Assert.Contains("id:3*level:2*type:Neutre*timer:0", State("StateSkill"));
        Assert.StartsWith("id:nul*level:nul*type:nul*timer:nul;", State("StateArmor"));
        Assert.Contains("id:2*level:1*type:Neutre*timer:1", State("StateBoots"));
        Assert.StartsWith("id:0*level:1*type:Neutre*timer:0;id:nul", State("StateHotel"));
        // The helm has three groups of four slots, so splitting on both separators gives 12 parts.
        Assert.Equal(12, State("StateHelm").Split('-', ';').Length);

        // Restarts from the prefs file, so every check below reads state loaded from the save.
        World.Start(prefs);
        Do("quit"); // at once: the save read at the start is what is saved again
        Assert.Contains("BuildWeapon:true", State("StateBuild"));
        var inventory = Player.GetComponent<playerInventory>();
        Assert.True(inventory.GetUnlockBuild("BuildWeapon"));
        Assert.False(inventory.GetUnlockBuild("BuildArmor"));
        Assert.Equal(wood, Bag("Wood"));
        // Weapon slot 3 comes back at level 2, while slot 0, never bought, stays null.
        Assert.Equal(2, Player.GetComponent<playerEntity>().allSpell[0].ListSpell[3].Level);
        Assert.Null(Player.GetComponent<playerEntity>().allSpell[0].ListSpell[0]);
        Assert.Equal(1, Player.transform.GetChild(2).GetComponent<playerBoots>().boots[0].ListSpell[2].Level);
        // Max life is 210 with the hotel upgrade at level 1, against 200 on a fresh start.
        Assert.Equal(210, Player.GetComponent<playerEntity>().Maxlife);
        Assert.True(GameObject.Find("Weapon").transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        NoErrors();
    }

    [Fact]
    public void EscapeTogglesTheMenuAndResetWipesEverything()
    {
        MakeProgress();
        Do("quit");
        Do("key Escape");
        Assert.NotNull(GameObject.Find("Menu/uiMenu"));
        Do("key Escape");
        Assert.Null(GameObject.Find("Menu/uiMenu"));
        Do("key Escape", "button Menu/uiMenu/Reset", "wait 0.3");
        // After Reset the key no longer exists, so it reads the "null" default.
        Assert.Equal("null", State("StateBuild"));
        Assert.Null(GameObject.Find("Menu/uiMenu"));
        Assert.Equal("Village", EngineHost.SceneName);
        Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
        // Reset also puts the player at the origin with 5000 Wood and drops the unlocks and
        // learned skills.
        Assert.Equal(5000, Bag("Wood"));
        Assert.False(Player.GetComponent<playerInventory>().GetUnlockBuild("BuildWeapon"));
        Assert.Null(Player.GetComponent<playerEntity>().allSpell[0].ListSpell[3]);
        Assert.Null(Player.transform.GetChild(2).GetComponent<playerBoots>().boots[0].ListSpell[2]);
        Assert.Equal(200, Player.GetComponent<playerEntity>().Maxlife);
        NoErrors();
    }

    [Fact]
    public void TheMenusQuitButtonSavesAndQuits()
    {
        bool quit = false;
        // The quitting event shows that Quit ends the application, and the prefs file is read from
        // disk to show the save was written.
        Application.quitting += () => quit = true;
        RepairBooth(0);
        Do("key Escape", "button Menu/uiMenu/Quit");
        Assert.True(quit);
        Assert.Contains("BuildWeapon:true", File.ReadAllText(prefs));
    }

    [Fact]
    public void EachSaveStringLoadsBackAndSavesTheSame()
    {
        string empty = "id:nul*level:nul*type:nul*timer:nul";
        // Gear puts the given slot first in group 0 and third in group 2, and leaves every other
        // slot empty. The group picks the gear array and the position picks the ListSpell entry.
        string Gear(string slot) { return string.Join(";", slot, empty, empty, empty) + "-" + string.Join(";", empty, empty, empty, empty) + "-" + string.Join(";", empty, empty, slot, empty); }
        var saved = new System.Collections.Generic.Dictionary<string, string>
        {
            { "StateBuild", "BuildArmor:true;BuildWeapon:false;BuildHelm:true;BuildBoots:false;BuildHotel:true;" },
            { "StateRessource", "Wood:12;Stone:5000;EssenceLife:10000;EssenceWarrior:5000;EssenceHunter:2000;EssenceMage:2000;Gold:3;" },
            { "StateSkill", Gear("id:4*level:2*type:Fire*timer:0") },
            { "StateArmor", Gear("id:0*level:3*type:Ice*timer:0") },
            { "StateHelm", Gear("id:0*level:1*type:Thunder*timer:0") },
            { "StateBoots", Gear("id:0*level:2*type:Neutre*timer:1.5") },
            { "StateHotel", "id:0*level:2*type:Neutre*timer:0;" + empty + ";" + empty + ";id:3*level:1*type:Neutre*timer:0-" + Gear(empty).Substring(0, Gear(empty).LastIndexOf('-')) },
        };
        // The hotel string adds the first two groups of an all-empty Gear after its own first
        // group, so it also has three groups.
        foreach (var pair in saved) PlayerPrefs.SetString(pair.Key, pair.Value);
        World.Start(prefs);
        Assert.Equal(12, Bag("Wood"));
        Assert.Equal(3, Bag("Gold"));
        Assert.True(Player.GetComponent<playerInventory>().GetUnlockBuild("BuildHelm"));
        Assert.Equal(3, Player.GetComponent<playerArmor>().armor[0].ListSpell[0].Level);
        Assert.Equal("Thunder", Player.GetComponent<playerHelm>().helm[2].ListSpell[2].Type);
        Assert.Equal(1.5f, Player.transform.GetChild(2).GetComponent<playerBoots>().boots[0].ListSpell[0].Timer);
        var hero = Player.GetComponent<playerEntity>();
        // The hotel upgrade at level 2 gives 220 max life, 10 more than the 210 at level 1.
        Assert.Equal((220, 10f), (hero.Maxlife, hero.CollectUpgrade));
        Do("quit");
        // After quitting, each key must hold exactly the string that was loaded, including the 1.5
        // timer.
        foreach (var pair in saved) Assert.Equal(pair.Value, PlayerPrefs.GetString(pair.Key, "null"));
        NoErrors();
    }
}
