// Play: the host's part of Unity, for playing the game here. It builds the scene, runs its frames at 60
// a second, takes the player's input as typed commands, one a line, and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Drives the game from text. Main optionally seeds Random, loads the scene and prints the first
/// screen. For each line after that, Run turns one command into an input change or a button click
/// and steps frames, and then Screen prints the state again. Screen reads the UI, the player, every
/// bubble column, explosions, the camera and the playing audio through the objects and child order
/// that GameScene built.
/// </summary>
public static class Program
{
    public const float FrameTime = 1f / 60f;
    const string Help = "commands: start | aim X Y | press left|right | release left|right | wait S | restart | quit";

    public static void Main(string[] args)
    {
        // A seed makes Random repeatable across runs; an argument that is not an integer makes
        // int.Parse throw.
        if (args.Length > 0) UnityEngine.Random.InitState(int.Parse(args[0]));
        GameScene.Load();
        Console.WriteLine(Screen());
        string line;
        // Stops at the end of input or at quit; an unknown command prints Help instead of the
        // screen.
        while ((line = Console.ReadLine()) != null && line.Trim() != "quit")
            Console.WriteLine(Run(line) ? Screen() : Help);
    }

    // Runs one command and lets its frames pass; false for a command it doesn't know.
    public static bool Run(string command)
    {
        string[] words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Every command except wait steps a single frame, since FrameTime divided by itself rounds
        // to 1.
        float seconds = FrameTime;
        switch (words.FirstOrDefault())
        {
            case "start": Click(GameScene.StartButton); break;
            case "restart": Click(GameScene.RestartButton); break;
            // The point is converted with the camera as it stands now. The mouse keeps that screen
            // point, so if the camera moves later, the point maps to another world position.
            case "aim" when words.Length == 3 && Number(words[1], out float x) && Number(words[2], out float y):
                Input.mousePosition = Camera.main.WorldToScreenPoint(new Vector3(x, y, 0));
                break;
            case "press" or "release" when words.Length == 2 && words[1] is "left" or "right":
                Input.SetMouseButton(words[1] == "left" ? 0 : 1, words[0] == "press");
                break;
            case "wait" when words.Length == 2 && Number(words[1], out seconds): break;
            default: return false;
        }
        // The frame count is seconds over FrameTime, rounded and at least one: wait 0.5 steps 30
        // frames, while wait 0 or a negative wait steps one.
        for (int i = Math.Max(1, (int)MathF.Round(seconds / FrameTime)); i > 0; i--) Engine.Frame(FrameTime);
        return true;
    }

    static bool Number(string word, out float value) => float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);

    static void Click(Button button)
    {
        // A hidden button is not clicked, yet the command still counts as known and its frame
        // still passes.
        if (button.gameObject.activeInHierarchy) button.onClick.Invoke();
    }

    public static string Screen()
    {
        GameUI ui = UnityEngine.Object.FindObjectOfType<GameUI>();
        GameObject gameOver = GameScene.RestartButton.transform.parent.gameObject;
        // Game over takes precedence over the start panel; with neither shown, the state is
        // playing.
        string panel = gameOver.activeSelf ? "game over" : ui.StartGamePanel.activeSelf ? "start" : "playing";
        string s = $"t={Time.time:0.00}s  panel: {panel}  score: {Shown(UIManager.Instance.scoreText)}  height: {Shown(UIManager.Instance.score2Text)}";
        GameOverUI final = gameOver.GetComponent<GameOverUI>();
        if (gameOver.activeSelf) s += $"  final: {final.MyFinalScore.text} / {final.MyFinalSea.text}";
        PlayerController player = PlayerController.MyInstance;
        if (player)
        {
            // Relies on GameScene's child order: Arm is the first child, with Rope and NotifyLine
            // as its first and second children.
            Transform arm = player.transform.GetChild(0), rope = arm.GetChild(0), line = arm.GetChild(1);
            s += $"\nplayer: {At(player.transform)} facing {(player.transform.localScale.x < 0 ? "left" : "right")}"
                + $"  rope: {player.RopeState}, length {rope.localScale.x:0.00}, {(rope.gameObject.activeSelf ? "shown" : "hidden")}"
                + $"  aim line: {(line.gameObject.activeSelf ? Name(line.GetComponent<SpriteRenderer>().color) : "hidden")}";
        }
        else s += "\nplayer: gone";
        foreach (BubbleManager m in UnityEngine.Object.FindObjectsOfType<BubbleManager>())
            s += $"\n{m.gameObject.name}: " + string.Join(", ", m.Bubbles.Where(b => b).Select(b => b.GetComponent<Bubble>().GetColor().ToString().Substring(2).ToLower() + " " + At(b.transform)));
        foreach (Explode explosion in UnityEngine.Object.FindObjectsOfType<Explode>()) s += $"\nexplosion at {At(explosion.transform)}";
        s += $"\ncamera size {Camera.main.orthographicSize:0.00}  audio: "
            + string.Join(", ", UnityEngine.Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => $"{a.clip.name} at {a.volume:0.00}"));
        return s;
    }

    static string Shown(Text text) => text.gameObject.activeInHierarchy ? $"\"{text.text}\"" : "-";
    static string At(Transform t) => $"({t.position.x:0.0}, {t.position.y:0.0})";

    /// <summary>
    /// Matches the colour against the Color properties of these names by field equality; a colour
    /// equal to none of them makes First throw.
    /// </summary>
    static string Name(Color c) =>
        new[] { "black", "white", "red", "green", "yellow", "magenta" }
            .First(n => typeof(Color).GetProperty(n).GetValue(null).Equals(c));
}
