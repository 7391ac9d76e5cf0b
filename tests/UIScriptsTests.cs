/*
 * Checks the scripts against the arrangement Scene builds. xUnit makes a new instance for each
 * test, so each test starts from a fresh Scene and one frame. The Scene constructor destroys the
 * previous test's objects and sets worldScreen back to Map, because StationInjector and
 * worldScreen are static and shared. Most tests press buttons and then read the popup that
 * FindObjectOfType finds.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Runs the scripts as the example's Scene joins them.
public class UIScriptsTests
{
    Scene scene = new Scene();

    public UIScriptsTests()
    {
        // This first frame runs every Start, for example filling the roulette timer with its 2 s
        // interval.
        Engine.RunFrame();
    }

    float[] IconYs()
    {
        // A hidden icon reports 1, a y that no shown icon takes here; the order is roulette, shop,
        // army.
        return new[] { scene.rouletteIcon, scene.shopIcon, scene.armyIcon }.Select(i => i.gameObject.activeSelf ? Scene.IconY(i) : 1).ToArray();
    }

    [Fact]
    public void ScreenPathsAreWrittenOnceEach()
    {
        // Every public field is read as a path; no path may appear twice, and each must start with
        // UI/, Canvas/ or Windows/.
        var paths = typeof(ResourcesConstants).GetFields().Select(f => (string)f.GetValue(null)).ToList();
        Assert.Equal(paths.Count, paths.Distinct().Count());
        Assert.All(paths, p => Assert.Matches("^(UI|Canvas|Windows)/", p));
    }

    [Fact]
    public void SpriteOutlineMarksItsBlockAndKeepsOtherValues()
    {
        var block = new MaterialPropertyBlock();
        scene.sprite.GetPropertyBlock(block);
        // _Flash is a value the outline must leave untouched.
        block.SetFloat("_Flash", 2);
        scene.sprite.SetPropertyBlock(block);
        scene.sprite.GetComponent<SpriteOutline>().color = Color.red;
        Engine.RunFrame();
        scene.sprite.GetPropertyBlock(block);
        // After a frame, the outline is on in red and _Flash is still 2.
        Assert.Equal((1f, Color.red, 2f), (block.GetFloat("_Outline"), block.GetColor("_OutlineColor"), block.GetFloat("_Flash")));
        scene.sprite.gameObject.SetActive(false);
        scene.sprite.GetPropertyBlock(block);
        // Deactivating turns the outline off and still keeps _Flash.
        Assert.Equal((0f, 2f), (block.GetFloat("_Outline"), block.GetFloat("_Flash")));
    }

    [Fact]
    public void IconsStackByPriorityUnderThePanel()
    {
        // Roulette, priority 2, sits on top at 0, with shop 30 lower and army 30 below that.
        Assert.Equal(new[] { 0f, -30, -60 }, IconYs());
        Assert.Same(scene.iconManager.iconPanel.transform, scene.shopIcon.gameObject.transform.parent);
        Assert.Same(scene.iconManager, StationInjector.the.InjectInstance<UIIconManager>());
    }

    [Fact]
    public void IconsShowOnlyWhenFlaggedForTheStateInEffect()
    {
        scene.iconManager.BattleStart();
        // In a battle only the army icon shows, at the -40 minimum.
        Assert.Equal(new[] { 1f, 1, -40 }, IconYs());
        scene.iconManager.BattleEnd(true);
        MainController.worldScreen = WorldScreen.Attack;
        scene.iconManager.RefreshIcons();
        Assert.Equal(new[] { 1f, 1, -40 }, IconYs());
        MainController.worldScreen = WorldScreen.Map;
        scene.rouletteIcon.Hide();
        // With roulette hidden, shop takes the top at 0.
        Assert.Equal(new[] { 1f, 0, -40 }, IconYs());
        scene.iconManager.RemoveIcon(scene.shopIcon);
        scene.iconManager.active = false;
        // Shop stays at 0 after RemoveIcon, and army reads as hidden once active is false.
        Assert.Equal(new[] { 1f, 0, 1 }, IconYs());
        scene.iconManager.hidden = true;
        Assert.False(scene.iconManager.iconPanel.activeSelf);
    }

    [Fact]
    public void PowerPopupLocksTheScreenUntilClosed()
    {
        scene.generalTechnology.ButtonPressUpgrade(1);
        // The power index picks the popup entry: 1 is Healing.
        Assert.Equal("Healing", Scene.OpenPopup().data.name);
        scene.generalTechnology.ButtonPressUpgrade(0);
        Assert.True(scene.generalTechnology.lockWindow);
        Scene.OpenPopup().ButtonPressClosePopup();
        Assert.False(scene.generalTechnology.lockWindow);
        scene.generalTechnology.ButtonPressUpgrade(1);
        // A second level of power 1 opens no popup.
        Assert.Null(Scene.OpenPopup());
        // The press made while locked was ignored, so power 0 reaches level 1 only now.
        scene.generalTechnology.ButtonPressUpgrade(0);
        Assert.Equal("Fire rain", Scene.OpenPopup().data.name);
    }

    [Fact]
    public void RouletteIconFollowsTheController()
    {
        var icon = scene.rouletteIconScript;
        // One free spin plus one respin is expected to read 2 on the counter.
        scene.roulette.freespinCount = 1;
        scene.roulette.respinCount = 1;
        for (int i = 0; i < 3; i++)
        {
            Engine.RunFrame(0.5f);
            Assert.True(icon.freespinTimer.activeSelf);
        }
        // The controller's time left goes 2 at Start, 1.98 after the constructor's frame, then
        // 1.48, 0.98 and 0.48; the icon, a frame behind, shows ceil(0.98) = 1 as 00:01.
        Assert.Equal(("00:01", "2"), (icon.freespinTimerText.text, icon.freespinCounterText.text));
        // The spin comes due in the controller; the icon, updated before it, shows it a frame later.
        Engine.RunFrame(0.5f);
        Engine.RunFrame();
        // The controller reaches -0.02, adds a spin and restarts at 2, so the icon then shows
        // 00:02 and 2 + 1 = 3.
        Assert.Equal(("00:02", "3"), (icon.freespinTimerText.text, icon.freespinCounterText.text));
        scene.roulette.freespinCount = 3;
        Engine.RunFrame();
        // At the maximum of 3 free spins the controller stops counting and the timer is hidden.
        Assert.False(icon.freespinTimer.activeSelf);
    }

    [Fact]
    public void UnitUnlocksChainAndBlockClosingUntilTheLast()
    {
        for (int i = 0; i < 3; i++)
        {
            // Levels 1 and 2 open no popup; only level 3 does.
            Assert.Null(Scene.OpenPopup());
            scene.unitsTechnology.ButtonPressUpgrade(UnitType.Sword, 0);
        }
        Assert.Equal("Shield wall", Scene.OpenPopup().data.name);
        // This close press is refused while the popup is open.
        scene.unitsTechnology.ButtonPressCloseWindow();
        Scene.OpenPopup().ButtonPressClosePopup();
        Assert.Equal("Veteran swords", Scene.OpenPopup().data.name);
        // closeAvailable stays false while the chain goes on.
        Assert.False(scene.unitsTechnology.closeAvailable);
        Scene.OpenPopup().ButtonPressClosePopup();
        Assert.Null(Scene.OpenPopup());
        scene.unitsTechnology.ButtonPressCloseWindow();
        // Once the last popup is closed, the close press destroys the screen and its OnDestroy
        // removes its entry.
        Assert.Null(StationInjector.the.InjectInstance<UIUnitsTechnology>());
    }

    [Fact]
    public void UnitPopupsSkipWhenToggledOffOrEmpty()
    {
        var toggle = new GameObject().AddComponent<Toggle>();
        toggle.isOn = false;
        scene.unitPopups.PopupAvailable(toggle);
        scene.UpgradeToLevel3(UnitType.Sword, 0);
        Assert.Null(Scene.OpenPopup());
        toggle.isOn = true;
        scene.unitPopups.PopupAvailable(toggle);
        // With popups back on, an Archer at level 3 still opens none, and closing stays allowed.
        scene.UpgradeToLevel3(UnitType.Archer, 0);
        Assert.Null(Scene.OpenPopup());
        Assert.True(scene.unitsTechnology.closeAvailable);
    }

    [Fact]
    public void BonusWindowBlocksClosingUntilEscape()
    {
        int closed = 0;
        Scene.OpenBonusWindow().onPopupClose.AddSingleCallback(() => closed++);
        Engine.RunFrame();
        // After one frame the window has played WindowOpen and blocks closing the units screen.
        Assert.Equal(("WindowOpen", false), (scene.audio.lastOneShot.name, scene.unitsTechnology.closeAvailable));
        Assert.NotNull(StationInjector.the.InjectInstance<UIWindowBonus>());
        Input.Press(KeyCode.Escape);
        Engine.RunFrame();
        // Two frames pass: the one that sees Escape and one more.
        Engine.RunFrame();
        // ClickClose played, closing is allowed again, and the single callback ran once.
        Assert.Equal(("ClickClose", true, 1), (scene.audio.lastOneShot.name, scene.unitsTechnology.closeAvailable, closed));
        Assert.Null(StationInjector.the.InjectInstance<UIWindowBonus>());
    }

    [Fact]
    public void SignalsRunSingleCallbacksOnceAndDropRemovedOnes()
    {
        var signal = new StationSignal();
        int runs = 0;
        // The inner callback is added during the dispatch, so it waits for the next one: runs goes
        // 1, then 11, and stays 11 on the third dispatch.
        signal.AddSingleCallback(() => { runs++; signal.AddSingleCallback(() => runs += 10); });
        signal.Dispatch();
        Assert.Equal(1, runs);
        signal.Dispatch();
        signal.Dispatch();
        Assert.Equal(11, runs);
        var valueSignal = new StationSignal<int>();
        System.Action<int> add = v => runs += v;
        valueSignal.AddCallback(add);
        valueSignal.Dispatch(100);
        // After removal the second Dispatch adds nothing, so runs ends at 11 + 100 = 111.
        valueSignal.RemoveCallback(add, false);
        valueSignal.Dispatch(100);
        Assert.Equal(111, runs);
    }
}
