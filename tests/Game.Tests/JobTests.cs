using System.Linq;
using Cinemachine;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One test a job of ../shared/JOBS.md, each on the scene that Play/ builds, played through Play's commands.
public class JobTests
{
    // A game played by hand with seed 1: three yellow bubbles hooked; the third explodes with the two below it.
    static readonly string[] FirstHook = { "start", "wait 1.5", "aim -4.4 3", "press right", "release right", "wait 1.5" };
    static readonly string[] ThreeHooks = FirstHook.Concat(new[] { "wait 0.01", "aim -2.4 3", "press right", "release right",
        "wait 1.7", "aim 5 3", "press right", "release right", "wait 0.8" }).ToArray();

    public JobTests()
    {
        GameScene.Load();
        UnityEngine.Random.InitState(1);
    }

    internal static void Play(params string[] commands)
    {
        foreach (string command in commands) Assert.True(Program.Run(command));
    }

    internal static T Find<T>() where T : Object => Object.FindObjectOfType<T>();
    static PlayerController Player => PlayerController.MyInstance;
    static BubbleManager Manager(string name) => Object.FindObjectsOfType<BubbleManager>().First(m => m.gameObject.name == name);
    static string[] Colors(BubbleManager m) => m.Bubbles.Select(b => b.GetComponent<Bubble>().GetColor().ToString()).ToArray();
    static Transform Rope => Player.Arm.GetChild(0);
    static string[] Playing(AudioManager audio) =>
        Object.FindObjectsOfType<AudioSource>().Where(a => a.gameObject == audio.gameObject && a.isPlaying).Select(a => a.clip.name).ToArray();

    [Fact]
    public void StartHidesThePanelAndStartsScoringAfterThreeQuarters()
    {
        GameUI ui = Find<GameUI>();
        Play("start", "wait 0.7");
        Assert.True(ui.StartGamePanel.activeSelf);
        Assert.True(ui.startPanel.anchoredPosition.y > 0 && ui.startPanel.GetComponent<CanvasGroup>().alpha < 1);
        Assert.False(ui.ScoreText.activeSelf);
        Play("wait 0.1");
        Assert.False(ui.StartGamePanel.activeSelf);
        Assert.True(ui.ScoreText.activeSelf && ui.gameManager.GetIsStart());
        Assert.Equal("10  M", UIManager.Instance.score2Text.text);
    }

    [Fact]
    public void RightClickBeforeStartSendsNoRope()
    {
        Play("wait 0.1", "press right", "release right", "wait 0.5");
        Assert.Equal(E_RopeState.Rock, Player.RopeState);
        Assert.False(Rope.gameObject.activeSelf);
    }

    [Fact]
    public void PlayerFacesAndPointsTheArmAtTheMouseOnBothSides()
    {
        foreach (Vector2 mouse in new[] { new Vector2(-3, 4), new Vector2(4, -2) })
        {
            Play("wait 0.1", $"aim {mouse.x} {mouse.y}");
            Vector2 player = Player.transform.position, point = Player.RopePoint.position;
            Assert.Equal(mouse.x < 0, Player.transform.localScale.x < 0);
            Vector2 want = (mouse - player).normalized, got = (point - player).normalized;
            Assert.True(Vector3.Distance(want, got) < 0.01f, $"{got.x},{got.y} for {want.x},{want.y}");
        }
    }

    [Fact]
    public void AimLineIsBlackOnTheRightAndTheTopColourOnTheLeft()
    {
        Play("start", "wait 0.1", "press right");
        Assert.Equal(Color.black, Player.NotifyLine.GetComponent<SpriteRenderer>().color);
        Play("release right", "wait 2", "press left");
        Assert.True(Player.NotifyLine.gameObject.activeSelf);
        Assert.Equal(Color.green, Player.NotifyLine.GetComponent<SpriteRenderer>().color); // seed 1: red, red, green
        Play("release left");
        Assert.False(Player.NotifyLine.gameObject.activeSelf);
        Player.PlayerBubbles.Clear();
        Play("press left");
        Assert.False(Player.NotifyLine.gameObject.activeSelf);
    }

    [Fact]
    public void RopeStretchesUntilItLeavesTheViewThenShrinksAndRests()
    {
        Play("start", "aim -8 -4", "press right", "release right");
        Assert.Equal(E_RopeState.Stretch, Player.RopeState);
        Assert.True(Rope.gameObject.activeSelf);
        Play("wait 0.5");
        Assert.Equal(E_RopeState.Stretch, Player.RopeState);
        Assert.True(Rope.localScale.x > 5);
        Play("wait 0.5");
        Assert.Equal(E_RopeState.Shorten, Player.RopeState);
        Play("wait 2");
        Assert.Equal(E_RopeState.Rock, Player.RopeState);
        Assert.False(Rope.gameObject.activeSelf);
    }

    [Fact]
    public void HookedBubbleGoesOnTopOfTheColumnAndLiftsThePlayer()
    {
        BubbleManager floating = Manager("EnvironmentBubbles");
        Play(FirstHook.SkipLast(1).ToArray());
        Play("wait 0.5");
        GameObject hooked = Player.RopePoint.childCount == 1 ? Player.RopePoint.GetChild(0).gameObject : null;
        Assert.NotNull(hooked);
        Assert.Equal(E_RopeState.Shorten, Player.RopeState);
        Play("wait 1");
        Assert.True(hooked == null);
        Assert.DoesNotContain(hooked, floating.Bubbles);
        Assert.Equal(new[] { "e_Red", "e_Red", "e_Green", "e_Yellow" }, Colors(Player.PlayerBubblesTransform.GetComponent<BubbleManager>()));
        Assert.Equal(2, Player.transform.position.y, 3);
    }

    [Fact]
    public void ThreeOfAColourExplodeAndLeaveTheColumn()
    {
        Play(ThreeHooks);
        BubbleManager column = Player.PlayerBubblesTransform.GetComponent<BubbleManager>();
        Play("wait 0.3");
        Assert.Equal(6, column.Bubbles.Count);
        Assert.Null(Find<Explode>());
        Play("wait 0.4");
        Assert.NotNull(Find<Explode>());
        Play("wait 0.6");
        Assert.Equal(new[] { "e_Red", "e_Red", "e_Green" }, Colors(column));
        Assert.Equal(1, Player.transform.position.y, 3);
        Assert.Null(Find<Explode>());
    }

    [Fact]
    public void FloatingBubblesDriftAndTopUpToTheMaximumWithinTheView()
    {
        BubbleManager floating = Manager("EnvironmentBubbles");
        GameData data = Find<GameData>();
        Play("wait 0.1");
        Assert.Equal(3, floating.Bubbles.Count); // seed 1: one of the four begins beyond the view and goes
        GameObject drifting = floating.Bubbles.Last();
        float x = drifting.transform.position.x;
        Play("wait 0.5");
        Assert.NotEqual(x, drifting.transform.position.x);
        int most = 0;
        for (int i = 0; i < 60; i++)
        {
            Play("wait 1");
            int shown = Object.FindObjectsOfType<Bubble>().Count(b => b.transform.parent == floating.transform);
            Assert.True(shown <= data.MaxBubbleNumInEnvironment && shown == floating.Bubbles.Count);
            Assert.All(floating.Bubbles, b => Assert.False(data.IsWaterOutOfHorizontal_Real(b.transform.position.x)));
            most = System.Math.Max(most, shown);
        }
        Assert.Equal(data.MaxBubbleNumInEnvironment, most);
    }

    [Fact]
    public void AIThrowsItsTopBubbleAtTheColumnAndRegrows()
    {
        BubbleManager ai = Manager("AIBubbles");
        Play("wait 5");
        GameObject top = ai.Bubbles[3];
        Play("wait 0.5");
        Assert.True(top.transform.position.x < 6);
        Play("wait 0.6");
        Assert.True(top == null);
        Assert.Equal(3, ai.Bubbles.Count);
        Play("wait 4");
        Assert.Equal(4, ai.Bubbles.Count);
        Assert.Equal(-1, ai.Bubbles[3].transform.position.y, 3);
    }

    [Fact]
    public void IslandSinksAfterTheSafeTimeFasterByStage()
    {
        GameSceneManager manager = Find<GameSceneManager>();
        Play("start");
        float start = Time.time;
        Play("wait 9.5");
        Assert.Equal(-4, manager.island.transform.position.y, 3);
        float[] speeds = new[] { 12f, 100f, 165f }.Select(at =>
        {
            Play($"wait {at - (Time.time - start)}");
            float y = manager.island.transform.position.y;
            Play("wait 1");
            return y - manager.island.transform.position.y;
        }).ToArray();
        Assert.Equal(new[] { 0.25f, 0.375f, 0.5f }, speeds.Select(s => (float)System.Math.Round(s, 3)));
    }

    [Fact]
    public void ScoreGrowsEveryFiveSecondsWithTheTextSwelling()
    {
        Text score = UIManager.Instance.scoreText;
        Play("start", "wait 5.8");
        Assert.Equal("500", score.text);
        Assert.True(score.fontSize > 40);
        Play("wait 0.5");
        Assert.Equal(40, score.fontSize);
        Assert.Equal("28  M", UIManager.Instance.score2Text.text);
    }

    [Fact]
    public void CameraWidensOverElevenAboveTheSeaAndComesBack()
    {
        Camera camera = Camera.main;
        Play(FirstHook);
        Assert.Equal(6, camera.orthographicSize, 1);
        Play("wait 12");
        Assert.Equal(5, camera.orthographicSize, 2);
    }

    [Fact]
    public void DrowningStopsThePlayerAndOpensTheGameOverPanel()
    {
        WaterController water = Find<WaterController>();
        Animator animator = Player.GetComponent<Animator>();
        Play("start", "wait 35.7");
        Assert.False(Player.IsDie);
        Play("wait 0.5");
        Assert.True(Player.IsDie && animator.triggers.Contains("Die"));
        Assert.Null(Find<CinemachineVirtualCamera>().Follow);
        Assert.Contains("splash", Playing(water.audioManager));
        Play("wait 2");
        Assert.False(water.gameOverPanel.activeSelf);
        Play("wait 1");
        Assert.True(water.gameOverPanel.activeSelf);
        Assert.True(Player == null);
    }

    [Fact]
    public void GameOverShowsTheFinalPointsAndHeightWithDeathMusic()
    {
        WaterController water = Find<WaterController>();
        Play("start", "wait 40");
        GameOverUI gameOver = water.gameOverPanel.GetComponent<GameOverUI>();
        Assert.Equal(UIManager.Instance.scoreText.text, gameOver.MyFinalScore.text);
        Assert.Equal(UIManager.Instance.score2Text.text.Replace("  ", " "), gameOver.MyFinalSea.text);
        Assert.False(gameOver.ScoreText.activeSelf);
        Assert.Contains("death music", Playing(water.audioManager));
    }

    [Fact]
    public void RestartLoadsTheSceneAfreshAndTheOldMusicStops()
    {
        AudioManager audio = Find<WaterController>().audioManager;
        Play("start", "wait 40", "restart");
        Assert.True(Find<GameUI>().StartGamePanel.activeSelf);
        Assert.False(Find<WaterController>().gameOverPanel.activeSelf);
        Assert.NotEqual(audio, Find<WaterController>().audioManager);
        Assert.True(audio != null);
        Assert.DoesNotContain("death music", Playing(audio));
        Play("wait 0.1");
        Assert.Equal(new[] { "game music" }, Playing(Find<WaterController>().audioManager));
    }

    [Fact]
    public void MusicCrossFadesToANewPieceAndSoundsPlayByIndex()
    {
        AudioManager audio = Find<WaterController>().audioManager;
        Play("wait 0.1");
        audio.PlayBGM(1);
        audio.PlaySFX(0);
        Play("wait 1.9");
        Assert.Equal(new[] { "game music", "pop" }, Playing(audio));
        Play("wait 0.2");
        Assert.Equal(new[] { "death music", "pop" }, Playing(audio));
        Assert.All(Object.FindObjectsOfType<AudioSource>(), a => Assert.Equal(0.25f, a.volume));
    }

    [Fact]
    public void CloudsComeBackFromTheLeftPastTheScreenEdge()
    {
        CloudPanelMover clouds = Find<CloudPanelMover>();
        Play("wait 0.1");
        clouds.cloudPanel.anchoredPosition = new Vector2(1900, 0);
        Play("wait 0.1");
        Assert.Equal(1910, clouds.cloudPanel.anchoredPosition.x, 0);
        Play("wait 0.2");
        Assert.True(clouds.cloudPanel.anchoredPosition.x < -780);
    }

    [Fact]
    public void SpriteKeepsItsScale()
    {
        KeepChildSpriteUnscaled sprite = Find<KeepChildSpriteUnscaled>();
        Play("aim -3 0");
        sprite.transform.localScale = new Vector3(5, 5, 5);
        Play("wait 0.1");
        Assert.Equal(new Vector3(2, 2, 1), sprite.transform.localScale);
    }
}

// The rules that the jobs rest on.
public class RuleTests
{
    public RuleTests() => GameScene.Load();

    static E_Color[] Column(string colours) => colours.Select(c => c == 'r' ? E_Color.e_Red : E_Color.e_Green).ToArray();

    [Theory]
    [InlineData("rrr", 2, true, 3, 0, 2)]    // a run below the new bubble
    [InlineData("grrrrg", 2, true, 4, 1, 4)] // a run across it
    [InlineData("grrg", 2, false, 0, 0, 0)]  // fewer than three
    [InlineData("r", 0, false, 0, 0, 0)]     // a list under two
    public void CheckWillMergeFindsRunsOfThree(string colours, int pos, bool success, int len, int left, int right)
    {
        InsertRes r = PlayerController.MyInstance.CheckWillMerge(Column(colours).ToList(), pos, E_Color.e_Red);
        Assert.Equal((success, len, left, right), (r.Success, r.Len, r.Left, r.Right));
    }

    [Fact]
    public void BordersFollowTheCameraView()
    {
        JobTests.Play("wait 2");
        GameData data = JobTests.Find<GameData>();
        Camera camera = Camera.main;
        float height = camera.orthographicSize, width = height * camera.aspect, x = camera.transform.position.x, y = camera.transform.position.y;
        Assert.Equal(new[] { x - width, x + width, y - height, y + height }, new[] { data.leftBoundary, data.rightBoundary, data.bottomBoundary, data.topBoundary }, (a, b) => System.Math.Abs(a - b) < 0.001f);
        Assert.True(data.IsOutOfBorder(new Vector3(x, y + height + 0.1f, 0)) && !data.IsOutOfBorder(new Vector3(x - width + 0.1f, y - height + 0.1f, 0)));
        Assert.True(data.IsWaterOutOfHorizontal(x + width - 0.9f) && !data.IsWaterOutOfHorizontal(x + width - 1.1f));
        Assert.True(data.IsWaterOutOfHorizontal_Real(x - width - 0.1f) && !data.IsWaterOutOfHorizontal_Real(x - width + 0.1f));
    }

    [Fact]
    public void BatchesNeverHoldThreeOfAColourInARow()
    {
        BubbleManager ai = Object.FindObjectsOfType<BubbleManager>().First(m => m.AttackInterval > 0);
        UnityEngine.Random.InitState(1);
        ai.InstantiateBubbles(40);
        E_Color[] colours = ai.Bubbles.Select(b => b.GetComponent<Bubble>().GetColor()).ToArray();
        Assert.DoesNotContain(Enumerable.Range(2, 38), i => colours[i] == colours[i - 1] && colours[i] == colours[i - 2]);
    }

    [Fact]
    public void WrongAudioIndexesOnlyWarn()
    {
        AudioManager audio = JobTests.Find<AudioManager>();
        JobTests.Play("wait 0.1");
        System.IO.TextWriter console = System.Console.Out;
        System.IO.StringWriter log = new System.IO.StringWriter();
        System.Console.SetOut(log);
        audio.PlayBGM(2);
        audio.PlayBGM(-1);
        audio.PlaySFX(5);
        System.Console.SetOut(console);
        Assert.Equal(3, log.ToString().Split("warning: Invalid").Length - 1);
    }
}
