/*
 * Tests join with the shared Join script, act on the inventory, pickups, farm tree and coin
 * button, and check the printed shows; in a Grid show, slots are indented two spaces and their
 * items four.
 */
using Xunit;

/// <summary>Loot, the inventory, farming and coins (jobs 16 to 18 and 25).</summary>
public class ItemTests
{
    const string Join = "click Play; wait 0.5";

    [Fact]
    public void WalkingOverLootPutsItInTheInventory()
    {
        // Walking 1.5 s left reaches the apple at (-3, 0) only; the one at (-3, -2) stays on the
        // ground.
        string output = GameRun.Play(Join + "; joy -1 0 1.5; show Grid; show applePickup(Clone)");
        Assert.Contains("Slot4 at (-3, 0)\n    Item(Clone) at (-3, 0) sprite apple", output);
        Assert.DoesNotContain("applePickup(Clone) at (-3, 0)", output);
        Assert.Contains("applePickup(Clone) at (-3, -2)", output);
    }

    [Fact]
    public void InventoryStartsFilledHealsOnlyWhenHurtMovesAndDrops()
    {
        string output = GameRun.Play(Join + "; tap Slot6; show Slot6; drag Slot5 Slot1; show Grid; drag Slot1 Dropper; wait 0.5; show Grid; show potionPickup(Clone)"
            + "; joy 1 0 3.5; wait 3; joy -1 0 3; show HealthText; tap Slot6; show HealthText; show Slot6");
        // At full health, tapping the apple leaves it in Slot6.
        Assert.Contains("Slot6 at (0, 0)\n  Item(Clone) at (0, 0) sprite apple", output);
        Assert.Contains("Slot1 at (0, 0)\n    Item(Clone) at (0, 0) sprite potion", output);
        Assert.Contains("Slot5 at (0, 0)\n  Slot6", output);
        Assert.Contains("potionPickup(Clone) at (0.85, 0.6)", output);
        // Searched after the first joy, so the earlier full-health tap is skipped.
        int heal = output.IndexOf("> tap Slot6", output.IndexOf("> joy"));
        output.Substring(0, heal).Shows("HealthText", "text \"89/100\"");
        // The apple lifts health by 10, from 89 to 99.
        output.Substring(heal).Shows("HealthText", "text \"99/100\"");
        // The apple was used up, so Slot6 is printed with no item.
        Assert.EndsWith("Slot6 at (1, 0)\n", output);
    }

    [Fact]
    public void FarmingTheTreeGivesItsLoot()
    {
        string output = GameRun.Play(Join + "; joy 0 -1 1; show FarmPopUp; click FarmPopUp; wait 2; show FarmPopUp; wait 3.5; show Grid; show AppleTree(Clone)");
        Assert.Contains("FarmPopUp at (100, 47) button text \"Farm\"", output);
        Assert.Contains("text \"Farming\"\n  Fill at (0, -3) sprite none fill 0.41", output);
        Assert.Contains("Slot4 at (0, -2)\n    Item(Clone) at (0, -2) sprite apple", output);
        // Farming removes the tree.
        Assert.Contains("no object named AppleTree(Clone)", output);
    }

    [Fact]
    public void CoinButtonAddsAHundred() =>
        GameRun.Play(Join + "; click CoinButton; click CoinButton; show Coins").Shows("Coins", "text \"200\"");
}
