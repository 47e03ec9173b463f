/*
 * Checks that the role keys set the active spell book and the role held by the entity, the armor,
 * the helm and the boots, which sit on the player's third child.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class RoleTests : GameTest
{
    static void AssertRole(int role)
    {
        Transform bar = GameObject.Find("UiPlayer/SpellBar").transform;
        // Only the book at index role is active, and the other two are hidden.
        Assert.Equal(new[] { 0, 1, 2 }.Select(i => i == role), new[] { 0, 1, 2 }.Select(i => bar.GetChild(i).gameObject.activeSelf));
        Assert.Equal(role, Player.GetComponent<playerEntity>().ChooseRole);
        Assert.Equal(role, Player.GetComponent<playerArmor>().ClassChoose);
        Assert.Equal(role, Player.GetComponent<playerHelm>().ClassChoose);
        Assert.Equal(role, Player.transform.GetChild(2).GetComponent<playerBoots>().ClassChoose);
    }

    [Fact]
    public void NumberKeysSwitchTheRoleItsBookAndItsGearSets()
    {
        Do("key Alpha2");
        AssertRole(1);
        Assert.True(Player.GetComponent<playerEntity>().classSound.isPlaying);
        Do("key Alpha3");
        AssertRole(2);
        // DoubleQuote and Quote pick the same roles as Alpha2 and Alpha3, Ampersand picks 0, and
        // when two keys are pressed in a row the last one decides.
        Do("key DoubleQuote");
        AssertRole(1);
        Do("key Quote");
        AssertRole(2);
        Do("key Ampersand");
        AssertRole(0);
        Do("key Alpha2", "key Alpha1");
        AssertRole(0);
    }
}
