// The host's scenes: builds each scene's objects, and the prefabs and assets they use, as the scene and
// prefab files would hold them, with buttons wired as the scenes wire them. Placeholder sprites, no art.
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Assets.HeroEditor4D.Common.Scripts.CharacterScripts;
using Assets.HeroEditor4D.Common.Scripts.Data;
using Assets.HeroEditor4D.Common.Scripts.Enums;
using Mirror;
using Spine.Unity;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The shared assets are built only on the first Build call and kept in static fields. Every later
/// scene load reuses the same prefabs and ScriptableObjects.
/// </summary>
static class Scenes
{
    /// <summary>
    /// Enemy prefabs are put on this layer. The attack and projectile masks are 1 &lt;&lt; 8, which
    /// is 256, so they select only this layer.
    /// </summary>
    const int EnemyLayer = 8;
    static SpriteCollection sprites;
    static List<CharacterDataSO> presets;
    static InventoryItemsCollection items;
    static QuestScriptable[] quests;
    /// <summary>
    /// These are prefabs made in BuildAssets. player becomes the NetworkManager's player prefab,
    /// goblin and ogre are the enemy spawn prefabs, and tree is the farming prefab.
    /// </summary>
    static GameObject player, goblin, ogre, tree;

    public static void Build(string scene)
    {
        // sprites serves as the built-once flag, because BuildAssets assigns it first.
        if (sprites == null) BuildAssets();
        switch (scene)
        {
            case "GameLogin": GameLogin(); break;
            case "MenuScene": MenuScene(); break;
            case "NewCharacter": NewCharacter(); break;
            case "Game": Game(); break;
            // An unknown scene name logs an error and builds no objects.
            default: Debug.LogError("Scene '" + scene + "' couldn't be loaded"); break;
        }
    }

    static void GameLogin()
    {
        var auth = Obj("Auth").AddComponent<gplayAuth>();
        auth.gplayText = Text("GplayText", null, "Signing in...");
        auth.firebaseStatText = Text("FirebaseText", null);
    }

    static void MenuScene()
    {
        var menu = Obj("Menu").AddComponent<MenuSceneScript>();
        menu.usernameUI = Text("UserName", null);
        // Each button calls the menu script's method directly, through its onClick listener.
        Btn("Play", null, menu.LoadGameScene);
        Btn("Character", null, menu.LoadCharacterCreation);
        Btn("Logout", null, menu.LogoutBacktoLogin);
    }

    static void NewCharacter()
    {
        Character4D preview = Character("Preview", null);
        preview.gameObject.AddComponent<ChangeCharacterOnSelection>().character = preview;
        var selection = Obj("Selection").AddComponent<CharacterSelection>();
        selection.predefinedCharacterJsons = presets;
        // This makes one button per preset, named after charName: attackPreset, magePreset and
        // rangePreset. These buttons get no listener here; they are only handed to
        // CharacterSelection.
        selection.predefinedCharacterButtons = presets.Select(p => Btn(p.charName + "Preset", null)).ToList();
        var bridge = Obj("Bridge").AddComponent<CharacterCusomizationBridge>();
        bridge.character = preview;
        Btn("Done", null, bridge.LoadToGame);
        var manager = Obj("CharSelection").AddComponent<CharSelectionManager>();
        // Three entries are made under the manager, and only Warrior, at index 0, starts active.
        var entries = new[] { "Warrior", "Wizard", "Archer" }.Select((n, i) => Obj(n, manager.transform, active: i == 0)).ToArray();
        // characterPrefabs is private, so it is set by reflection. It must be an instance field
        // that can hold a GameObject array.
        Set(manager, "characterPrefabs", entries);
        for (int i = 0; i < entries.Length; i++)
        {
            // The loop variable is copied on each pass. If the lambdas captured i itself, every
            // button would call ChangeCharacter(3), because i ends at 3.
            int index = i;
            Btn("Show" + entries[i].name, null, () => manager.ChangeCharacter(index));
        }
    }

    static void Game()
    {
        var camera = Obj("Camera");
        // MainCamera is the tag that Unity's Camera.main looks for.
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<cameraRPG>().offset = new Vector3(0, 0, 10);

        var network = Obj("NetworkManager");
        var manager = network.AddComponent<NetworkManager>();
        manager.playerPrefab = player;
        network.AddComponent<startClient>().networkManager = manager;

        // Mirror keeps the scene's networked objects disabled until the server spawns them.
        var gameManager = Obj("GameManager", active: false);
        gameManager.AddComponent<NetworkIdentity>();
        var game = gameManager.AddComponent<GameManager>();
        // Goblins spawn at two points, and the ogre at one point with its level set to the range
        // 65 to 66. The goblins' level range keeps EnemySpawnEntry's defaults.
        game.enemySpawns = new List<EnemySpawnEntry>
        {
            new EnemySpawnEntry { spawnParent = Points("GoblinSpawns", (10, 0), (10, 3)), prefab = goblin },
            new EnemySpawnEntry { spawnParent = Points("OgreSpawns", (-10, -12)), prefab = ogre, minEnemyLevel = 65, maxEnemyLevel = 66 }
        };
        game.LootSpawnPointsParent = Points("LootPoints", (-3, 0), (-3, -2));
        game.spawnPointsPlayer = Points("PlayerSpawns", (0, 0), (0, -1));
        // One loot entry is made per item, in the same order, copying type, image, prefab and
        // probability. With five items this gives five entries.
        game.lootDatas = items.items.Select(i => new LootData { type = i.type, image = i.image, prefab = i.prefab, spawnProbability = i.spawnProbability }).ToList();
        game.inventoryItems = items;

        // Like GameManager, this starts disabled and carries a NetworkIdentity.
        var farming = Obj("FarmingManager", active: false);
        farming.AddComponent<NetworkIdentity>();
        farming.AddComponent<FarmingManager>().farmingPoints = new List<FarmingSpawnPoints>
        {
            new FarmingSpawnPoints { pointsParent = Points("FarmPoints", (0, -3)), prefab = tree }
        };

        var hud = Obj("HUD");
        var npc = Obj("NPC", null, -6, 3);
        // The NPC's collider is a trigger, so the player can walk into it rather than be blocked.
        npc.AddComponent<Collider2D>().isTrigger = true;
        var talk = npc.AddComponent<npcScript>();
        talk.textspeed = 0.05f;
        talk.questData = quests;
        talk.npcPanel = Obj("NpcPanel", hud.transform, active: false);
        talk.npcText = Text("NpcText", talk.npcPanel.transform);
        talk.textBtn = Btn("Next", talk.npcPanel.transform, talk.NextLine).gameObject;
        // The Next button starts inactive inside an already inactive panel. It stays hidden when
        // the panel is shown until something activates the button itself.
        talk.textBtn.SetActive(false);

        var chest = Obj("Chest", null, 0, 11);
        chest.AddComponent<Collider2D>().isTrigger = true;
        var action = chest.AddComponent<QuestAction>();
        // The chest is tied to the first quest, FindTheChest.
        action.questData = quests[0];
        // OnComplete gets an event with no listeners, so that invoking it finds an object rather
        // than null.
        action.OnComplete = new UnityEvent();

        var teleporter = Obj("Teleporter", null, 6, -4);
        teleporter.AddComponent<Collider2D>().isTrigger = true;
        // The teleport target is a root object at (-12, 8).
        teleporter.AddComponent<teleporter>().teleportLocation = Obj("TeleportTarget", null, -12, 8).transform;

        // The cave trigger has radius 3 around (0, 10). The chest at (0, 11) is 1 unit away, so it
        // lies inside the trigger.
        var cave = Obj("Cave", null, 0, 10);
        var caveTrigger = cave.AddComponent<Collider2D>();
        caveTrigger.isTrigger = true;
        caveTrigger.radius = 3;
        var room = cave.AddComponent<roomChecker>();
        room.outerGrid = Obj("OuterGrid");
        // The outer grid starts active and the cave grid starts inactive.
        room.caveGrid = Obj("CaveGrid", active: false);

        var water = Obj("Water", null, 8, -8);
        // The water uses one material, and show lists that material's offsets.
        water.AddComponent<MeshRenderer>().materials = new[] { new Material { name = "Water" } };
        water.AddComponent<UVscroll>();

        var stick = Obj("Joystick", hud.transform).AddComponent<joystick>();
        // The joy command multiplies its direction by this value, so a direction of 1 reaches 50.
        stick.maxDist = 50;
        stick.joyBG = Rect("JoystickBackground", stick.transform);
        // The handle is a child of the background's RectTransform.
        stick.joyStick = Rect("JoystickHandle", stick.joyBG);
    }

    static void BuildAssets()
    {
        sprites = ScriptableObject.CreateInstance<SpriteCollection>();
        presets = new List<CharacterDataSO>
        {
            Preset("attack", sprites.MeleeWeapon1H[78], EquipmentPart.MeleeWeapon1H),
            Preset("mage", sprites.MeleeWeapon1H[52], EquipmentPart.MeleeWeapon1H),
            Preset("range", sprites.Bow[16], EquipmentPart.Bow)
        };
        items = ScriptableObject.CreateInstance<InventoryItemsCollection>();
        // Each Item call takes a type, the health it restores and a spawn probability. For
        // example, apple restores 10 health with probability 50.
        items.items = new[] { Item("apple", 10, 50), Item("potion", 35, 30), Item("potion2", 25, 20), Item("meat", 40, 20), Item("strawberry", 5, 50) };
        quests = new[]
        {
            Quest("FindTheChest", "Find the cave chest", 1000, "Welcome, traveller!", "A chest lies in the cave to the north."),
            Quest("HuntTheOgre", "Hunt the ogre", 500, "You found it, well done!", "An ogre roams the south-west.")
        };
        // This one hit effect is shared by both enemies and the player's projectile. It removes
        // itself.
        GameObject hit = Effect("HitEffect", true);
        goblin = Enemy("Goblin", hit);
        ogre = Enemy("Ogre", hit);
        tree = Prefab("AppleTree");
        tree.AddComponent<NetworkIdentity>();
        var treeTrigger = tree.AddComponent<Collider2D>();
        treeTrigger.isTrigger = true;
        // A player within radius 1 of the tree is inside its trigger.
        treeTrigger.radius = 1;
        var farmItem = tree.AddComponent<FarmItem>();
        farmItem.farmingTime = 5;
        // The drop is named by type, and "apple" matches the first item.
        farmItem.lootDrop = "apple";
        // The player is built last, because it reads hit, items and presets, which are all made
        // above.
        player = Player(hit);
    }

    static GameObject Player(GameObject hitEffect)
    {
        GameObject root = Prefab("Player");
        root.tag = "Player";
        root.AddComponent<NetworkIdentity>();
        root.AddComponent<Collider2D>();
        var pnet = root.AddComponent<playerNetwork>();
        var attack = root.AddComponent<PlayerAttack>();
        var finder = root.AddComponent<rangeEnemyFinder>();
        var inventory = root.AddComponent<Inventory>();
        var farm = root.AddComponent<FarmManager>();
        var chat = root.AddComponent<playerChat>();
        var weapons = root.AddComponent<characterManager>();
        var looks = root.AddComponent<InGameCharacterMgr>();
        var movement = root.AddComponent<playerMovement>();
        Character4D character = Character("Character", root.transform);
        // The lock indicator starts hidden under the player.
        finder.lockIndicator = Obj("LockIndicator", root.transform, active: false).transform;

        Transform canvas = Obj("Canvas", root.transform).transform;
        pnet.canvas = canvas.gameObject;
        // Bar sets the value to max. Health therefore runs from 0 to 100 and starts at 100, while
        // armor has both ends at 100, so it starts full at 100.
        pnet.healthBar = Bar("HealthSlider", canvas, 0, 100);
        Text("HealthText", pnet.healthBar.transform).gameObject.AddComponent<healthSlider>().slider = pnet.healthBar;
        pnet.armorBar = Bar("ArmorSlider", canvas, 100, 100);
        Text("ArmorText", pnet.armorBar.transform).gameObject.AddComponent<SliderValueText>().slider = pnet.armorBar;
        pnet.txtEnemyKillCount = Text("KillCount", canvas);
        pnet.txtPlayerName = Text("PlayerName", canvas);
        pnet.coinText = Text("Coins", canvas);
        pnet.xpText = Text("XP", canvas);
        pnet.lvlText = Text("Level", canvas);
        // XP runs from 0 to 1 and starts full at 1.
        pnet.xpSlider = Bar("XPSlider", canvas, 0, 1);
        // Ten marks are made, XPMark0 to XPMark9, under the XP slider.
        pnet.xpSliderSlots = Enumerable.Range(0, 10).Select(i => Obj("XPMark" + i, pnet.xpSlider.transform)).ToArray();
        pnet.xpEnableTxt = Text("LevelUpText", canvas, "Level up!");
        // The level-up text starts hidden.
        pnet.xpEnableTxt.gameObject.SetActive(false);
        pnet.questUI = Obj("QuestPanel", canvas, active: false);
        pnet.questText = Text("QuestText", pnet.questUI.transform);
        pnet.questActions = new List<QuestAction>();
        // Both lists start empty instead of null.
        pnet.completedQuests = new List<string>();
        pnet.character = character;
        pnet.characterMan = weapons;
        pnet.inventory = inventory;
        // The heal and damage effects have no vfxScript, so they do not remove themselves; the
        // level-up effect does.
        pnet.healthVfx = Effect("HealEffect", false);
        pnet.damageVfx = Effect("DamageEffect", false);
        pnet.levelUpVfx = Effect("LevelUpEffect", true);
        pnet.projectile = Projectile(hitEffect);
        // The arrow is built as a plain effect, without vfxScript.
        pnet.arrowRange = Effect("Arrow", false);
        pnet.arrowDelay = 0.2f;
        pnet.arrowSpeed = 10;

        var stats = Obj("Stats", canvas).AddComponent<StatManager>();
        // Four stats are given base values and increments. Each gets a text with Plus and Minus
        // buttons under it, and these buttons have no listeners here.
        stats.stats = new List<StatInfo> { Stat("health", 100, 10, canvas), Stat("defence", 0, 10, canvas), Stat("strength", 10, 5, canvas), Stat("intelligence", 5, 5, canvas) };
        stats.availablepointsTXT = Text("Points", stats.transform);

        GameObject panel = Obj("InventoryPanel", canvas);
        Transform grid = Obj("Grid", panel.transform).transform;
        var bag = panel.AddComponent<InventoryManager>();
        bag.pnet = pnet;
        // Six slots are made, Slot1 to Slot6, under Grid.
        bag.inventorySlots = Enumerable.Range(1, 6).Select(i => Obj("Slot" + i, grid).AddComponent<InventorySlot>()).ToArray();
        bag.lootsData = items;
        // The player starts with apple and potion, the first two items.
        bag.startingItems = new List<item> { items.items[0], items.items[1] };
        bag.ItemInventoryPrefab = Prefab("Item");
        bag.ItemInventoryPrefab.AddComponent<ItemInventory>().image = bag.ItemInventoryPrefab.AddComponent<Image>();
        Obj("Dropper", canvas).AddComponent<InventoryDropper>();
        // Inventory and InventoryManager share the slot grid and the item collection.
        inventory.inventorySlotsParent = grid;
        inventory.lootData = items;
        inventory.inventoryManager = bag;

        farm.inventory = bag;
        farm.uiPopUp = Rect("FarmPopUp", canvas);
        farm.uiPopUp.gameObject.AddComponent<Button>();
        farm.uiPopUp.gameObject.AddComponent<TMP_Text>().text = "Farm";
        // The fill image sits under the farm popup, which is a button with a "Farm" label.
        farm.fillupImage = Obj("Fill", farm.uiPopUp).AddComponent<Image>();

        GameObject chatPanel = Obj("ChatPanel", canvas, active: false);
        // chatUI, chatText and inputField are private, so they are set by reflection.
        Set(chat, "chatUI", chatPanel);
        Set(chat, "chatText", Text("ChatText", chatPanel.transform));
        var input = Obj("ChatInput", chatPanel.transform).AddComponent<TMP_InputField>();
        // Ending an edit calls chat.Send with the text. The key Return command in Program triggers
        // this.
        input.onEndEdit.AddListener(chat.Send);
        Set(chat, "inputField", input);
        Btn("SendButton", chatPanel.transform, chat.SendBtn);

        // The buttons are listed in the order melee, magic, range.
        looks.attackBtns = new[]
        {
            Btn("AttackButton", canvas, pnet.OnAttack).gameObject,
            Btn("MagicButton", canvas, pnet.OnMagicAttack).gameObject,
            Btn("RangeButton", canvas, pnet.OnRangeAttack).gameObject
        };
        looks.characterDataScriptable = presets;
        looks.character4D = character;
        Btn("MenuButton", canvas, pnet.GoBackMenu);
        Btn("CoinButton", canvas, pnet.AddCoin);

        attack.statManager = stats;
        attack.pnet = pnet;
        attack.enemyMask = 1 << EnemyLayer;
        attack.attackRange = 1.5f;
        attack.damage = 10;
        attack.projectile = pnet.projectile;
        attack.leftAnim = character.Left.gameObject;
        attack.rightAnim = character.Right.gameObject;
        // Up uses the Back view and down uses the Front view.
        attack.upAnim = character.Back.gameObject;
        attack.downAnim = character.Front.gameObject;
        weapons.character = character;
        // The animation manager is taken from the character's own object.
        weapons.anim = character.AnimationManager;
        weapons.front = character.Front;
        weapons.back = character.Back;
        weapons.left = character.Left;
        weapons.right = character.Right;
        movement.character = character;
        return root;
    }

    static GameObject Enemy(string name, GameObject hitEffect)
    {
        GameObject root = Prefab(name);
        // The enemy layer puts the prefab inside the attack and projectile masks.
        root.layer = EnemyLayer;
        root.AddComponent<NetworkIdentity>();
        root.AddComponent<Rigidbody2D>();
        root.AddComponent<MeshRenderer>();
        root.AddComponent<Collider2D>();
        var enemy = root.AddComponent<enemyScript>();
        enemy.speed = 1.5f;
        enemy.chaseRadius = 4;
        enemy.attackRadius = 1.2f;
        enemy.defScale = Vector3.one;
        enemy.hitVfx = hitEffect;
        // show reports this animation.
        enemy.animator = Obj("Skeleton", root.transform).AddComponent<SkeletonAnimation>();
        // The UI sits one unit above the enemy's root.
        GameObject ui = Obj("UI", root.transform, 0, 1);
        enemy.uiEnemy = ui.transform;
        enemy.healthBar = HealthBar("HealthBar", ui.transform);
        enemy.MagicalhealthBar = HealthBar("MagicBar", ui.transform);
        enemy.enemyName = Obj("Name", ui.transform).AddComponent<TextMesh>();
        enemy.enemyName.text = name;
        enemy.enemyLevel = Obj("LevelText", ui.transform).AddComponent<TextMesh>();
        ui.AddComponent<enemyHealthBar>().enemy = enemy;
        return root;
    }

    static SpriteHealthBar HealthBar(string name, Transform parent)
    {
        var bar = Obj(name, parent).AddComponent<SpriteHealthBar>();
        // The fill is a child of its bar.
        bar.healthBarFill = Obj(name + "Fill", bar.transform).transform;
        return bar;
    }

    static GameObject Projectile(GameObject hitEffect)
    {
        GameObject root = Prefab("MagicBolt");
        root.AddComponent<NetworkIdentity>();
        var bolt = root.AddComponent<RangeProjectile>();
        bolt.speed = 6;
        bolt.lifetime = 2;
        bolt.castRadius = 0.3f;
        // The projectile uses the same mask as the melee attack.
        bolt.isEnemy = 1 << EnemyLayer;
        bolt.hitEffectVfx = hitEffect;
        // OnHit starts with no listeners.
        bolt.OnHit = new UnityEvent<enemyScript>();
        return root;
    }

    static GameObject Effect(string name, bool removesItself)
    {
        GameObject root = Prefab(name);
        // Only effects that remove themselves get vfxScript.
        if (removesItself) root.AddComponent<vfxScript>();
        return root;
    }

    static Character4D Character(string name, Transform parent)
    {
        var character = Obj(name, parent).AddComponent<Character4D>();
        character.gameObject.AddComponent<Animator>();
        character.gameObject.AddComponent<AnimationManager>();
        character.SpriteCollection = sprites;
        character.Front = Obj("Front", character.transform).AddComponent<Character>();
        // Only Front starts active, which matches the default down direction (0, -1) picking Front
        // in SetDirection.
        character.Back = Obj("Back", character.transform, active: false).AddComponent<Character>();
        character.Left = Obj("Left", character.transform, active: false).AddComponent<Character>();
        character.Right = Obj("Right", character.transform, active: false).AddComponent<Character>();
        return character;
    }

    static CharacterDataSO Preset(string name, ItemSprite weapon, EquipmentPart part)
    {
        // Each preset builds its own Look prefab with a character under it, and only the JSON is
        // kept.
        Character4D look = Character("Look", Prefab("Look").transform);
        // All four views are equipped, but ToJson reads only Front.
        foreach (Character view in new[] { look.Front, look.Back, look.Left, look.Right }) view.Equip(weapon, part);
        var preset = ScriptableObject.CreateInstance<CharacterDataSO>();
        // The name and charName are the same, and the preset buttons are named from charName.
        preset.name = preset.charName = name;
        preset.jsonCharData = look.ToJson();
        return preset;
    }

    static item Item(string type, int health, int probability)
    {
        var i = ScriptableObject.CreateInstance<item>();
        i.name = i.type = type;
        i.isUsable = true;
        i.healthIncrease = health;
        i.spawnProbability = probability;
        i.image = new Sprite { name = type };
        // Each pickup prefab is named after its type, for example applePickup.
        i.prefab = Prefab(type + "Pickup");
        i.prefab.AddComponent<NetworkIdentity>();
        var loot = i.prefab.AddComponent<pickup>();
        loot.lootData = i;
        loot.lootType = type;
        loot.pickupDistance = 0.8f;
        return i;
    }

    static QuestScriptable Quest(string name, string title, int reward, params string[] lines)
    {
        var quest = ScriptableObject.CreateInstance<QuestScriptable>();
        quest.name = quest.questName = name;
        quest.questTitle = title;
        quest.rewardAmount = reward;
        quest.questLines = lines;
        return quest;
    }

    static StatInfo Stat(string name, int baseValue, int increment, Transform canvas)
    {
        // The first letter is capitalised, so "health" gives the names StatHealth, HealthPlus and
        // HealthMinus. An empty name would throw at name[0].
        string title = char.ToUpper(name[0]) + name.Substring(1);
        TMP_Text text = Text("Stat" + title, canvas);
        Btn(title + "Plus", text.transform);
        Btn(title + "Minus", text.transform);
        return new StatInfo { name = name, baseValue = baseValue, incrementalValue = increment, statText = text };
    }

    static Transform Points(string name, params (float x, float y)[] points)
    {
        Transform parent = Obj(name).transform;
        // The children are named by index. For example, GoblinSpawns gets GoblinSpawns0 at (10, 0)
        // and GoblinSpawns1 at (10, 3).
        for (int i = 0; i < points.Length; i++) Obj(name + i, parent, points[i].x, points[i].y);
        return parent;
    }

    static GameObject Prefab(string name)
    {
        var root = Obj(name);
        EngineHost.MakePrefab(root);
        return root;
    }

    static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, bool active = true)
    {
        var go = new GameObject(name);
        // false keeps the local values, and a null parent makes a root object. The position is set
        // afterwards, so it is local.
        go.transform.SetParent(parent, false);
        go.transform.localPosition = new Vector3(x, y);
        // An inactive object cannot be reached through Program's Find.
        go.SetActive(active);
        return go;
    }

    static RectTransform Rect(string name, Transform parent)
    {
        // The object is created with a RectTransform and sized 100 by 100.
        var go = new GameObject(name, typeof(RectTransform));
        go.transform.SetParent(parent, false);
        ((RectTransform)go.transform).sizeDelta = new Vector2(100, 100);
        return (RectTransform)go.transform;
    }

    static TMP_Text Text(string name, Transform parent, string text = "")
    {
        var t = Obj(name, parent).AddComponent<TMP_Text>();
        t.text = text;
        return t;
    }

    static Button Btn(string name, Transform parent, UnityAction onClick = null)
    {
        var button = Obj(name, parent).AddComponent<Button>();
        // A null onClick leaves the button with no listener.
        if (onClick != null) button.onClick.AddListener(onClick);
        return button;
    }

    static Slider Bar(string name, Transform parent, float min, float max)
    {
        var slider = Obj(name, parent).AddComponent<Slider>();
        slider.maxValue = max;
        slider.minValue = min;
        // The slider starts at its max.
        slider.value = max;
        return slider;
    }

    /// <summary>Sets a private [SerializeField], as the scene file does.</summary>
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
