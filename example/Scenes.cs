// The scenes that the code asks for with Application.LoadLevel, built as the editor would hold them:
// each script with the objects that its public fields name, each object as a freshly opened screen
// shows it. There is no art: sprites are blank.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds each scene by creating its objects and assigning them straight into the scripts' public
/// fields, so every reference a script reads already exists before the first frame runs its Awake
/// and Start.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// Called with the name given to Application.LoadLevel, after the old scene's objects and
    /// pending Invoke calls are cleared at the end of a frame.
    /// </summary>
    public static void Build(string name)
    {
        switch (name)
        {
            case "MainMenu": MainMenuScene(); break;
            // The hero picker is the only selection screen that this code holds.
            case "CharacterSelection": case "VehicleSelection": CharacterSelectionScene(); break;
            case "LevelSelection": LevelSelectionScene(); break;
            case "GamePlay": GamePlayScene(); break;
            // This throw happens inside that frame, after the old objects are gone and
            // loadedLevelName already holds the unknown name, so the failed load leaves an empty
            // scene.
            default: throw new ArgumentException("no scene " + name);
        }
    }

    static void MainMenuScene()
    {
        var menu = Add<MainMenu>("MainMenu");
        menu.btnSound = Add<AudioSource>("btnSound");
        // Panels start hidden, as on a freshly opened screen.
        menu.exitPanel = Make("exitPanel", false);
        menu.removeAdsBtn = Make("removeAdsBtn");
        var marketing = Add<Marketing>("Marketing");
        // ToArray runs the lazy Select at once, so marketingBtn1 to marketingBtn3 each get their
        // Image and Button here, and the array holds the Button components in that order.
        marketing.buttons = Makes("marketingBtn", 3, true).Select(button => { button.AddComponent<Image>(); return button.AddComponent<Button>(); }).ToArray();
        // Three sprites and three links, one for the button at the same index.
        marketing.icons = new[] { new Sprite(), new Sprite(), new Sprite() };
        marketing.links = new[] { "com.example.game1", "com.example.game2", "com.example.game3" };
    }

    static void CharacterSelectionScene()
    {
        var picker = Add<CharacterSelection>("CharacterSelection");
        picker.btnSound = Add<AudioSource>("btnSound");
        picker.loading = Make("loading", false);
        // Index 0 is hero1, the only one active, which matches the picker's opening state with
        // hero 1 shown.
        picker.characters = new[] { Make("hero1"), Make("hero2", false), Make("hero3", false) };
        picker.lockImg = Make("lockImg", false);
        picker.dialogTxt = Add<Text>("dialogTxt");
        picker.selectBtn = Make("selectBtn");
        picker.unlockBtn = Make("unlockBtn", false);
        picker.confirmationPanel = Make("confirmationPanel", false);
        picker.completionPanel = Make("completionPanel", false);
    }

    static void LevelSelectionScene()
    {
        var selection = Add<LevelSelection>("LevelSelection");
        selection.btnSound = Add<AudioSource>("btnSound");
        selection.loading = Make("loading", false);
        // Named lock1 to lock10, all shown; index 0 is lock1.
        selection.locks = Makes("lock", 10, true);
        selection.levelLockedPanel = Make("levelLockedPanel", false);
        selection.storePanel = Make("storePanel", false);
        selection.selectBtn = Make("selectBtn");
    }

    static void GamePlayScene()
    {
        var manager = Add<GamePlayManager>("GamePlayManager");
        var levels = Add<LevelManager>("LevelManager");
        var dialog = Add<DialogScript>("Dialog");
        manager.btnSound = Add<AudioSource>("btnSound");
        var mummies = Makes("mummy", 3, false);
        // Each arrow is a child of the mummy at its index, so arrow1 hangs under mummy1. An arrow
        // is active itself but not active in the hierarchy while its mummy is hidden, and
        // Host.Frame runs none of its scripts until then.
        var arrows = mummies.Select((mummy, i) => Make("arrow" + (i + 1), true, mummy)).ToArray();
        foreach (var arrow in arrows) arrow.AddComponent<MyLookAt>();
        (manager.mummy1, manager.mummy2, manager.mummy3) = (mummies[0], mummies[1], mummies[2]);
        (manager.arrow1, manager.arrow2, manager.arrow3) = (arrows[0], arrows[1], arrows[2]);
        manager.nextBtn = Make("nextBtn");
        manager.pausePanel = Make("pausePanel", false);
        manager.levelFailPanel = Make("levelFailPanel", false);
        manager.levelCompletePanel = Make("levelCompletePanel", false);
        manager.confirmPanel = Make("confirmPanel", false);
        manager.rateUsPanel = Make("rateUsPanel", false);
        manager.congratsPanel = Make("congratsPanel", false);
        manager.rewardText = Add<Text>("rewardText");
        manager.lm = levels;
        manager.dialogScript = dialog;

        levels.gpm = manager;
        // levels.levels[n - 1] is level n, and all start hidden. Each second-wave enemy below is
        // created hidden as a child of its own level and is assigned through reflection to the
        // field named for it, such as level2Enemy.
        levels.levels = Makes("level", 10, false);
        levels.startingPoints = Makes("start", 10, true);
        // Starting point n sits at (10(n-1), 0, 5(n-1)); start8, for example, is at (70, 0, 35).
        for (int i = 0; i < 10; i++) levels.startingPoints[i].transform.position = new Vector3(10 * i, 0, 5 * i);
        // Each second wave stands in its own level.
        foreach (var level in new[] { 2, 3, 5, 7, 8, 9 })
            typeof(LevelManager).GetField("level" + level + "Enemy").SetValue(levels, Make("level" + level + "Enemy", false, levels.levels[level - 1]));
        levels.levelCar = Makes("car", 10, false);
        levels.levelBike = Makes("bike", 10, false);

        dialog.gpm = manager;
        // dialogText and dialogBox are children of Dialog, so hiding Dialog also takes them out of
        // the hierarchy.
        dialog.dialogText = Make("dialogText", true, dialog.gameObject).AddComponent<Text>();
        // This Animator is kept in no field; it is reached by finding dialogBox by name.
        Make("dialogBox", true, dialog.gameObject).AddComponent<Animator>();

        var objective = Add<LookAtMe>("objective");
        objective.gpm = manager;
        // The tests expect the hero's arrow to face this point.
        objective.transform.position = new Vector3(50, 0, 50);
    }

    /// <summary>
    /// The GameObject constructor already adds the object to Host.objects. Setting the active flag
    /// before any frame decides whether its scripts get Awake and Start on the first frame. A null
    /// parent leaves the object at the root.
    /// </summary>
    static GameObject Make(string name, bool active = true, GameObject parent = null)
    {
        var gameObject = new GameObject(name);
        gameObject.SetActive(active);
        gameObject.transform.parent = parent?.transform;
        return gameObject;
    }

    /// <summary>
    /// Names count from 1, so Makes("car", 10, false) gives car1 to car10 at indexes 0 to 9, all at
    /// the root.
    /// </summary>
    static GameObject[] Makes(string name, int count, bool active) => Enumerable.Range(1, count).Select(i => Make(name + i, active)).ToArray();

    /// <summary>
    /// Creates an active root object with the given name and returns only the new component; the
    /// object is reached through the component's gameObject.
    /// </summary>
    static T Add<T>(string name) where T : Component, new() => Make(name).AddComponent<T>();
}
