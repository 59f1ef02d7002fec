/*
 * Keeps two scores that run only after SetGameStart and stop after GameOver. Each Update reads the
 * difficulty from the GameSceneManager on the same object and recomputes the distance score from
 * elapsed time. It also adds 500 to the points score every 5 seconds and starts a pulse, in which
 * UIManager.Instance enlarges and then shrinks the score text. GetFinalScore returns the points
 * score for 1 and the distance score for any other number.
 */
using UnityEngine;

public class ScoreManager : MonoBehaviour
{

    public int score = 0;
    public float scaleUpFactor = 1.5f;
    public float scaleDuration = 0.15f;
    private float timer = 0f;
    private bool isScalingUp = false;
    private bool isScalingDown = false;
    private float scaleTimer = 0f;
    public float Height = 10f;
    float timer2 = 0f;
    GameSceneManager GSM;
    public float score2 = 0;
    float DiffNum;
    bool isGameOver = false;
    bool isGameStart = false;

    void Start()
    {
        GSM = GetComponent<GameSceneManager>();
    }
    public void SetGameStart()
    {
        isGameStart = true;
    }
    // Update is called once per frame
    void Update()
    {
        if (!isGameOver && isGameStart)
        {
            DiffNum = GSM.GetDiffNum();
            UpdateScore2();
            timer += Time.deltaTime;
            timer2 += Time.deltaTime;
            // 每5秒增加500分
            if (timer >= 5f)
            {
                score += 500;
                timer = 0f;
                isScalingUp = true;
                scaleTimer = 0f;
            }

            // 处理缩放逻辑
            if (isScalingUp)
            {
                scaleTimer += Time.deltaTime;
                // The pulse has two phases of scaleDuration each. With the defaults of 0.15 s and
                // 1.5, halfway up (0.075 s) gives scale 1.25, and the whole pulse lasts about 0.3
                // s. The points text changes only during a pulse.
                if (scaleTimer < scaleDuration)
                {
                    float scale = Mathf.Lerp(1f, scaleUpFactor, scaleTimer / scaleDuration);
                    UIManager.Instance.UpdateScoreText(score, scale);
                }
                else
                {
                    isScalingUp = false;
                    isScalingDown = true;
                    scaleTimer = 0f;
                }
            }

            if (isScalingDown)
            {
                scaleTimer += Time.deltaTime;
                if (scaleTimer < scaleDuration)
                {
                    float scale = Mathf.Lerp(scaleUpFactor, 1f, scaleTimer / scaleDuration);
                    UIManager.Instance.UpdateScoreText(score, scale);
                }
                else
                {
                    isScalingDown = false;
                    // This last call puts the font back to exactly its original size.
                    UIManager.Instance.UpdateScoreText(score, 1f);
                }
            }




        }
    }

    private void UpdateScore2()
    {
        // Distance grows linearly with time: 4 s with Height 10 and DiffNum 1 gives 4*10/2*1 = 20.
        // Any result under 10 is shown as 10.
        float Score = timer2 * Height / 2f * DiffNum;
        score2 = Score < 10f ? 10f : Score;

        // 使用 UIManager 更新 UI
        UIManager.Instance.UpdateScore2Text(score2);
    }

    public void SetisScalingUp()
    {
        isScalingUp = true;
    }
    public float GetFinalScore(int num)
    {
        if (num == 1) return score;
        return score2;
    }

    public void GameOver()
    {
        isGameOver = true;
    }
}
