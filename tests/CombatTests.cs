/*
 * Each test runs the game through GameRun.Play with a semicolon-separated command script and
 * asserts on the printed text, which echoes each command after "> " and holds the lines of every
 * show. ToGoblin and KillGoblin are shared script prefixes, and tests that cut the output at an
 * echoed command check the state on each side of it.
 */
using System.Linq;
using Xunit;

/// <summary>Melee, magic and range attacks, the attack button, enemy death, XP and weapons (jobs 9 to 12, 15, 22, 29).</summary>
public class CombatTests
{
    /// <summary>
    /// Joins, holds the joystick right for 3.5 s and waits 1 s; melee hits from here land on the
    /// goblin, whose bar sits just past x 8.
    /// </summary>
    const string ToGoblin = "click Play; wait 0.5; joy 1 0 3.5; wait 1";
    /// <summary>
    /// Seven clicks 0.6 s apart: at 15 damage a hit against the 100 health that the 0.85 bar below
    /// implies, six clicks give 90 and the seventh 105, the first to kill.
    /// </summary>
    static readonly string KillGoblin = ToGoblin + string.Concat(Enumerable.Repeat("; click AttackButton; wait 0.6", 7));

    [Fact]
    public void MeleeDealsStrengthPlusFivePerLevelInTheLookDirection()
    {
        string output = GameRun.Play(ToGoblin + "; click AttackButton; show Goblin(Clone)");
        Assert.Contains("Attacked enemy 15", output);
        // The dot after 8 is unescaped and matches any character; 0.85 is 85 of 100 health left
        // after the 15 damage.
        Assert.Matches("HealthBarFill at \\(8.[0-9]+, 1\\) scale \\(0.85, 1\\)", output);
    }

    [Fact]
    public void MagicProjectileDealsMagicalDamageWithIntelligence()
    {
        string output = GameRun.Play(GameRun.Pick("mage") + "; joy 1 0 1.5; click MagicButton; wait 2; show Goblin(Clone)");
        Assert.Contains("magic damage amount 20", output);
        // Scale 0.8 is the 20 magical damage taken from 100.
        Assert.Contains("MagicBarFill at (10, 1) scale (0.8, 1)", output);
    }

    [Fact]
    public void ArrowHitsTheNearestEnemyInRadiusAndNothingHappensWithoutOne()
    {
        // The second shot locks on at the edge of the radius, then the hero walks out of it before the arrow leaves.
        string output = GameRun.Play(GameRun.Pick("range") + "; click RangeButton; wait 1; joy 1 0 0.15; click RangeButton; joy -1 0 0.5; wait 1; joy 1 0 1.5; show LockIndicator; click RangeButton; wait 1; show Goblin(Clone)");
        // Cut at the last walk, so the two early shots, which must hit nothing, are checked apart
        // from the third.
        string beforeWalking = output.Substring(0, output.IndexOf("> joy 1 0 1.5"));
        Assert.DoesNotContain("Enemy Takes Damage", beforeWalking);
        Assert.DoesNotContain("Exception", output);
        output.Shows("LockIndicator", "at (10, 0.62)");
        // 0.9: the third arrow took a tenth of the goblin's health.
        Assert.Contains("HealthBarFill at (10, 1) scale (0.9, 1)", output);
    }

    [Fact]
    public void AttackButtonFollowsTheLook()
    {
        string mage = GameRun.Play(GameRun.Pick("mage") + "; show Canvas");
        mage.Shows("AttackButton", "(inactive)");
        Assert.DoesNotContain("inactive", mage.Shown("MagicButton"));
        string unmatched = GameRun.Play("click Play; wait 0.5; show Canvas");
        Assert.DoesNotContain("inactive", unmatched.Shown("AttackButton"));
        unmatched.Shows("RangeButton", "(inactive)");
    }

    [Fact]
    public void DeadEnemyDropsLootRewardsTheKillerAndRespawnsWithItsLevel()
    {
        // After the kill the hero walks 3 s left and the script waits 36 s before the goblin is
        // shown again.
        string output = GameRun.Play(KillGoblin + "; wait 1; show KillCount; show XPSlider; show applePickup(Clone); joy -1 0 3; wait 36; show Goblin(Clone)");
        output.Shows("KillCount", "text \"1\"");
        output.Shows("XPSlider", "slider 0.05");
        // The apple drops at 8.17, where the goblin stopped to fight.
        Assert.Contains("applePickup(Clone) at (8.17, 0)", output);
        Assert.Contains("Found enemy prefab for Goblin(Clone)", output);
        Assert.Contains("Goblin(Clone) at (10, 0)", output);
        Assert.Contains("LevelText at (10, 1) text \"1\"", output);
    }

    [Fact]
    public void KillingTheOgreGivesALevelUp()
    {
        string output = GameRun.Play(GameRun.Pick("range") + "; click StrengthPlus; click StrengthPlus; click StrengthPlus; joy -1 0 5; joy 0 -1 2.5"
            + string.Concat(Enumerable.Repeat("; click RangeButton; wait 0.6", 24)) + "; wait 1; show Canvas; click HealthPlus; show StatHealth");
        output.Shows("Level", "text \"2\"");
        output.Shows("Points", "text \"3\"");
        output.Shows("StatHealth", "text \"110\"");
        Assert.DoesNotContain("inactive", output.Shown("LevelUpText"));
        output.Shows("XP", "text \"100\"");
        output.Shows("XPSlider", "slider 0.01");
    }

    [Fact]
    public void MEquipsTheBowAndTheAttackButtonTheSword()
    {
        string output = GameRun.Play("click Play; wait 0.5; key M; show Character; click AttackButton; show Character");
        // The echoed command splits the output into what was shown before the click and after it.
        int split = output.IndexOf("> click AttackButton");
        output.Substring(0, split).Shows("Character", "{\"Weapon\":\"Bow.16\",\"WeaponType\":3}");
        output.Substring(split).Shows("Character", "{\"Weapon\":\"MeleeWeapon1H.78\",\"WeaponType\":0}");
    }
}
