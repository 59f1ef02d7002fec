/*
 * Handles the start screen: a click slides the start panel up while fading it, then starts the
 * music and the game. After 0.75 seconds it starts scoring, shows the score text and hides the
 * start panel object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameUI : MonoBehaviour
{
    public GameSceneManager gameManager;
    public GameObject StartGamePanel;
    public GameObject ScoreText;
    public AudioManager audioManager;
    public float moveSpeed = 100f; // 移动速度
    public float fadeSpeed = 1f; // 渐变速度
    public ScoreManager SM;

    public RectTransform startPanel; // 第一个面板的 RectTransform 组件

    private bool isTransitioning = false;

    public void OnClickStartGame()
    {
        // The flag only guards the panel animation; the music, game start and delayed call below
        // run on each click.
        if (!isTransitioning)
        {
            isTransitioning = true;
            StartCoroutine(TransitionPanel());
        }
        audioManager.OnGameStartButtonClick();
        gameManager.StartGame();
        Invoke("DelayedFunction", 0.75f);
    }

    private void DelayedFunction()
    {
        SM.SetGameStart();
        // 设置得分文本为激活状态
        ScoreText.SetActive(true);
        // 关闭开始界面
        StartGamePanel.SetActive(false);
    }
    IEnumerator TransitionPanel()
    {
        CanvasGroup canvasGroup = startPanel.GetComponent<CanvasGroup>();
        if (canvasGroup == null)
        {
            canvasGroup = startPanel.gameObject.AddComponent<CanvasGroup>();
        }

        // With moveSpeed 100 the 500 unit climb takes 5 seconds, while fadeSpeed 1 takes a full
        // alpha to 0 in 1 second.
        Vector2 targetPosition = startPanel.anchoredPosition + new Vector2(0, 500f); // 目标位置
        float targetAlpha = 0f; // 目标透明度

        // Runs until both the rise and the fade are done; MoveTowards never overshoots, so both
        // conditions end.
        while (startPanel.anchoredPosition.y < targetPosition.y || canvasGroup.alpha > targetAlpha)
        {
            startPanel.anchoredPosition =
                Vector2.MoveTowards(startPanel.anchoredPosition, targetPosition, moveSpeed * Time.deltaTime);
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, fadeSpeed * Time.deltaTime);
            yield return null;
        }
    }

    public void RestartGame()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
}
