/*
 * Holds shared game settings and screen bounds, reached through the lazily found GameData
 * singleton. Awake maps each colour to a bubble prefab. Update recomputes the camera's world
 * rectangle every frame, so the boundary checks used by bubbles follow camera movement and zoom.
 * Also declares the colour and bubble type enums and the InsertRes result struct.
 */
using System.Collections.Generic;
using UnityEngine;

public enum E_Color
{
    e_None = 0,
    e_Red ,
    e_Green,
    e_Yellow,
    e_Purple,
}

public enum E_BubbleType
{
    E_PlayerBubble,     // 玩家泡泡类型
    E_EnemyBubble,      // 对手泡泡类型
    E_EnvironmentBubble // 环境中的泡泡类型
}
public struct InsertRes
{
    public bool Success;
    public int Len;
    public int Left;
    public int Right;
    public List<E_Color> InsertColors;

    public InsertRes(bool success, int len, int left, int right, List<E_Color> colors)
    {
        Success = success;
        Len = len;
        Left = left;
        Right = right;
        InsertColors = colors;
    }
}

public class GameData : MonoBehaviour
{
    [Header("红->绿->黄->紫色")]
    public List<GameObject> Bubbles = new List<GameObject>();

    [Header("两个泡泡竖直排放的距离")]
    public float BubbleDistance;
    private static GameData instance;

    public Dictionary<E_Color, GameObject> BubbleDic = new Dictionary<E_Color, GameObject>();


    [Header("爆炸效果")]
    public GameObject ExploreEffect;

    [Header("爆炸时间")]
    public float ExplodeDestroyTime;

    [Header("环境中最多的泡泡数量")]
    public float MaxBubbleNumInEnvironment;

    public static GameData MyInstance
    {
        get
        {
            if (instance == null)
            {
                // Looked up on first access and cached; if no GameData is in the scene this
                // returns null.
                instance = FindObjectOfType<GameData>();
            }
            return instance;
        }
    }

    private void Awake()
    {
        // Prefabs are taken by list order red, green, yellow, purple, so Bubbles needs at least
        // four entries; e_None gets no entry.
        BubbleDic.Add(E_Color.e_Red, Bubbles[0]);
        BubbleDic.Add(E_Color.e_Green, Bubbles[1]);
        BubbleDic.Add(E_Color.e_Yellow, Bubbles[2]);
        BubbleDic.Add(E_Color.e_Purple, Bubbles[3]);
    }
    void Start()
    {



    }

    void Update()
    {
        Camera mainCamera = Camera.main;

        // 相机的范围
        float cameraHeight = 2f * mainCamera.orthographicSize;              // 计算相机纵轴的范围
        // Orthographic size is half the view height: size 5 at 16:9 gives height 10 and width
        // about 17.78, so the side edges sit 8.89 from the camera.
        float cameraWidth = cameraHeight * mainCamera.aspect;               // 计算相机在横轴的范围

        // 根据相机的范围存储左右边界
        leftBoundary = mainCamera.transform.position.x - cameraWidth / 2f;  // 相机范围左边界
        rightBoundary = mainCamera.transform.position.x + cameraWidth / 2f; // 相机范围右边界
        bottomBoundary = mainCamera.transform.position.y - cameraHeight / 2f; // 相机范围底边界
        topBoundary = mainCamera.transform.position.y + cameraHeight / 2f;  // 相机范围高边界
    }

    public float leftBoundary;  
    public float rightBoundary; 
    public float bottomBoundary; 
    public float topBoundary; 

    public bool IsOutOfBorder(Vector3 Position)
    {
        if (Position.x < leftBoundary || Position.x > rightBoundary || Position.y > topBoundary || Position.y < bottomBoundary)
            return true;
        return false;
    }

    public bool IsWaterOutOfHorizontal(float X)
    {
        // Inset one unit from each side; bubbles use this as their bounce line.
        float LeftBoundary = leftBoundary + 1f;
        float RightBoundary = rightBoundary - 1f;

        if (X < LeftBoundary || X > RightBoundary)
            return true;
        return false;
    }

    public bool IsWaterOutOfHorizontal_Real(float X)
    {
        if (X < leftBoundary || X > rightBoundary)
            return true;
        return false;
    }

    public GameObject GetBubble(E_Color Color)
    {
        // The dictionary indexer throws KeyNotFoundException for a colour with no prefab, such as
        // e_None.
        return BubbleDic[Color];
    }
}
