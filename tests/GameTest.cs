using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The tests share the game's static state, so they run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the app anew, opens the scenes as the example builds them and presses the buttons
// that a user would; what the scripts and the stand-ins print is kept in Output.
public abstract class GameTest
{
    readonly StringWriter output = new StringWriter();

    protected GameTest()
    {
        Host.Reset();
        GameConstants.activeLevel = 1;
        GameConstants.activeCharacter = 1;
        GameConstants.enemyDeadCount = 0;
        GameConstants.carDestructionCount = 0;
        GameConstants.rateUsCount = 0;
        GameConstants.toggleAdCheck = 1;
        GameConstants.isLevelFail = false;
        GameConstants.policyPanelOn = false;
        Console.SetOut(output);
    }

    protected string Output => output.ToString();

    protected static void Open(string scene) => Session.Start(scene);

    protected static void Run(params string[] lines)
    {
        foreach (var line in lines) Session.Command(line);
    }

    protected static GameObject Find(string name) => Host.objects.Single(o => o.name == name);

    protected static bool Shown(string name) => Find(name).activeSelf;

    protected static string Text(string name) => Find(name).GetComponent<Text>().text;

    protected static T Script<T>() where T : class => Host.objects.Select(o => o.GetComponent<T>()).First(s => s != null);

    protected static int Saved(string key) => PlayerPrefs.GetInt(key);
}
