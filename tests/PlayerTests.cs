/*
 * Tests join, drive the hero with the joystick and clicks, and check quests, chat, stats, saved
 * data and the health and armor bars from the printed shows. ToNpc is the walk from the spawn to
 * the quest giver, used twice in the quest test.
 */
using Xunit;

/// <summary>Quests, chat, stats, saved data and bars (jobs 19 to 21, 23, 27).</summary>
public class PlayerTests
{
    const string Join = "click Play; wait 0.5";
    const string ToNpc = "joy -1 0.5 3";

    [Fact]
    public void NpcGivesTheQuestTheChestCompletesItAndTheNextQuestFollows()
    {
        string output = GameRun.Play(Join + "; " + ToNpc + "; wait 3; click Next; wait 3; click Next; show QuestText; joy 1 -0.5 3; joy 0 1 5.5; show Canvas; wait 10; show QuestPanel; joy 0 -1 5; " + ToNpc + "; wait 3; show NpcText");
        Assert.Contains("text \"Find the cave chest\"", output);
        Assert.Contains("QuestText at (0, 11) text \"Quest Completed! Found 1000 coins from Cave-Chest\"", output);
        Assert.Contains("Coins at (0, 11) text \"1000\"", output);
        output.Shows("QuestPanel", "(inactive)");
        output.Shows("NpcText", "text \"You found it, well done!\"");
    }

    [Fact]
    public void ChatSendsOnReturnAndButtonIgnoresBlankAndKeepsAngleBrackets()
    {
        string output = GameRun.Play(Join + "; type ChatInput hello <b>; key Return; type ChatInput  ; key Return; type ChatInput hi; click SendButton; show ChatPanel");
        // The "<b>" typed first comes back with a zero-width space after "<", the spaces-only
        // message adds nothing, and the input is empty after sending.
        Assert.Contains("ChatText at (0, 0) text \"\nhello <\u200Bb>\nTester: hi\"\n  ChatInput at (0, 0) input \"\"", output);
    }

    [Fact]
    public void StatPointsRaiseDamageHealthAndArmorAndCanBeTakenBack()
    {
        string output = GameRun.Play(Join + "; click StrengthPlus; click HealthPlus; click DefencePlus; click DefencePlus; show Canvas; joy 1 0 3.5; wait 1; click AttackButton; click StrengthMinus; show Points; show StatStrength");
        // Three points go on Strength, Health and Defence, so the fourth click finds none left;
        // StrengthMinus later returns one, leaving 1.
        Assert.Contains("DefencePlus is not interactable", output);
        Assert.Contains("StatStrength at (0, 0) text \"15\"", output);
        // Maximum health rises to 110 but current health stays at 100.
        Assert.Contains("HealthSlider at (0, 0) slider 100 of 0..110", output);
        // The armor slider starts at the health maximum of 110; a value of 110 means no armor yet.
        Assert.Contains("ArmorSlider at (0, 0) slider 110 of 110..120", output);
        // Melee is strength plus 5 at level 1: 15 + 5 = 20, against 15 with the starting strength
        // of 10.
        Assert.Contains("Attacked enemy 20", output);
        output.Shows("Points", "text \"1\"");
        output.Shows("StatStrength", "text \"10\"");
    }

    [Fact]
    public void SavedDataComesBackWhenJoiningAgain()
    {
        string output = GameRun.Play(Join + "; click CoinButton; click HealthPlus; click StrengthPlus; drag Slot6 Dropper; wait 0.5; click MenuButton; wait 0.3; " + Join + "; joy 1 0 3.5; wait 1; click AttackButton; show Canvas; show Grid");
        Assert.Contains("Found previous Data to load", output);
        output.Shows("Coins", "text \"100\"");
        output.Shows("StatHealth", "text \"110\"");
        output.Shows("HealthSlider", "slider 110 of 0..110");
        Assert.Contains("Attacked enemy 20", output);
        // Slot6, dropped before leaving, is still empty after joining again.
        Assert.EndsWith("Slot5 at (7, 0)\n    Item(Clone) at (7, 0) sprite potion fill 1\n  Slot6 at (7, 0)\n", output);
    }

    [Fact]
    public void BarsShowHealthAndArmorAboveIt()
    {
        string output = GameRun.Play(Join + "; click DefencePlus; show HealthSlider; show ArmorSlider; joy 1 0 3.5; wait 20; show HealthSlider; show ArmorSlider");
        Assert.Contains("HealthText at (0, 0) text \"100/100\"", output);
        Assert.Contains("ArmorText at (0, 0) text \"0/10\"", output);
        output.Shows("HealthText", "text \"100/100\"");
        output.Shows("ArmorText", "text \"10/10\"");
    }
}
