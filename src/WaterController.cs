/*
 * Plays the death sequence when the player touches this trigger, then shows the game over panel.
 * The first contact from a collider tagged Player marks the player dead, stops the virtual camera
 * from following, plays sound 1, and tells CameraRangeAdjuster and ScoreManager the game is over.
 * It acts on the player field rather than on the collider that touched it. Update then moves the
 * player through three timed phases before destroying it.
 */
using UnityEngine;
using Cinemachine;
using UnityEngine.SceneManagement;

public class WaterController : MonoBehaviour
{
    public GameObject player; // 玩家对象
    public GameObject gameOverPanel; // Game Over UI
    public float upwardSpeed = 3f;
    public float downwardSpeed = 5f;
    public float upwardDuration = 0.25f;
    public float downwardDuration = 1f;
    public float delayBeforeGameOver = 1.25f;
    public ScoreManager scoreManager;
    public CameraRangeAdjuster CRA;

    private bool playerCollided = false;
    private float upwardTimer = 0f;
    private float downwardTimer = 0f;
    private float gameOverTimer = 0f;

    private CinemachineVirtualCamera cinemachineVirtualCamera;

    public AudioManager audioManager;

    void Start()
    {
        // 在场景中查找CinemachineVirtualCamera
        cinemachineVirtualCamera = FindObjectOfType<CinemachineVirtualCamera>();

        if (cinemachineVirtualCamera == null)
        {
            Debug.LogError("CinemachineVirtualCamera not found in the scene.");
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // playerCollided makes only the first contact count.
        if (other.CompareTag("Player") && !playerCollided)
        {
            // 玩家碰到Water，标记死亡
            player.GetComponent<PlayerController>().IsDie = true;

            // 中断Cinemachine的跟踪行为
            cinemachineVirtualCamera.Follow = null;

            playerCollided = true;
            audioManager.PlaySFX(1);
            CRA.Gameover();
            scoreManager.GameOver();
            player.GetComponent<Animator>().SetTrigger("Die");
        }
    }

    void Update()
    {
        if (playerCollided)
        {
            // The phases run in order, and each advances only its own timer. With the defaults,
            // the player rises about 3*0.25 = 0.75 units, falls about 5*1 = 5 units, and then
            // waits 1.25 s.
            if (upwardTimer < upwardDuration)
            {
                // 向上移动
                player.transform.Translate(Vector3.up * upwardSpeed * Time.deltaTime);
                upwardTimer += Time.deltaTime;
            }
            else if (downwardTimer < downwardDuration)
            {
                // 向下移动
                player.transform.Translate(Vector3.down * downwardSpeed * Time.deltaTime);
                downwardTimer += Time.deltaTime;
            }
            else if (gameOverTimer < delayBeforeGameOver)
            {
                gameOverTimer += Time.deltaTime;
            }
            else
            {
                Destroy(player);
                if (gameOverPanel != null)
                {
                    gameOverPanel.SetActive(true);
                }
            }
        }
    }
}
