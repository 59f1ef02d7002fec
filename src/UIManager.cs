/*
 * Holds the two score labels and updates them for ScoreManager through the static Instance, which
 * Awake sets before other objects' Update calls use it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance;  // 单例实例
    public Text scoreText;  // 拖动 ScoreText 到这里
    public Text score2Text;
    private float originalFontSize;  // 保存原始字体大小

    void Awake()
    {
        // 设置 Singleton
        Instance = this;
    }

    void Start()
    {
        // 检查是否赋值 scoreText
        if (scoreText == null)
        {
            Debug.LogWarning("Score text not assigned.");
            return;
        }

        // 保存初始字体大小
        originalFontSize = scoreText.fontSize;
    }

    /// <summary>
    /// 更新分数文本和字体大小
    /// </summary>
    /// <param name="score">当前分数</param>
    /// <param name="scale">字体缩放因子</param>
    public void UpdateScoreText(int score, float scale)
    {
        if (scoreText != null)
        {
            scoreText.text = score.ToString();
            // The base is the size saved in Start, so repeated calls don't compound: a base of 30
            // at scale 1.5 gives 45.
            scoreText.fontSize = Mathf.RoundToInt(originalFontSize * scale); // 设置字体大小
        }
    }
    public void UpdateScore2Text(float score2)
    {
        if (score2Text != null)
        {
            // Distance is rounded to a whole number before the unit suffix is added.
            score2Text.text = Mathf.Round(score2).ToString() + "  M";


        }
    }
}
