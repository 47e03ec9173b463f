/*
 * Checks the starting state: the skill data loaded for each gear kind, the village scene with the
 * player, life bar, camera and menu, and a click that walks the player while the camera follows.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class StartTests : GameTest
{
    [Fact]
    public void SkillDataGivesEachGearItsRecords()
    {
        var data = Of<DataJson>("GestionnaireInstance");
        Assert.Equal(15, data.GetList("Weapon").Count);
        foreach (string stuff in new[] { "Armor", "Helm", "Boots", "Hotel" })
            Assert.Equal(new[] { 0, 1, 2, 3 }, data.GetList(stuff).Select(s => s.KeyMap).OrderBy(k => k));
        SkillJson fire = data.GetList("Weapon").Single(s => s.ClassP == "Hunter" && s.Elem == "Fire");
        Assert.Equal(9, fire.IdSkill);
        Assert.Equal("150,EssenceHunter-50,Wood", fire.Price);
        // An unknown kind gives an empty list.
        Assert.Empty(data.GetList("Shield"));
    }

    [Fact]
    public void StartsInTheVillageWithPlayerUiCameraAndMenu()
    {
        string screen = Do("show");
        Assert.Contains("scene Village", screen);
        Assert.Contains("slider UiPlayer/Life: 200/200", screen);
        Assert.Contains("text UiPlayer/Life/Current: 200", screen);
        Assert.Contains("player Player at (0.0, 0.0, 0.0)", screen);
        Assert.NotNull(GameObject.Find("PlayerCamera"));
        Assert.NotNull(GameObject.Find("Menu"));
        Assert.Equal(5000, Bag("Wood"));
        Transform bar = GameObject.Find("UiPlayer/SpellBar").transform;
        // Only the first spell book is active at the start.
        Assert.Equal(new[] { true, false, false }, new[] { 0, 1, 2 }.Select(i => bar.GetChild(i).gameObject.activeSelf));
        Assert.Equal(0, Player.transform.GetChild(2).GetComponent<playerBoots>().ClassChoose); // LoadGame has run
        NoErrors();
    }

    [Fact]
    public void AClickWalksThePlayerThereAndTheCameraFollows()
    {
        Do("click 10 5", "wait 0.2");
        Assert.True(Player.GetComponent<playerControl>().moveSound.isPlaying);
        // While the player walks, the move sound plays and Animator Etat is 1, and both are reset
        // on arrival.
        Assert.Equal(1, Player.GetComponent<Animator>().GetInteger("Etat"));
        Do("wait 1");
        Assert.Contains("player Player at (10.0, 0.0, 5.0)", Do("show"));
        Vector3 cam = GameObject.Find("PlayerCamera").transform.position;
        // The camera ends at (10, 18, -9), an offset of (0, 18, -14) from the player at (10, 0,
        // 5).
        Assert.Equal(new[] { 10f, 18f, -9f }, new[] { cam.x, cam.y, cam.z });
        Assert.False(Player.GetComponent<playerControl>().moveSound.isPlaying);
        Assert.Equal(0, Player.GetComponent<Animator>().GetInteger("Etat"));
        NoErrors();
    }
}
