/*
 * Drives the player with commands and checks the Animator: the last trigger names the mouse's
 * direction, key Alpha2 sets Etat 0 and Classe 1, and after Weapon slot 3 is bought, key R sets
 * Etat 3.
 */
using UnityEngine;
using Xunit;

public class AnimationTests : GameTest
{
    [Fact]
    public void ThePlayerFacesTheMouseAndCastingHoldsItsState()
    {
        Animator animator = Player.GetComponent<Animator>();
        foreach (var (mouse, facing) in new[] { ("10 0", "Right"), ("0 10", "Up"), ("-10 0", "Left"), ("0 -10", "Down") })
        {
            Do("mouse " + mouse, "wait 0.1");
            Assert.Equal(facing, EngineHost.LastTrigger(animator));
        }
        Do("key Alpha2", "wait 0.1");
        Assert.Equal((0, 1), (animator.GetInteger("Etat"), animator.GetInteger("Classe")));
        Do("key Alpha1");
        RepairBooth(0);
        Do(Buy("Weapon", 3));
        WalkTo(0, 0);
        Do("key R");
        Assert.Equal(3, animator.GetInteger("Etat"));
        // The cast still holds priority 3 at 1.4 s and is over by 1.6 s.
        Do("wait 1.4");
        Assert.Equal(3, Player.GetComponent<animationPlayer>().Prio);
        Do("wait 0.2");
        Assert.Equal(0, animator.GetInteger("Etat"));
        NoErrors();
    }
}
