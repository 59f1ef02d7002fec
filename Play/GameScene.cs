// The scene "Game", built in code the way the editor's scene would hold it: the host's part of Unity,
// for playing the game here. Prefabs are kept under an inactive object so that, like assets, they take
// no part in the frames, the searches or the triggers.
using System;
using Cinemachine;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Builds the Game scene in code. Load registers Build under the scene's name, requests the load
/// and runs one frame so the pending load happens. Build creates the data and prefabs, the audio,
/// the managers, the player with its island and bubble columns, the cameras, the UI and the sea, in
/// that order, because each later step is handed objects made earlier. Every object is made through
/// Make, which parents and places it. StartButton and RestartButton stay public so that Program can
/// click them and can find the game over panel.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Program clicks these only while they are active in the hierarchy, and it reads
    /// RestartButton's parent as the game over panel.
    /// </summary>
    public static Button StartButton, RestartButton;

    // Builds the scene, ready for its first frame.
    public static void Load()
    {
        // Registering must come first: LoadScene only names the scene, and the builder is looked
        // up by that name when the load is carried out.
        SceneManager.Register("Game", Build);
        SceneManager.LoadScene("Game");
        // The load stays pending until the end of a frame, so a frame of zero time is run here to
        // build the scene before Program prints its first screen.
        Engine.Frame(0);
    }

    /// <summary>
    /// Runs while the scene is loading, so no component added here is woken until all of it is
    /// built. The order of the calls follows only which objects each step must be handed.
    /// </summary>
    static void Build()
    {
        Data();
        AudioManager audio = Audio();
        GameObject manager = Make("GameManager");
        GameSceneManager gameManager = manager.AddComponent<GameSceneManager>();
        ScoreManager score = manager.AddComponent<ScoreManager>();
        Make("InputBlocker").AddComponent<InputBlocker>().gameManager = gameManager;
        PlayerController player = Player(gameManager);
        CameraRangeAdjuster zoom = Cameras(player.gameObject);
        GameObject gameOverPanel = UI(gameManager, score, audio);
        Sea(player.gameObject, gameOverPanel, score, zoom, audio);
    }

    /// <summary>
    /// Makes a named object with any extra component types, sets its parent and only then its local
    /// position. Setting the parent keeps the world position, so x and y end up relative to the
    /// parent. For example, Player at (0, 5) under Island at (0, -4) lands at world (0, 1).
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, params Type[] types)
    {
        GameObject go = new GameObject(name, types);
        go.transform.parent = parent;
        go.transform.localPosition = new Vector3(x, y, 0);
        return go;
    }

    static T Trigger<T>(GameObject go) where T : Collider2D
    {
        T collider = go.AddComponent<T>();
        collider.isTrigger = true;
        return collider;
    }

    static void Data()
    {
        GameObject assets = Make("Prefabs");
        assets.SetActive(false);
        GameData data = Make("GameData").AddComponent<GameData>();
        // One bubble prefab per colour, added to GameData's list in this order, so indices 0 to 3
        // hold red, green, yellow and magenta.
        foreach (Color color in new[] { Color.red, Color.green, Color.yellow, Color.magenta })
        {
            GameObject bubble = Make("Bubble", assets.transform);
            bubble.AddComponent<Bubble>();
            bubble.AddComponent<Animator>();
            bubble.AddComponent<Rigidbody2D>();
            // With radius 0.45, two bubble triggers touch only when their centres are within 0.9
            // of each other.
            Trigger<CircleCollider2D>(bubble).radius = 0.45f;
            bubble.AddComponent<SpriteRenderer>().color = color;
            data.Bubbles.Add(bubble);
        }
        data.ExploreEffect = Make("Explosion", assets.transform);
        data.ExploreEffect.AddComponent<Explode>();
        data.BubbleDistance = 1;
        data.ExplodeDestroyTime = 0.5f;
        data.MaxBubbleNumInEnvironment = 6;
    }

    static AudioManager Audio()
    {
        AudioManager audio = Make("AudioManager").AddComponent<AudioManager>();
        // The clips are blank and told apart only by name; Program prints these names for the
        // sources that are playing.
        audio.bgmClips = new[] { new AudioClip { name = "game music" }, new AudioClip { name = "death music" } };
        audio.sfxClips = new[] { new AudioClip { name = "pop" }, new AudioClip { name = "splash" } };
        return audio;
    }

    // The island carries the player; the player's column of bubbles stands beside it and sinks with it.
    static PlayerController Player(GameSceneManager gameManager)
    {
        GameObject island = Make("Island", null, 0, -4);
        gameManager.island = island;
        GameObject body = Make("Player", island.transform, 0, 5);
        body.tag = "Player";
        PlayerController player = body.AddComponent<PlayerController>();
        body.AddComponent<Animator>();
        body.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 1);
        // Program relies on this creation order: Arm is the player's first child, and under it
        // Rope comes before NotifyLine.
        GameObject arm = Make("Arm", body.transform);
        GameObject rope = Make("Rope", arm.transform);
        Make("NotifyLine", arm.transform).AddComponent<SpriteRenderer>();
        GameObject point = Make("RopePoint", rope.transform, 1, 0);
        point.tag = "RopePoint";
        point.AddComponent<RopePoint>();
        Trigger<CircleCollider2D>(point).radius = 0.2f;
        GameObject sprite = Make("Hat", body.transform, 0, 0.6f);
        sprite.AddComponent<SpriteRenderer>();
        sprite.AddComponent<KeepChildSpriteUnscaled>();
        player.Speed = 10;
        player.PlayerBubblesTransform = Bubbles("PlayerBubbles", 0, -4, E_BubbleType.E_EnemyBubble, 3).transform;
        Bubbles("EnvironmentBubbles", 0, 3, E_BubbleType.E_EnvironmentBubble, 4);
        // The AI column stands six units right of the island, and it is the only column given an
        // attack interval.
        Bubbles("AIBubbles", 6, -4, E_BubbleType.E_EnemyBubble, 4).AttackInterval = 5;
        return player;
    }

    static BubbleManager Bubbles(string name, float x, float y, E_BubbleType type, int count)
    {
        BubbleManager bubbles = Make(name, null, x, y).AddComponent<BubbleManager>();
        bubbles.Type = type;
        bubbles.BubbleCount = count;
        return bubbles;
    }

    static CameraRangeAdjuster Cameras(GameObject player)
    {
        GameObject main = Make("Main Camera");
        main.tag = "MainCamera";
        // Starts the main camera over the player's world position, (0, 1) at build time, and 10
        // units back along z.
        main.transform.position = new Vector3(player.transform.position.x, player.transform.position.y, -10);
        main.AddComponent<Camera>().orthographicSize = 5;
        GameObject virtualCamera = Make("CM vcam");
        CinemachineVirtualCamera lens = virtualCamera.AddComponent<CinemachineVirtualCamera>();
        lens.Follow = player.transform;
        // The camera and the lens both start at size 5, so they agree before the adjuster changes
        // anything.
        lens.m_Lens.OrthographicSize = 5;
        CameraRangeAdjuster zoom = virtualCamera.AddComponent<CameraRangeAdjuster>();
        zoom.virtualCamera = lens;
        zoom.PlayerObject = player;
        return zoom;
    }

    static void Sea(GameObject player, GameObject gameOverPanel, ScoreManager score, CameraRangeAdjuster zoom, AudioManager audio)
    {
        GameObject sea = Make("Sea", null, 0, -10);
        // The trigger spans 200 by 8 around (0, -10): x from -100 to 100 and y from -14 to -6.
        Trigger<BoxCollider2D>(sea).size = new Vector2(200, 8);
        WaterController water = sea.AddComponent<WaterController>();
        water.player = player;
        water.gameOverPanel = gameOverPanel;
        water.scoreManager = score;
        water.CRA = zoom;
        water.audioManager = audio;
        // Set here and not in Cameras, because the sea is built after the adjuster.
        zoom.ocean = sea;
    }

    static Text Label(string name, Transform parent, int fontSize = 14)
    {
        Text text = Make(name, parent).AddComponent<Text>();
        text.fontSize = fontSize;
        return text;
    }

    // Returns the game over panel, inactive until the player drowns.
    static GameObject UI(GameSceneManager gameManager, ScoreManager score, AudioManager audio)
    {
        // Both labels sit under ScoreText, so hiding it hides both, and Program then shows them as
        // "-".
        GameObject scoreText = Make("ScoreText");
        UIManager texts = Make("UIManager").AddComponent<UIManager>();
        texts.scoreText = Label("Score", scoreText.transform, 40);
        texts.score2Text = Label("Sea", scoreText.transform, 40);
        scoreText.SetActive(false);

        // Passing RectTransform makes it the object's transform, and the casts below depend on
        // that.
        GameObject startPanel = Make("StartPanel", null, 0, 0, typeof(RectTransform));
        StartButton = Make("StartButton", startPanel.transform).AddComponent<Button>();
        GameObject clouds = Make("CloudPanel", startPanel.transform, 0, 0, typeof(RectTransform));
        ((RectTransform)clouds.transform).sizeDelta = new Vector2(800, 200);
        clouds.AddComponent<CloudPanelMover>().cloudPanel = (RectTransform)clouds.transform;

        GameUI gameUI = Make("GameUI").AddComponent<GameUI>();
        gameUI.gameManager = gameManager;
        gameUI.StartGamePanel = startPanel;
        gameUI.ScoreText = scoreText;
        gameUI.audioManager = audio;
        gameUI.SM = score;
        gameUI.startPanel = (RectTransform)startPanel.transform;
        StartButton.onClick.AddListener(gameUI.OnClickStartGame);

        GameObject gameOverPanel = Make("GameOverPanel");
        GameOverUI gameOver = gameOverPanel.AddComponent<GameOverUI>();
        // The same button is kept for Program and handed to GameOverUI. Its parent is the panel
        // that Program looks up.
        RestartButton = gameOver.restartButton = Make("RestartButton", gameOverPanel.transform).AddComponent<Button>();
        gameOver.audioManager = audio;
        gameOver.ScoreText = scoreText;
        gameOver.MyFinalScore = Label("FinalScore", gameOverPanel.transform);
        gameOver.MyFinalSea = Label("FinalSea", gameOverPanel.transform);
        gameOver.SM = score;
        // Hidden only after its children are set up; the sea's WaterController is handed this
        // panel.
        gameOverPanel.SetActive(false);
        return gameOverPanel;
    }
}
