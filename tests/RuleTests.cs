/*
 * Tests build the game's classes directly on the stubbed UnityEngine, set only the fields a rule
 * reads, and call one method each, with no game run or printed output.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>The rules the jobs rest on, called on the game's own classes.</summary>
public class RuleTests
{
    [Fact]
    public void LevelsDoubleTheXpAtEachEdge()
    {
        var player = new playerNetwork();
        // Level edges fall after 100 and 200: XP 100 is still level 1 and 101 is level 2.
        Assert.Equal(new[] { 1, 1, 2, 2, 3 }, new[] { 0, 100, 101, 200, 201 }.Select(player.GetLevelByXp));
        Assert.Equal(new[] { 100, 100, 400 }, new[] { 0, 1, 3 }.Select(player.GetXpForLevel));
        player.XP = 0;
        Assert.Equal(0f, player.XpSliderVal);
        player.XP = 150;
        // XP 150 lies in level 2, which starts after 100 and spans 100 more, so the slider is 50 /
        // 100 = 0.5.
        Assert.Equal(0.5f, player.XpSliderVal);
    }

    [Fact]
    public void JoystickStopsWhenDraggedBackToTheMiddle()
    {
        var stick = new GameObject("stick").AddComponent<joystick>();
        stick.maxDist = 100;
        stick.joyBG = (RectTransform)new GameObject("bg", typeof(RectTransform)).transform;
        stick.joyStick = (RectTransform)new GameObject("handle", typeof(RectTransform)).transform;
        stick.pointerDown(new PointerEventData());
        stick.onDrag(new PointerEventData { position = new Vector2(100, 0) });
        Assert.Equal(new Vector2(1, 0), stick.input);
        // A drag to 5 of the maximum distance of 100 counts as the middle and gives no input.
        stick.onDrag(new PointerEventData { position = new Vector2(5, 0) });
        Assert.Equal(Vector2.zero, stick.input);
    }

    [Fact]
    public void UnknownStatIsWorthNothing()
    {
        var stats = new StatManager { stats = new List<StatInfo> { new StatInfo { name = "strength", baseValue = 10 } } };
        Assert.Equal(0, stats.GetEffectiveValue("luck"));
    }

    [Fact]
    public void LootFallsBackToTheFirstEntryWhenNoRollHits()
    {
        GameObject first = new GameObject("first"), second = new GameObject("second");
        // Both probabilities are 0, so no roll can pick an entry.
        var game = new GameManager { lootDatas = new List<LootData> { new LootData { prefab = first, spawnProbability = 0 }, new LootData { prefab = second, spawnProbability = 0 } } };
        Assert.Same(first, game.GetRandomLoot());
    }

    [Fact]
    public void EnemyHealthBarIgnoresZeroMaximumAndStopsAtEmpty()
    {
        var go = new GameObject("bar");
        // The object is inactive while the fill is given a width of 2, and is activated after.
        go.SetActive(false);
        var bar = go.AddComponent<SpriteHealthBar>();
        bar.healthBarFill = new GameObject("fill").transform;
        bar.healthBarFill.localScale = new Vector3(2, 1, 1);
        go.SetActive(true);
        bar.SetHealth(50, 100);
        bar.SetHealth(10, 0);
        // 50 of 100 halves the width of 2 to 1, and the zero maximum leaves it there.
        Assert.Equal(1f, bar.healthBarFill.localScale.x);
        bar.SetHealth(-30, 100);
        // Negative health gives 0, not a negative width.
        Assert.Equal(0f, bar.healthBarFill.localScale.x);
    }

    [Fact]
    public void EnemyLevelSetsHealthAndDamage()
    {
        var enemy = new enemyScript();
        enemy.SetLevel(5);
        Assert.Equal(110f, enemy.maxHealth);
        Assert.Equal(110, enemy.health);
        Assert.Equal(110, enemy.magicalHealth);
        Assert.Equal(16, enemy.enemyAttackDamage);
    }

    [Fact]
    public void ItemsAreNotWastedAtFullHealth()
    {
        var apple = ScriptableObject.CreateInstance<item>();
        var inventory = new InventoryManager { pnet = new GameObject("player").AddComponent<playerNetwork>() };
        // The new player is at full health, so the apple is kept and UseItem returns false.
        Assert.False(inventory.UseItem(apple));
        inventory.pnet.health = 50;
        Assert.True(inventory.UseItem(apple));
        Assert.Equal(60, inventory.pnet.health);
    }

    [Fact]
    public void PopUpStaysOnTheItemBeingFarmed()
    {
        FarmItem farmed = new FarmItem(), other = new FarmItem();
        var farm = new FarmManager { farmingItem = farmed, activeItem = farmed };
        // Farming is under way on farmed, so the pop-up does not move to other.
        farm.ShowPopUp(other);
        Assert.Same(farmed, farm.activeItem);
    }

    [Fact]
    public void CompletingAQuestThatIsNotActiveGivesNothing()
    {
        var player = new playerNetwork { completedQuests = new List<string>(), currentQuest = ScriptableObject.CreateInstance<QuestScriptable>() };
        // A fresh quest object that is not currentQuest.
        player.CompleteQuest(ScriptableObject.CreateInstance<QuestScriptable>());
        Assert.Empty(player.completedQuests);
        Assert.Equal(0, player.playerCoin);
    }
}
