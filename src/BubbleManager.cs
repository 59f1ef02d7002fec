/*
 * Spawns bubbles and keeps them in its Bubbles list, which each bubble also holds as its Owner, so
 * a bubble's removal shrinks it. Start spawns BubbleCount bubbles. For environment managers it
 * then tops up every 2 seconds, and when AttackInterval is positive it calls AttackPlayer on that
 * period. AttackPlayer adds one bubble per call until there are four, then launches the last one
 * at a random player bubble, which leaves the list on arrival.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


public class BubbleManager : MonoBehaviour
{
    public int BubbleCount;
    public GameObject bubblePrefab;
    /// <summary>
    /// Static, so it is shared by every manager and increases for each environment or enemy bubble
    /// spawned.
    /// </summary>
    static int BubbleIndex = -1;
    public E_BubbleType Type;
    public List<GameObject> Bubbles = new List<GameObject>();
    public float AttackInterval;

    void Start()
    {
        InstantiateBubbles(BubbleCount);
        if (Type == E_BubbleType.E_EnvironmentBubble)
        {
            InvokeRepeating("InstantiateConstantObject", 2.0f, 2.0f);
        }
        if (AttackInterval > 0)
        {
            InvokeRepeating("AttackPlayer", AttackInterval, AttackInterval);
        }
    }

    // 实例化背景气泡
    public void InstantiateConstantObject()
    {
        // Bubbles that drift off screen remove themselves, so a later tick can spawn again under
        // the cap.
        if (Bubbles.Count < GameData.MyInstance.MaxBubbleNumInEnvironment)
        {
            InstantiateBubbles(1);
        }
    }
    void Update()
    {

    }

    void Rock()
    {
    }

    /// <summary>
    /// 批量实例化气泡
    /// </summary>
    /// <param name="Count">实例化的个数</param>
    public void InstantiateBubbles(int Count)
    {
        List<E_Color> colors = new List<E_Color>();
        for (int i = 0; i < Count; i++)
        {
            // The first two colours are free picks; each later one is rerolled only while it
            // matches both of the previous two, so one batch never holds three equal colours in a
            // row. Separate calls do not see each other's colours.
            if (i <= 1)
            {
                E_Color bubbleColor = GetColor();
                colors.Add(bubbleColor);
            }
            else
            {
                E_Color one = colors[i - 2];
                E_Color two = colors[i - 1];

                E_Color tempColor;
                do
                {
                    tempColor = GetColor();
                }
                while (tempColor == one && tempColor == two);
                colors.Add(tempColor);
            }
        }
        

        if (Type == E_BubbleType.E_EnvironmentBubble)
        {
            for (int i = 0; i < Count; i++)
            {
                BubbleIndex++;
                // The int overload of Random.Range excludes its maximum, so the offset is a whole
                // number from -10 to 9.
                Vector3 instantiatePos = transform.position + new Vector3(Random.Range(-10, 10), 0, 0);
                Bubble bubble = Instantiate(GameData.MyInstance.GetBubble(colors[i]), instantiatePos, Quaternion.identity).GetComponent<Bubble>();
                bubble.SetMove(true);
                if (bubble != null)
                {
                    // Index is the list position the bubble is about to take, which DestroyBubble
                    // relies on.
                    bubble.InitInfo(colors[i], Bubbles.Count, E_BubbleType.E_EnvironmentBubble, instantiatePos);
                }
                bubble.transform.parent = this.transform;
                Bubbles.Add(bubble.gameObject);
                bubble.SetOwner(Bubbles);
            }
        }
        else if (Type == E_BubbleType.E_EnemyBubble)
        {
            for (int i = 0; i < Count; i++)
            {
                BubbleIndex++;
                // Stacks upwards: a bubble added when n are present sits n times BubbleDistance
                // above this transform.
                Vector3 instantiatePos = transform.position + new Vector3(0, Bubbles.Count * GameData.MyInstance.BubbleDistance, 0f);
                Bubble bubble = Instantiate(GameData.MyInstance.GetBubble(colors[i]), instantiatePos,
                    Quaternion.identity).GetComponent<Bubble>();
                // Replaced by Bubbles.Count in InitInfo just below.
                bubble.Index = BubbleIndex;
                if (bubble != null)
                {
                    bubble.InitInfo(colors[i], Bubbles.Count, E_BubbleType.E_EnemyBubble, instantiatePos);
                }
                bubble.transform.parent = this.transform;
                Bubbles.Add(bubble.gameObject);
                bubble.SetOwner(Bubbles);
            }
        }
        
    }

    /// <summary>
    /// 玩家吃气泡
    /// </summary>
    /// <param name="EColor"></param>
    public void AddPlayerBubble(E_Color EColor)
    {
        // Height and Index come from childCount rather than Bubbles.Count, so other children of
        // this transform also count.
        Vector3 instantiatePos = transform.position + new Vector3(0, transform.childCount * GameData.MyInstance.BubbleDistance, 0f);
        Bubble bubble = Instantiate(GameData.MyInstance.GetBubble(EColor), instantiatePos,
            Quaternion.identity).GetComponent<Bubble>();

        if (bubble != null)
        {
            bubble.InitInfo(EColor, transform.childCount, E_BubbleType.E_EnemyBubble, instantiatePos);
        }
        bubble.transform.parent = this.transform;
        Bubbles.Add(bubble.gameObject);
        bubble.SetOwner(Bubbles);
    }


    public E_Color GetColor()
    {
        E_Color color = E_Color.e_None;
        // Int overload, so values run 0 to 11: red for 0 to 2 (3 in 12), green 3 to 5 (3 in 12),
        // yellow 6 to 9 (4 in 12), purple 10 and 11 (2 in 12).
        float Random = UnityEngine.Random.Range(0, 12);
        if (Random < 3)
        {
            color = E_Color.e_Red;
        }
        else if (Random < 6)
        {
            color = E_Color.e_Green;
        }
        else if (Random <= 9)
        {
            color = E_Color.e_Yellow;
        }
        else
        {
            color = E_Color.e_Purple;
        }
        return color;
    }

    /// <summary>
    /// AI的攻击
    /// </summary>
    public void AttackPlayer()
    {
        // 发射泡泡数目<4的时候进行实例化
        if (Bubbles.Count < 4)
        {
            InstantiateBubbles(1);
        }
        else
        {
            if (PlayerController.MyInstance && PlayerController.MyInstance.PlayerBubbles.Count > 0)
            {
                // The last bubble in the list is fired, and it stays in Bubbles until it lands.
                GameObject AISource = Bubbles[Bubbles.Count - 1];
                
                //随机生成一个Target
                int rd = UnityEngine.Random.Range(0, PlayerController.MyInstance.PlayerBubbles.Count);              
                GameObject PlayerTarget = PlayerController.MyInstance.PlayerBubbles[rd];
                    
                StartCoroutine(MoveEnemyBubbleToPlayer(AISource, PlayerTarget));
            }              
        }
    }

    IEnumerator MoveEnemyBubbleToPlayer(GameObject Source, GameObject Target)
    {
        Vector3 SourcePoint = Source.transform.position;
        Vector3 TargetPoint = Target.transform.position;

        float startTime = Time.time;
        float journeyLength = Vector3.Distance(SourcePoint, TargetPoint);
        // Speed is distance over one second, so each shot takes about one second whatever its
        // length.
        float speed = journeyLength / 1.0f;


        // The target point is fixed at launch, so a moving target is not followed. Lerp clamps its
        // fraction at 1, so the bubble reaches the point and the loop ends; a start already within
        // 0.3 skips the loop.
        while (Vector3.Distance(Source.transform.position, TargetPoint) > 0.3f)
        {
            float distanceCovered = (Time.time - startTime) * speed;
            float fractionOfJourney = distanceCovered / journeyLength;
            Source.transform.position = Vector3.Lerp(SourcePoint, TargetPoint, fractionOfJourney);
            yield return null; // 等待下一帧，继续移动
        }
        Source.GetComponent <Bubble>().DestroyBubble();
    }
}
