// The start: does the engine's part for the scripts in src/ and no more. Scene builds what the
// scene would hold; Main runs frames, delivers a player's presses and prints what shows after each.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Holds every object the example and the tests drive, built in a fixed order, and prints their
/// visible state through ToString.
/// </summary>
public class Scene
{
    public UIIconManager iconManager;
    public UIIconHandle shopIcon, rouletteIcon, armyIcon;
    public SpriteRenderer sprite;
    public RouletteController roulette;
    public UIRouletteIcon rouletteIconScript;
    public UIUnitsTechnology unitsTechnology;
    public UIUnitUnlockPopups unitPopups;
    public UIGeneralTechnology generalTechnology;
    public AudioSource audio;

    public Scene()
    {
        // Destroying what an earlier Scene left sends each behaviour its OnDestroy, so the scripts
        // that register in StationInjector remove themselves before the new ones register.
        Engine.Clear();
        // worldScreen is static and would otherwise keep the Attack value from an earlier run.
        MainController.worldScreen = WorldScreen.Map;

        var sfx = new GameObject("SfxUI");
        // The AudioSource must exist before SfxUIController is added, because its Awake runs at
        // once and looks the source up; the clips follow the SfxUI order, WindowOpen at index 0
        // and ClickClose at 1.
        audio = sfx.AddComponent<AudioSource>();
        sfx.AddComponent<SfxUIController>().clips = new[] { new AudioClip { name = "WindowOpen" }, new AudioClip { name = "ClickClose" } };

        iconManager = new GameObject("UIIconManager").AddComponent<UIIconManager>();
        iconManager.iconPanel = new GameObject("IconPanel");
        iconManager.battleIconMinPosition = -40;
        // With heights 30, 30 and 20 and priorities 1 and 2, the tests expect roulette at y 0,
        // shop at -30 and army at -60.
        shopIcon = iconManager.NewIconFromObject(Icon("Shop", 30), new UIIconConfig(), 1);
        rouletteIcon = iconManager.NewIconFromObject(Icon("Roulette", 30), new UIIconConfig(), 2);
        // The army icon is the only one the tests expect to stay shown during a battle and an
        // invasion, at the -40 set above.
        armyIcon = iconManager.NewIconFromObject(Icon("Army", 20), new UIIconConfig(true, true));
        iconManager.RefreshIcons();

        roulette = new GameObject("RouletteController").AddComponent<RouletteController>();
        // A 2 s interval lets Main's 0.5 s frames earn a free spin after four frames.
        roulette.freespinInterval = 2;
        var r = rouletteIconScript = rouletteIcon.gameObject.AddComponent<UIRouletteIcon>();
        // Each Text sits on its own object, whose activeSelf ToString checks to print hidden.
        r.freespinCounterText = (r.freespinCounter = new GameObject("FreespinCounter")).AddComponent<Text>();
        r.freespinTimerText = (r.freespinTimer = new GameObject("FreespinTimer")).AddComponent<Text>();

        var flag = new GameObject("Flag");
        sprite = flag.AddComponent<SpriteRenderer>();
        flag.AddComponent<SpriteOutline>();

        var unitsScreen = new GameObject(ResourcesConstants.UNIT_TREE_PATH);
        // UIUnitsTechnology and its popups share one object, so closing the screen destroys both.
        unitsTechnology = unitsScreen.AddComponent<UIUnitsTechnology>();
        unitPopups = unitsScreen.AddComponent<UIUnitUnlockPopups>();
        // The tests expect a Sword at level 3 to show Shield wall, then Veteran swords after it is
        // closed; the ranged entry has no unlocks.
        unitPopups.swordPopups = new[] { Data("Sword card", Data("Shield wall"), Data("Veteran swords")) };
        unitPopups.rangedPopups = new[] { Data("Empty card") };

        var generalScreen = new GameObject(ResourcesConstants.GENERAL_TREE_PATH);
        generalTechnology = generalScreen.AddComponent<UIGeneralTechnology>();
        // The tests expect power 0 to open Fire rain and power 1 to open Healing.
        generalScreen.AddComponent<UIPowersUnlockPopups>().powerPopups = new[] { Data("Fire rain"), Data("Healing") };
    }

    // The player presses a unit's upgrade button until it reaches level 3.
    public void UpgradeToLevel3(UnitType type, int cardSelected)
    {
        // From level 0 the three presses give levels 1, 2 and 3, each dispatched through
        // onUnitUpgrade; presses past level 3 are dropped by the screen's cap.
        for (int level = 1; level <= 3; level++)
        {
            unitsTechnology.ButtonPressUpgrade(type, cardSelected);
        }
    }

    public static UIUnlockPopupGeneric OpenPopup()
    {
        // The first popup on an active object still in the scene, or null; a closed popup has left
        // the scene, so it is not found.
        return UnityEngine.Object.FindObjectOfType<UIUnlockPopupGeneric>();
    }

    public static UIWindowBonus OpenBonusWindow()
    {
        var window = new GameObject("CanvasBonus");
        window.AddComponent<Canvas>();
        return window.AddComponent<UIWindowBonus>();
    }

    public static float IconY(UIIconHandle icon)
    {
        return icon.gameObject.GetComponent<RectTransform>().anchoredPosition.y;
    }

    static GameObject Icon(string name, float height)
    {
        var icon = new GameObject(name);
        // Only the height is used; the width stays 0.
        icon.GetComponent<RectTransform>().sizeDelta = new Vector2(0, height);
        return icon;
    }

    static UnlockGenericData Data(string name, params UnlockGenericData[] unlocks)
    {
        var data = ScriptableObject.CreateInstance<UnlockGenericData>();
        data.name = name;
        // With no unlocks passed, params gives an empty array, not null.
        data.unlocks = unlocks;
        return data;
    }

    public override string ToString()
    {
        // Only shown icons, listed from top to bottom by y.
        var icons = new[] { shopIcon, rouletteIcon, armyIcon }.Where(i => i.gameObject.activeSelf).OrderByDescending(IconY);
        var block = new MaterialPropertyBlock();
        // Reading into a new block means an unset _Outline prints as 0 and an unset color as all
        // zeros.
        sprite.GetPropertyBlock(block);
        var r = rouletteIconScript;
        // Adding 0 turns a y of -0 into 0, so it prints as 0 rather than -0.
        return $"  icons{(iconManager.hidden ? " (hidden)" : "")}: {string.Join(" ", icons.Select(i => i.gameObject.name + "@" + (IconY(i) + 0)))}"
            + $"\n  roulette: timer {(r.freespinTimer.activeSelf ? r.freespinTimerText.text : "hidden")}, counter {(r.freespinCounter.activeSelf ? r.freespinCounterText.text : "hidden")}"
            + $"\n  outline {block.GetFloat("_Outline")} {block.GetColor("_OutlineColor")}"
            + $"\n  units screen closeAvailable {unitsTechnology.closeAvailable}, general screen lockWindow {generalTechnology.lockWindow}"
            + $", popup {OpenPopup()?.data.name ?? "none"}, last sound {audio.lastOneShot?.name ?? "none"}";
    }
}

/// <summary>
/// Main runs each step on the state the step before left, printing the scene after each.
/// </summary>
static class Program
{
    static Scene scene;

    static void Main()
    {
        scene = new Scene();
        // Step runs a frame first, so every Start has run before the first print.
        Step("Scene starts; screens load from " + ResourcesConstants.UNIT_TREE_PATH + " and " + ResourcesConstants.GENERAL_TREE_PATH);
        scene.iconManager.BattleStart();
        Step("Battle starts");
        scene.iconManager.BattleEnd(true);
        MainController.worldScreen = WorldScreen.Attack;
        // The refresh after switching to Attack is what applies the invasion to the icons.
        scene.iconManager.RefreshIcons();
        Step("Battle ends, an invasion starts");
        MainController.worldScreen = WorldScreen.Map;
        scene.shopIcon.Hide();
        Step("Invasion ends, shop icon hidden");
        scene.shopIcon.Show();
        scene.iconManager.hidden = true;
        Step("Shop icon shown, icon panel hidden");
        scene.iconManager.hidden = false;
        scene.sprite.gameObject.GetComponent<SpriteOutline>().color = Color.red;
        // Five 0.5 s frames make 2.5 s, past one 2 s interval, so the roulette gains a free spin.
        for (int i = 0; i < 5; i++)
        {
            Engine.RunFrame(0.5f);
        }
        Step("Panel shown, outline turned red, 2.5 s pass");
        // Deactivating sends OnDisable; the tests expect the outline to read 0 afterwards.
        scene.sprite.gameObject.SetActive(false);
        Step("Flag disabled");

        scene.UpgradeToLevel3(UnitType.Sword, 0);
        Step("Sword upgraded to level 3 with card 0");
        scene.unitsTechnology.ButtonPressCloseWindow();
        // The close press is refused while the popup chain is open; closing the first popup opens
        // the next.
        Scene.OpenPopup().ButtonPressClosePopup();
        Step("Close units screen pressed (refused), first popup closed");
        Scene.OpenPopup().ButtonPressClosePopup();
        Step("Last popup closed");
        var toggle = new GameObject("PopupToggle").AddComponent<Toggle>();
        toggle.isOn = false;
        // PopupAvailable reads isOn, so the Spear upgrades below open no popup.
        scene.unitPopups.PopupAvailable(toggle);
        scene.UpgradeToLevel3(UnitType.Spear, 0);
        Step("Popups toggled off, Spear upgraded to level 3");

        scene.generalTechnology.ButtonPressUpgrade(0);
        // The popup opened for power 0 sets lockWindow, so this press changes nothing.
        scene.generalTechnology.ButtonPressUpgrade(1);
        Step("Power 0 upgraded to level 1, power 1 pressed while locked");
        Scene.OpenPopup().ButtonPressClosePopup();
        Step("Power popup closed");

        Scene.OpenBonusWindow();
        Step("Bonus window opened, injected: " + BonusInjected());
        Input.Press(KeyCode.Escape);
        // Press marks Escape for this frame only, since RunFrame clears the keys at its end; the
        // Step after it runs one more frame, which the tests also need before the window is gone.
        Engine.RunFrame();
        Step("Escape pressed, injected: " + BonusInjected());
        scene.unitsTechnology.ButtonPressCloseWindow();
        // InjectInstance gives null once the screen's OnDestroy has removed its entry.
        Console.WriteLine("Units screen closed: " + (StationInjector.the.InjectInstance<UIUnitsTechnology>() == null));
    }

    static bool BonusInjected()
    {
        return StationInjector.the.InjectInstance<UIWindowBonus>() != null;
    }

    static void Step(string what)
    {
        // The frame runs first so that Start and Update react to the presses before printing.
        Engine.RunFrame();
        Console.WriteLine(what + "\n" + scene);
    }
}
