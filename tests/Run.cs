using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The game launched afresh through the Player, with commands typed as a player would.</summary>
class Run
{
    readonly StringWriter log = new StringWriter();

    public Run(params string[] lines)
    {
        Program.Start(log);
        Do(lines);
    }

    /// <summary>Level n saved as chosen and unlocked, then menu, Play, the level's button and loading, as a player goes.</summary>
    public static Run Level(int n, params string[] lines)
    {
        return new Run("pref Level " + n, "pref LevelUnlock " + n, "wait 4", "call MainMenuUI.btn_Play",
            "call LevelSelection.btn_Level " + n, "wait 13").Do(lines);
    }

    public Run Do(params string[] lines)
    {
        foreach (var line in lines)
            Program.Command(line);
        return this;
    }

    public bool Logged(string text) => log.ToString().Contains(text);

    public static GameObject Get(string name) => Engine.Objects.First(o => o.name == name);

    public static Transform T(string name) => Get(name).transform;

    public static string Story => Get("txtStory").GetComponent<UnityEngine.UI.Text>().text;

    /// <summary>An angle read as -180 to 180.</summary>
    public static float Signed(float angle) => angle > 180 ? angle - 360 : angle;
}
