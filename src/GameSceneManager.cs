/*
 * After StartGame and a safe period of SafeTime seconds, sinks the island and the player's bubble
 * container by the same amount each frame. The sinking speed steps up in stages over time.
 */
using UnityEngine;

public class GameSceneManager : MonoBehaviour
{
    public GameObject island; // 岛屿游戏对象
    public float k = 0.5f; // 比例常数k

    public float[] aValues = { 1.0f, 1.5f, 2.0f }; // 各阶段的加速度值
    public float[] timeIntervals = { 85.0f, 150.0f }; // 各阶段切换时间点

    private bool gameStarted = false; // 游戏是否开始标志
    private float startTime = 0.0f; // 游戏开始时间戳
    public float SafeTime = 10f;
    private int currentAIndex = 0; // 当前加速度阶段索引

    public void StartGame()
    {
        gameStarted = true;
        startTime = Time.time;
    }

    public bool GetIsStart()
    {
        return gameStarted;
    }
    void Update()
    {
        if (gameStarted)
        {
            float elapsedTime = Time.time - startTime;

            // 安全时间内不进行岛屿移动
            if (elapsedTime < SafeTime) 
            {
                return;
            }

            // 根据时间切换加速度阶段
            if (currentAIndex < timeIntervals.Length && elapsedTime >= SafeTime + timeIntervals[currentAIndex])
            {
                currentAIndex++;
            }

            // 确保索引不越界
            if (currentAIndex >= aValues.Length)
            {
                currentAIndex = aValues.Length - 1;
            }

            // 岛屿下移
            float a = aValues[currentAIndex];
            // Drop per frame is k/2 times the stage value times deltaTime: with k 0.5 the island
            // sinks 0.25, then 0.375, then 0.5 units per second, constant within a stage.
            float v = k/2 * a * Time.deltaTime;
            island.transform.position -= new Vector3(0.0f, v, 0.0f);

            if (PlayerController.MyInstance)
            {
                // Moved together with the island, so the player's bubbles keep their offset to it.
                PlayerController.MyInstance.PlayerBubblesTransform.position -= new Vector3(0.0f, v, 0.0f);
            }
        }
    }
    public float GetDiffNum()
    {
        return aValues[currentAIndex];
    }
}
