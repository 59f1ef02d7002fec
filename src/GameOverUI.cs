/*
 * Runs the game over screen: hides the score text, plays the death music, shows the final values
 * rounded to whole numbers each frame, and restarts by reloading the current scene.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameOverUI : MonoBehaviour
{
    public Button restartButton;
    public AudioManager audioManager;
    public GameObject ScoreText;

    public Text MyFinalScore;
    public Text MyFinalSea;
    public ScoreManager SM;
    void Start()
    {
        ScoreText.SetActive(false);
        // 绑定按钮事件
        if (restartButton != null)
        {
            restartButton.onClick.AddListener(RestartGame);
        }
        else
        {
            Debug.LogWarning("Restart button not assigned.");
        }

        // 播放游戏结束界面的背景音乐
        if (audioManager != null)
        {
            audioManager.PlayDeathBGM();
        }
        else
        {
            Debug.LogWarning("AudioManager not assigned.");
        }
    }

    void Update()
    {
        // Refreshed every frame; the second value is shown with an M suffix.
        MyFinalScore.text = Mathf.Round(SM.GetFinalScore(1)).ToString();
        MyFinalSea.text = Mathf.Round(SM.GetFinalScore(2)).ToString() + " M";
    }

    // 重新游戏按钮点击事件
    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
        // Scene loading finishes after this frame, so this call still runs, and the AudioManager
        // survives the reload because it is kept across loads.
        audioManager.StopBGM();
    }
}
