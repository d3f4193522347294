/*
 * Tests start the game with or without an account argument, then click through sign-in, the menu,
 * the look scene and the in-game menu, reading the result from printed shows.
 */
using Xunit;

/// <summary>Sign-in, menu, looks and leaving the game (jobs 1 to 5 and 26).</summary>
public class MenuTests
{
    [Fact]
    public void SignInOpensTheMenuAndARefusalStaysOnLogin()
    {
        GameRun.Play("show UserName").Shows("UserName", "text \"Tester\"");
        // A null account passes no argument, which the game treats as a refused sign-in.
        string refused = GameRun.Play("wait 1; show GplayText; show UserName", account: null);
        refused.Shows("GplayText", "text \"Sign-in failed\"");
        Assert.Contains("no object named UserName", refused);
    }

    [Fact]
    public void MenuButtonsLoadTheirScenes()
    {
        // Logout leads back to the login scene, where GplayText reads "Signing in...".
        string output = GameRun.Play("click Character; show Preview; click Done; wait 0.1; click Logout; show GplayText; wait 0.1; click Play; wait 0.5; show PlayerName");
        Assert.Contains("Preview at", output);
        output.Shows("GplayText", "Signing in...");
        output.Shows("PlayerName", "text \"Tester\"");
    }

    [Fact]
    public void PresetChangesThePreviewAndIsThereWhenTheSceneOpensAgain()
    {
        string output = GameRun.Play("click Character; wait 0.1; click rangePreset; show Preview; click Done; wait 0.1; click Character; wait 0.1; show Preview");
        // Split yields one more piece than there are matches, so this counts the look string
        // twice: once after the pick and once when the scene reopens.
        Assert.Equal(2, output.Split("look {\"Weapon\":\"Bow.16\",\"WeaponType\":3}").Length - 1);
        Assert.Contains("Save Completed Firestore", output);
    }

    [Fact]
    public void DoneTakesThePreviewLookIntoTheGame() =>
        GameRun.Play(GameRun.Pick("mage") + "; show Character").Shows("Character", "\"Weapon\":\"MeleeWeapon1H.52\"");

    [Fact]
    public void SwitcherShowsOnlyTheChosenCharacter()
    {
        string output = GameRun.Play("click Character; click ShowArcher; show CharSelection");
        output.Shows("Warrior", "(inactive)");
        Assert.DoesNotContain("inactive", output.Shown("Archer"));
    }

    [Fact]
    public void MenuButtonInGameGoesBackToLogin()
    {
        // After MenuButton the player object is gone and, 0.2 s later, sign-in has shown the name
        // again.
        string output = GameRun.Play("click Play; wait 0.5; click MenuButton; show GplayText; show Player(Clone); wait 0.2; show UserName");
        output.Shows("GplayText", "Signing in...");
        Assert.Contains("no object named Player(Clone)", output);
        output.Shows("UserName", "Tester");
    }
}
