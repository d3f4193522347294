/*
 * Tests join through the shared Join script, or through ToGoblin, which then walks 3.5 s right
 * towards the first goblin. They check spawning, movement, the goblins' chase and attack, death
 * and respawn, the cave and teleporter, and the effects, reading printed shows and log lines.
 */
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Joining, the world, moving, the enemies' AI, death, places and effects (jobs 6 to 8, 13, 14, 24, 28).</summary>
public class WorldTests
{
    const string Join = "click Play; wait 0.5";
    const string ToGoblin = Join + "; joy 1 0 3.5";

    [Fact]
    public void JoiningSpawnsTheLocalPlayerWithNameLookAndCamera()
    {
        string output = GameRun.Play(GameRun.Pick("range") + "; joy 1 0 1; wait 3; show Player(Clone); show Camera");
        output.Shows("PlayerName", "text \"Tester\"");
        output.Shows("Character", "\"Weapon\":\"Bow.16\"");
        // One second of walking right moves the hero 2 units, and the camera follows to (2, 0).
        output.Shows("Camera", "at (2, 0)");
        Assert.Contains("Chat has authorized", output);
        Assert.DoesNotContain("Exception", output);
    }

    [Fact]
    public void ServerSpawnsEnemiesLootAndFarmItems()
    {
        string output = GameRun.Play(Join + "; show Goblin(Clone); show Ogre(Clone); show applePickup(Clone); show AppleTree(Clone)");
        // Two goblins, at (10, 0) and (10, 3), each with its level shown one unit above it.
        Assert.Matches("Goblin\\(Clone\\) at \\(10, 0\\)(.|\n)*LevelText at \\(10, 1\\) text \"[1-9]\"", output);
        Assert.Matches("Goblin\\(Clone\\) at \\(10, 3\\)(.|\n)*LevelText at \\(10, 4\\) text \"[1-9]\"", output);
        output.Shows("LevelText", "text \"65\"");
        Assert.Contains("applePickup(Clone) at (-3, 0)", output);
        Assert.Contains("applePickup(Clone) at (-3, -2)", output);
        output.Shows("AppleTree(Clone)", "at (0, -3)");
    }

    [Fact]
    public void JoystickMovesAndTurnsThePlayer()
    {
        string output = GameRun.Play(Join + "; joy -1 0 1; show Player(Clone)");
        // A second of joystick left moves 2 units, the same speed as walking right.
        output.Shows("Player(Clone)", "at (-2, 0)");
        Assert.DoesNotContain("inactive", output.Shown("Left"));
        output.Shows("Front", "(inactive)");
        output.Shows("Character", "state 0");
    }

    [Fact]
    public void GoblinChasesAttacksAndAnimates()
    {
        string output = GameRun.Play(ToGoblin + "; wait 3; show Goblin(Clone); show HealthText");
        Assert.Contains("Updating enemy animation Side_Walk", output);
        // The goblin stops at 8.17, short of the hero, and attacks from there.
        Assert.Contains("Goblin(Clone) at (8.17, 0)", output);
        Assert.Contains("Skeleton at (8.17, 0) animation Side_Attack", output);
        // In 3 s of attacks the hero loses 11 health.
        output.Shows("HealthText", "text \"89/100\"");
    }

    [Fact]
    public void PlayerDiesAndRespawnsWithFullHealth()
    {
        string output = GameRun.Play(ToGoblin + "; wait 16; joy -1 0 1; show Player(Clone); wait 4; show Player(Clone)");
        Assert.Single(Regex.Matches(output, "Death called"));
        Assert.Single(Regex.Matches(output, "Respawning"));
        // After dying, the hero stays at (7, 0) with no weapon, in state 2.
        Assert.Contains("Player(Clone) at (7, 0)\n  Character at (7, 0) look {\"Weapon\":null,\"WeaponType\":0} state 2", output);
        Assert.Contains("Respawning", output);
        // The respawn point is (0, 0) or (0, -1).
        Assert.Matches("Player\\(Clone\\) at \\(0, (0|-1)\\)", output.Shown("Player(Clone)"));
        output.Shows("HealthText", "text \"100/100\"");
    }

    [Fact]
    public void CaveSwapsTheGridsAndTeleporterMovesPlayerAndCamera()
    {
        string output = GameRun.Play(Join + "; joy 0 1 3.5; show OuterGrid; show CaveGrid; joy 0 -1 3.5; show Grid; joy 1 0 3; joy 0 -1 2; show Player(Clone); show Camera");
        // Walking 3.5 s up enters the cave, hiding the outer grid and showing the cave grid;
        // walking back down shows the outer grid again.
        Assert.Contains("OuterGrid (inactive)", output);
        Assert.Contains("CaveGrid at", output);
        output.Shows("OuterGrid", "at (0, 0)");
        // The teleporter puts the hero at x -12 and y 7, and the camera follows to y 7 or 8.
        Assert.Matches("at \\(-12, 7", output.Shown("Player(Clone)"));
        Assert.Matches("at \\(-12, [78]", output.Shown("Camera"));
    }

    [Fact]
    public void HitEffectsGoAwayAndWaterScrolls()
    {
        string output = GameRun.Play(ToGoblin + "; wait 3; show Player(Clone); joy -1 0 6; wait 6; show Player(Clone); show Water; wait 2; show Water");
        Assert.Contains("DamageEffect(Clone)", output);
        // No damage effect remains after the hero has walked away and waited.
        Assert.DoesNotContain("DamageEffect(Clone)", output.Substring(output.LastIndexOf("> show Player(Clone)")));
        // 2 s and the show's own frame: 101 frames of 0.02 s, at half a unit a second.
        var offsets = Regex.Matches(output, "Water at .* offset ([0-9.]+)");
        // The precision argument 2 compares to two decimal places.
        Assert.Equal(1.01, double.Parse(offsets[1].Groups[1].Value) - double.Parse(offsets[0].Groups[1].Value), 2);
    }
}
