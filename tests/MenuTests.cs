/*
 * Loads the menu scene and checks the start-up ad, difficulty and weapon selection, buying weapons
 * with cash that is saved and reloaded, and the weapon HUD. Tests drive the selection managers
 * with click commands, set cash directly on the loaded config, and read results from the manager
 * singletons, UI texts and the first AudioSource under each manager.
 */
using System.Collections.Generic;
using System.Linq;
using AppodealAds.Unity.Api;
using MISANOR.OneClickCarCreator;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using ZENVOVIK;

public class MenuTests
{
    /// <summary>
    /// A property rather than a cached field, so it reads whichever ConfigSaver is current,
    /// including one reloaded from disk.
    /// </summary>
    private static ConfigParameters Config => ConfigSaver.CONFIG_SAVER.parameters;

    private static string Text(string name) => Game.Get<Text>(name).text;

    /// <summary>
    /// Takes the first AudioSource among the manager's children; each arrow click adds one entry.
    /// </summary>
    private static List<string> Sound(string manager) => Program.Find(manager).transform.GetComponentsInChildren<AudioSource>()[0].played;

    [Fact]
    public void Onload_ShowsOneAdAtStart()
    {
        // Measured against the static count read before loading.
        int asked = Appodeal.adsAskedFor;
        Game.Load(Scenes.Menu);
        Game.Run("run 1");
        Assert.Equal("YOUR_APPODEAL_APP_KEY", Appodeal.appKey);
        Assert.Equal(asked + 1, Appodeal.adsAskedFor);
    }

    [Fact]
    public void Difficulty_WrapsZeroToFive_WithSound_Stored()
    {
        // The selected index is static and outlives scenes, so it is reset to 0 first.
        GameConfiguration.SELECTED_DIFFICULTY_INDEX = 0;
        Game.Load(Scenes.Menu);
        // Left from 0 wraps to 5 and right from 5 wraps back to 0, with one sound per click, two
        // in all.
        Game.Run("run 0.1; click DifficultySelectionManager ToLeft");
        Assert.Equal(5, DifficultySelectionManager.DIFFICULTY_SELECTION_MANAGER.GetEnabledIndex());
        Assert.Equal(5, GameConfiguration.SELECTED_DIFFICULTY_INDEX);
        Game.Run("click DifficultySelectionManager ToRight");
        Assert.Equal(0, GameConfiguration.SELECTED_DIFFICULTY_INDEX);
        Assert.Equal(2, Sound("DifficultySelectionManager").Count);
    }

    [Fact]
    public void WeaponManager_UnlocksWithEnoughCash_SavedAndLoadedAgain_NotWithout()
    {
        Game.Load(Scenes.Menu);
        Game.Run("run 0.1");
        WeaponManager weapons = WeaponManager.WEAPON_MANAGER;
        // Weapon 1 starts unlocked and weapon 2 locked; prices run 0, 0, 100, 200 for indices 0 to
        // 3.
        Assert.False(weapons.GetActualWeaponLockedByIndex(1));
        Assert.True(weapons.GetActualWeaponLockedByIndex(2));
        Assert.Equal(new[] { 0, 0, 100, 200, 9999999 }, Enumerable.Range(0, 5).Select(weapons.GetActualWeaponPriceByIndex));
        // 150 cash cannot buy weapon 3 at 200, so cash and lock stay unchanged; buying weapon 2
        // for 100 leaves 50.
        Config.actualTotalCash = 150;
        weapons.UnlockActualWeaponByIndex(3);
        Assert.Equal(150, Config.actualTotalCash);
        Assert.True(weapons.GetActualWeaponLockedByIndex(3));
        weapons.UnlockActualWeaponByIndex(2);
        // Dropping the saver and loading again reads the saved file back: cash 50 with weapons 0
        // to 2 unlocked.
        ConfigSaver.CONFIG_SAVER = null;
        ConfigSaver.LoadIfNotExists();
        Assert.Equal(50, Config.actualTotalCash);
        Assert.Equal(new[] { 1, 1, 1, 0 }, Config.listOfUnlockedWeapons);
    }

    [Fact]
    public void WeaponSelection_WrapsOneToLast_ShowingOnlyThatWeapon_HeldUnlockCarUnlocksIt()
    {
        Game.Load(Scenes.Menu);
        Game.Run("run 0.1");
        WeaponSelectionManager selection = WeaponSelectionManager.WEAPON_SELECTION_MANAGER;
        // Selection starts at index 1 with only that weapon shown; left from 1 wraps to the last
        // index, 3, and right from 3 returns to 1.
        Assert.Equal(new[] { false, true, false, false }, selection.weaponList.Select(w => w.activeSelf));
        Game.Run("click WeaponSelectionManager ToLeft");
        Assert.Equal(new[] { false, false, false, true }, selection.weaponList.Select(w => w.activeSelf));
        Game.Run("click WeaponSelectionManager ToRight");
        Assert.Equal(1, selection.enabledIndex);
        Assert.Equal(2, Sound("WeaponSelectionManager").Count);
        // With exactly 100 cash, moving to weapon 2 and holding UnlockCar for one frame buys it
        // and leaves 0.
        Config.actualTotalCash = 100;
        Game.Run("click WeaponSelectionManager ToRight; press UnlockCar; run 0.1; release UnlockCar");
        Assert.False(WeaponManager.WEAPON_MANAGER.GetActualWeaponLockedByIndex(2));
        Assert.Equal(0, Config.actualTotalCash);
    }

    [Fact]
    public void WeaponSelectionHud_ShowsPointsPriceLockAndButtons()
    {
        Game.Load(Scenes.Menu);
        SceneConnector connector = new GameObject("SceneConnector").AddComponent<SceneConnector>();
        // previousLevel 1 keeps the back button shown, and 0 hides it.
        connector.previousLevel = 1;
        Game.Run("run 0.1");
        // Weapon 1 is unlocked, so cash shows, the stats read 0, price and lock are hidden, and
        // the unlock button is parked far away.
        Assert.Equal("Points 0", Text("ActualTotalCash"));
        Assert.All(new[] { "SpeedValue", "AccelValue", "ControlValue", "ResistanceValue" }, board => Assert.Equal("0", Text(board)));
        Assert.False(Program.Find("ActualCarPrice").activeSelf);
        Assert.False(Program.Find("LockedCar").activeSelf);
        Assert.Equal(BasicDefines.TOO_FAR_POSITION, Program.Find("UnlockButton").transform.position);
        Assert.True(Program.Find("BackButton").activeSelf);

        // At locked weapon 2 with 100 cash, price and lock show and the unlock button moves to
        // (0,0,-2); at 99 it is parked again.
        Config.actualTotalCash = 100;
        Game.Run("click WeaponSelectionManager ToRight; run 0.1");
        Assert.Equal("Points 100", Text("ActualTotalCash"));
        Assert.Equal("100", Text("ActualCarPrice"));
        Assert.True(Program.Find("ActualCarPrice").activeSelf);
        Assert.True(Program.Find("LockedCar").activeSelf);
        Assert.Equal(new Vector3(0, 0, -2), Program.Find("UnlockButton").transform.position);

        Config.actualTotalCash = 99;
        connector.previousLevel = 0;
        Game.Run("run 0.1");
        Assert.Equal(BasicDefines.TOO_FAR_POSITION, Program.Find("UnlockButton").transform.position);
        Assert.False(Program.Find("BackButton").activeSelf);
    }
}
