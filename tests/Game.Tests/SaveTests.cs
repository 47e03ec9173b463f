using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
    static string State(string key) { return PlayerPrefs.GetString(key, "null"); }

    /// <summary>Repairs and buys in two booths and the hotel.</summary>
    static void MakeProgress()
    {
        RepairBooth(0);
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
        Assert.Equal(12, State("StateHelm").Split('-', ';').Length);

        World.Start(prefs);
        Do("wait 0.3");
        var inventory = Player.GetComponent<playerInventory>();
        Assert.True(inventory.GetUnlockBuild("BuildWeapon"));
        Assert.False(inventory.GetUnlockBuild("BuildArmor"));
        Assert.Equal(wood, Bag("Wood"));
        Assert.Equal(2, Player.GetComponent<playerEntity>().allSpell[0].ListSpell[3].Level);
        Assert.Null(Player.GetComponent<playerEntity>().allSpell[0].ListSpell[0]);
        Assert.Equal(1, Player.transform.GetChild(2).GetComponent<playerBoots>().boots[0].ListSpell[2].Level);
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
        Assert.Equal("null", State("StateBuild"));
        Assert.Null(GameObject.Find("Menu/uiMenu"));
        Assert.Equal("Village", EngineHost.SceneName);
        Assert.Equal(new Vector3(0, 0, 0), Player.transform.position);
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
        Application.quitting += () => quit = true;
        RepairBooth(0);
        Do("key Escape", "button Menu/uiMenu/Quit");
        Assert.True(quit);
        Assert.Contains("BuildWeapon:true", File.ReadAllText(prefs));
    }
}
