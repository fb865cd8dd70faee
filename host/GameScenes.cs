// The game's scenes, built in code with the objects and inspector values the scripts use
// (scene files are not written). Buttons call the handlers the scripts offer for them.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using static Build;

static class GameScenes
{
    public static void MainMenu()
    {
        // Every scene builder starts with Common, so each scene is built with its own SaveData and
        // SoundsManager objects.
        Common();
        Add<MyAdManager>("MyAdManager");
        GameObject canvas = Canvas();
        // MainMenuManager and Profiles share the canvas object; the buttons below are wired to
        // their handlers here, and the objects they show or hide are handed to Profiles.
        MainMenuManager menu = canvas.AddComponent<MainMenuManager>();
        Profiles profiles = canvas.AddComponent<Profiles>();
        menu.soundButton = SoundButton(Button("Sound", canvas, menu.TriggerSound));
        profiles.welcomeText = Text("Welcome", canvas);
        // Play, SkillStore and ChangeProfile start inactive while CreateProfile starts active;
        // Profiles holds references to all four.
        profiles.playButtonGO = Button("Play", canvas, menu.PlayButton, false).gameObject;
        profiles.skillStoreGO = Button("SkillStore", canvas, menu.LoadSkillStore, false).gameObject;
        Button("RateUs", canvas, menu.RateUs);
        profiles.createProfileGO = Button("CreateProfile", canvas, profiles.PressCreateProfileButton).gameObject;
        profiles.changeProfileButtonGO = Button("ChangeProfile", canvas, profiles.PressChangeProfileButton, false).gameObject;

        // profileGO and login are the same inactive window; its children keep their own active
        // flags, so ProfileBack shows once the window is activated, while LoginInput and Ok stay
        // hidden until they are set active too.
        GameObject login = profiles.profileGO = Go("ProfileWindow", canvas, false);
        profiles.loginInputFieldGO = Add<InputField>("LoginInput", login, false).gameObject;
        profiles.okButtonGO = Button("Ok", login, profiles.PressOkButton, false).gameObject;
        Button("ProfileBack", login, profiles.PressBackFromProfileWindow);

        GameObject change = profiles.changeProfilesGO = Go("ChangeProfiles", canvas, false);
        // An empty label still makes a child Text with the button's name, which Describe leaves
        // out while its text stays empty.
        profiles.loginNameButtonGO1 = Button("Profile1", change, profiles.PressProfile1, false, "").gameObject;
        profiles.loginNameButtonGO2 = Button("Profile2", change, profiles.PressProfile2, false, "").gameObject;
        profiles.loginNameButtonGO3 = Button("Profile3", change, profiles.PressProfile3, false, "").gameObject;
        profiles.addNewProfileButtonGO = Button("AddProfile", change, profiles.PressAddNewProfile).gameObject;
        profiles.changeLoginInputFieldGO = Add<InputField>("NewProfileInput", change, false).gameObject;
        profiles.changeProfileOkGO = Button("ChangeOk", change, profiles.PressChangeOkButton, false).gameObject;
        profiles.backToMMButtonGO = Button("BackToMenu", change, profiles.PressBackFromChangeProfileWindow).gameObject;
        profiles.backToChangeProfileButtonGO = Button("BackToProfiles", change, profiles.PressBackFromAddProfilesWindow, false).gameObject;
    }

    public static void SelectLevel()
    {
        Common();
        GameObject canvas = Canvas();
        LevelsUI ui = canvas.AddComponent<LevelsUI>();
        ui.statustext = Text("Status", canvas);
        // levelSliderl is a bare Scrollbar named Area, with no child objects.
        ui.levelSliderl = Add<Scrollbar>("Area", canvas);
        Button("Back", canvas, ui.Back);
        Button("Left", canvas, ui.SwipeLeft);
        Button("Right", canvas, ui.SwipeRight);
        ui.buyForest = Button("BuyForest", canvas, ui.BuyForest).gameObject;
        ui.buyIcelnad = Button("BuyIceland", canvas, ui.BuyIceland).gameObject;
        ui.RestoreButton = Button("Restore", canvas, ui.RestorePurchaces).gameObject;
        // One ChooseLevel panel per LevelType, named with Title, which upper-cases the first
        // letter of the enum name.
        foreach (LevelType type in Enum.GetValues(typeof(LevelType)))
        {
            ChooseLevel panel = Add<ChooseLevel>(type.Title(), canvas);
            panel.type = type;
            for (int n = 1; n <= 12; n++)
            {
                // A copy is made on each pass because the for variable n is one variable for the
                // whole loop; a lambda using n would call StartLevel(13) from every button.
                int level = n;
                // Buttons are named 1 to 12 in every panel; where names repeat, a parent/name path
                // picks one, and Describe prints that form when more than one is shown.
                LevelItem item = Button(n.ToString(), panel.gameObject, () => panel.StartLevel(level)).gameObject.AddComponent<LevelItem>();
                item.Lock = Text("Lock", item.gameObject, "locked").gameObject;
                item.Number = Text("Number", item.gameObject, n.ToString()).gameObject;
                panel.levels.Add(item);
            }
        }
    }

    /// <summary>
    /// prices and descriptions are looked up by (int)skill, so their entries follow the order of
    /// the Skills values; a Skills value of 16 or more would throw IndexOutOfRangeException.
    /// </summary>
    static readonly int[] prices = { 20, 60, 120, 20, 60, 120, 30, 60, 90, 120, 200, 300, 50, 100, 0, 0 };
    static readonly string[] descriptions = {
        "health +25", "health +50", "health +100", "armour +25", "armour +50", "armour +100",
        "fire rate +2", "fire rate +3", "fire rate +6", "fire rate +8",
        "+10 health and armour", "+10 health and armour, faster fire",
        "weapon 1: damage 18", "weapon 2: damage 22", "weapon 3: damage 30", "weapon 4: damage 30" };

    public static void SkillsStore()
    {
        Common();
        GameObject canvas = Canvas();
        SkillsStoreManager store = canvas.AddComponent<SkillsStoreManager>();
        store.moneyText = Text("Coins", canvas);
        store.itemNameText = Text("ItemName", canvas);
        store.itemDescriptionText = Text("ItemDescription", canvas);
        store.itemPriceText = Text("ItemPrice", canvas);
        store.changeMoneyGO = Go("ChangeMoney", canvas, false);
        store.changeMoneyText = Text("CoinsChange", store.changeMoneyGO);
        store.congratilationsGO = Text("Congratulations", canvas, "congratulations!", false).gameObject;
        store.buyButton = Button("Buy", canvas, store.PressBuyButton).gameObject;
        store.useButton = Button("Use", canvas, store.PressUseItem).gameObject;
        Button("Back", canvas, store.NextStage);
        store.AddMoneyB = Button("AddMoney", canvas, store.AddMoney).gameObject;
        store.ResetB = Button("Reset", canvas, store.Reset).gameObject;
        store.RestoreButton = Button("Restore", canvas, store.RestorePurchaces).gameObject;

        // Per SkillType, in the order the Skills values come: the store items, the _on sprites and
        // the _off sprites.
        var items = new Dictionary<SkillType, List<SkillStoreItem>>();
        var active = new Dictionary<SkillType, List<Sprite>>();
        var inactive = new Dictionary<SkillType, List<Sprite>>();
        foreach (Skills skill in Enum.GetValues(typeof(Skills)))
        {
            string id = skill.ToString();
            // A trailing digit is the item's number and is cut off to get the SkillType name: an
            // id such as Health2 gives Health and 2, and one with no trailing digit gives 0 and
            // keeps the whole id. Only the last digit is read, so an id ending in 12 would give 2
            // and a name ending in 1.
            int digit = char.IsDigit(id[id.Length - 1]) ? id[id.Length - 1] - '0' : 0;
            // Enum.Parse throws ArgumentException when the remaining name is not a SkillType, and
            // the exception leaves this builder.
            var type = (SkillType)Enum.Parse(typeof(SkillType), digit > 0 ? id.Substring(0, id.Length - 1) : id);
            SkillStoreItem item = null;
            // item is declared before the button so that the click handler captures the variable,
            // not its null value; it is set on the next line, before any click can happen.
            Button button = Button(id, canvas, () => store.PressItem(item));
            item = button.gameObject.AddComponent<SkillStoreItem>();
            item.skill = skill;
            item.type = type;
            item.num = digit;
            item.name = digit > 0 ? type + " " + digit : id;
            item.description = descriptions[(int)skill];
            item.price = prices[(int)skill];
            item.color = new Color(1, 0.8f, 0.2f);
            // The button shows its _off sprite at first, and that same Sprite object is the one
            // kept as the item's inactive sprite.
            button.GetComponent<Image>().sprite = Sprite(id + "_off");
            Get(items, type).Add(item);
            Get(inactive, type).Add(button.GetComponent<Image>().sprite);
            Get(active, type).Add(Sprite(id + "_on"));
        }
        // Each list keeps its Skills order; Hero and Awesome use only their first item, and a
        // SkillType with no Skills value behind it makes these lookups throw KeyNotFoundException.
        store.healthSkill = items[SkillType.Health].ToArray();
        store.armorSkill = items[SkillType.Armor].ToArray();
        store.weaponSkill = items[SkillType.WRate].ToArray();
        store.weaponpowerSkill = items[SkillType.WPower].ToArray();
        store.heroSkill = items[SkillType.Hero][0];
        store.awesomeSkill = items[SkillType.Awesome][0];
        store.healthImage = Array.ConvertAll(store.healthSkill, i => i.GetComponent<Image>());
        store.armorImage = Array.ConvertAll(store.armorSkill, i => i.GetComponent<Image>());
        store.weaponImage = Array.ConvertAll(store.weaponSkill, i => i.GetComponent<Image>());
        // weaponPowerImage takes the Buttons, not the Images, and no active or inactive sprite
        // arrays are filled for WPower.
        store.weaponPowerImage = Array.ConvertAll(store.weaponpowerSkill, i => i.GetComponent<Button>());
        store.heroImage = store.heroSkill.GetComponent<Image>();
        store.awesomeImage = store.awesomeSkill.GetComponent<Image>();
        store.healthActiveSprites = active[SkillType.Health].ToArray();
        store.armorActiveSprites = active[SkillType.Armor].ToArray();
        store.weaponActiveSprites = active[SkillType.WRate].ToArray();
        store.heroActiveSprite = active[SkillType.Hero][0];
        store.awesomeActiveSprite = active[SkillType.Awesome][0];
        store.healthUnactiveSprites = inactive[SkillType.Health].ToArray();
        store.armorUnactiveSprites = inactive[SkillType.Armor].ToArray();
        store.weaponUnactiveSprites = inactive[SkillType.WRate].ToArray();
        store.heroUnactiveSprite = inactive[SkillType.Hero][0];
        store.awesomeUnactiveSprite = inactive[SkillType.Awesome][0];
    }

    static List<T> Get<T>(Dictionary<SkillType, List<T>> lists, SkillType type)
    {
        if (!lists.ContainsKey(type)) lists[type] = new List<T>();
        return lists[type];
    }

    static SoundButton SoundButton(Button button)
    {
        // SoundButton is built with new, not added as a component; it bundles the button's Image
        // with placeholder sound_on and sound_off sprites.
        return new SoundButton { image = button.GetComponent<Image>(), onSprite = Sprite("sound_on"), offSprite = Sprite("sound_off") };
    }

    /// <summary>DesertScene, ForestScene and IcelandScene: the region's stage comes from the level prefab.</summary>
    public static void Level()
    {
        Common();
        // Tagged MainCamera so that Camera.main finds it; at z -10 with orthographic size 5 it
        // sees world y from -5 to 5, which holds the stage's spawn at y 4 and the gunner's place
        // at y -4.
        GameObject camera = Go("Main Camera", tag: "MainCamera");
        camera.transform.position = new Vector3(0, 0, -10);
        camera.AddComponent<Camera>().orthographicSize = 5;
        // An EventSystem lets EngineHost.Click mark the clicked button as
        // currentSelectedGameObject; the other scenes build none.
        Add<EventSystem>("EventSystem");
        Add<LevelManager>("LevelManager");
        SniperManager snipers = Add<SniperManager>("SniperManager");
        snipers.timeBetweenGeneration = 8;
        // Loading here makes EngineHost build the sniper prefab outside the scene on first use, so
        // the manager holds an object that takes no part in frames.
        snipers.sniperPrefab = (GameObject)Resources.Load("Enemies/sniper");
        Add<MoneyManager>("MoneyManager");
        GameSoundManager gameSounds = Add<GameSoundManager>("GameSoundManager");
        gameSounds.freezePowerup = Sound("FreezeSound", gameSounds.gameObject, 1);
        gameSounds.airstrikePowerup = Sound("AirStrikeSound", gameSounds.gameObject, 2);
        // The StartTimer object starts inactive; the StartSpawn button built further down
        // activates it, and only then does it wake and run.
        StartTimer timer = Add<StartTimer>("StartTimer", null, false);

        // The gunner is on the Gunner layer with a solid circle of radius 0.6, and his muzzle is
        // 0.8 to the right of where he is built.
        GameObject gunner = Go("Gunner", tag: Tags.Player, layer: Gunner);
        Player player = gunner.AddComponent<Player>();
        gunner.AddComponent<CircleCollider2D>().radius = 0.6f;
        player.animator = gunner.AddComponent<Animator>();
        player.bulletSpawnTr = Go("Muzzle", gunner).At(0.8f, 0).transform;
        Go("Center", gunner, tag: "player_center");
        player.sounds = Sounds(gunner);
        player.reloadStart = Clip("reload_start", 0.8f);
        player.reloadEnd = Clip("reload_end", 0.5f);
        // Five shot clips of 0.2 seconds each, in slots 0 to 4.
        player.shoots = new AudioClip[5];
        for (int i = 0; i < 5; i++) player.shoots[i] = Clip("shot" + i, 0.2f);

        GameObject canvas = Canvas();
        GameUI ui = canvas.AddComponent<GameUI>();
        // CanvasCamera lives on the canvas; hpBar reads CanvasCamera.instance.rect to place its
        // bars, and this builder hands it the StartSpawn button and the airstrike area.
        CanvasCamera canvasCamera = canvas.AddComponent<CanvasCamera>();
        ui.fadeScreen = Add<Image>("Fade", canvas).gameObject;
        ui.levelText = Text("Level", canvas);
        ui.moneyText = Text("Coins", canvas);
        ui.healthSlider = Add<Slider>("Health", canvas);
        ui.armorSlider = Add<Slider>("Armor", canvas);
        ui.reloadSlider2 = Add<Image>("ReloadBar", canvas);
        timer.timerText = Text("Timer", canvas);
        ui.freeze = PowerUp("Freeze", canvas, ui.Freeze);
        ui.airstrike = PowerUp("AirStrike", canvas, ui.AirStrike);
        Button("Reload", canvas, ui.Reload);
        Button("Pause", canvas, ui.Pause);
        Button("Finish", canvas, ui.FinishGame);
        // The pause panel starts inactive, so its Resume button shows only with it.
        ui.pauseGO = Go("PausePanel", canvas, false);
        Button("Resume", ui.pauseGO, ui.Unpause);
        ui.soundButton = SoundButton(Button("Sound", canvas, ui.TriggerSound));

        GameObject end = Go("EndWindow", canvas, false);
        // EndGameWindow is a plain object holding parts of the inactive EndWindow; BuyPanel is
        // active itself but shows only while EndWindow is active.
        ui.endWindow = new EndGameWindow
        {
            panel = end,
            winText = Text("WinText", end, "you win").gameObject,
            loseText = Text("LoseText", end, "you lose").gameObject,
            nextButton = Button("Next", end, ui.PressNextLevel).gameObject,
            retryButtun = Button("Retry", end, ui.PressReplay).gameObject,
            buyPanel = Go("BuyPanel", end),
        };
        Button("Home", end, ui.PressHome);
        Button("Store", end, ui.LoadSkillStore);
        Text("BuyOffer", ui.endWindow.buyPanel, "buy this region in the level picker to play on");
        Button("Levels", ui.endWindow.buyPanel, ui.PressLevels);

        // The click first calls StartSpawn, then activates the timer object, which makes the
        // engine wake StartTimer at once.
        Button start = Button("StartSpawn", canvas, () => { canvasCamera.StartSpawn(); timer.gameObject.SetActive(true); });
        canvasCamera.StartSpawnButton = (RectTransform)start.transform;

        // The airstrike area starts inactive on the GunnerShots layer, so like the gunner's
        // bullets it ignores the Gunner; its trigger circle of radius 2 meets an enemy's 0.5
        // circle when their centres are 2.5 apart or less.
        GameObject area = Go("AirStrikeArea", null, false, Tags.StrikeArea, GunnerShots);
        AirStrikeArea strike = area.AddComponent<AirStrikeArea>();
        CircleCollider2D strikeCollider = area.AddComponent<CircleCollider2D>();
        strikeCollider.isTrigger = true;
        strikeCollider.radius = 2;
        strike.circleCollider = strikeCollider;
        strike.spriteRenderer = area.AddComponent<SpriteRenderer>();
        Go("Strike", area, false);
        canvasCamera.AirStrikeArea = area.transform;
    }

    static PowerUpsUI PowerUp(string name, GameObject canvas, Action use)
    {
        // Each power-up gets a timer Image starting at fill 0, its button and a 0.5-second ready
        // sound, all directly under the canvas.
        Image timer = Add<Image>(name + "Timer", canvas);
        timer.fillAmount = 0;
        return new PowerUpsUI { button = Button(name, canvas, use), timer = timer, timerDoneAudio = Sound(name + "Ready", canvas, 0.5f) };
    }
}
