/*
 * Drives the player's aiming, rope and bubble column. Each Update, while IsDie is false, mouse
 * input shows either the rope or the aim line, and then the E_RopeState machine runs. In Rock the
 * body and arm turn toward the cursor, Stretch lengthens the rope, and Shorten pulls it back and
 * moves the bubbles hanging from RopePoint into the column through BubbleManager. Each moved
 * bubble is tested with CheckWillMerge: a run of three or more is cleared later by the
 * RemoveMergeObjects coroutine, otherwise UpdatePlayerPos sets the player on top of the column.
 */
using Cinemachine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;



/// <summary>
/// Rope phases: Rock is idle aiming, Stretch extends the rope each frame, and Shorten retracts it
/// and then returns to Rock.
/// </summary>
public enum E_RopeState
{
    Rock,
    Stretch,
    Shorten,
}

public class PlayerController : MonoBehaviour
{

    public float Interval;
    public Transform Arm;
    Transform Rope;
    public Transform RopePoint;
    public Transform NotifyLine;
    public Transform PlayerBubblesTransform;
    public CapsuleCollider2D MyCollider;

    Vector2 MousePos;
    Vector2 Direction;
    float Timer;
    /// <summary>
    /// Size of the body's scale, taken from its starting y scale; x is later set to plus or minus
    /// this value to face the cursor.
    /// </summary>
    float FlipY;
    Animator Animator;

    E_RopeState State;
    Vector3 Dir;
    public List<GameObject> PlayerBubbles = new List<GameObject>();

    /// <summary>
    /// Current rope length, used directly as the rope's x scale; it is set back to 1 after each
    /// retraction.
    /// </summary>
    float Length;
    public float Speed = 2f;

    public bool IsDie = false;
    public E_RopeState RopeState { set { State = value; } get { return State; } }
    private static PlayerController instance;
    /// <summary>
    /// Found lazily with FindObjectOfType on first access and then cached; if no PlayerController
    /// exists it stays null and the search repeats on the next access.
    /// </summary>
    public static PlayerController MyInstance
    {
        get
        {
            if (instance == null)
            {
                instance = FindObjectOfType<PlayerController>();
            }
            return instance;
        }

    }
    private void Start()
    {
        PlayerBubbles = PlayerBubblesTransform.GetComponent<BubbleManager>().Bubbles;
        Animator = GetComponent<Animator>();
        MyCollider = GetComponent<CapsuleCollider2D>();
        FlipY = transform.localScale.y;
        State = E_RopeState.Rock;
        Dir = Vector3.back;
        // The hierarchy must be player > Arm (child 0) > Rope (child 0) and NotifyLine (child 1),
        // with RopePoint as child 0 of Rope.
        Arm = transform.GetChild(0);
        Rope = Arm.GetChild(0);
        NotifyLine = Arm.GetChild(1);
        RopePoint = Rope.GetChild(0);
        Length = 1;
        Rope.gameObject.SetActive(false);
        NotifyLine.gameObject.SetActive(false);
    }
    void Update()
    {
        if (IsDie) return;

        // While either button is held, the rope is hidden and the aim line is shown; if both are
        // held, the right button decides the line colour.
        if (Input.GetMouseButton(1) || Input.GetMouseButton(0))
        {
            Rope.gameObject.SetActive(false);
            NotifyLine.gameObject.SetActive(true);

            if (Input.GetMouseButton(1))
            {
                NotifyLine.GetComponent<SpriteRenderer>().color = Color.black;
            }
            else if (Input.GetMouseButton(0))
            {

                // The aim line takes the colour of the last bubble in PlayerBubbles. An E_Color
                // with no case here leaves it white, and an empty list hides the line.
                if (PlayerBubbles.Count > 0)
                {
                    E_Color color = PlayerBubbles[PlayerBubbles.Count - 1].GetComponent<Bubble>().GetColor();
                    Color color2 = Color.white;
                    if (color == E_Color.e_Green)
                    {
                        color2 = Color.green;
                    }
                    else if (color == E_Color.e_Red)
                    {
                        color2 = Color.red;
                    }
                    else if (color == E_Color.e_Yellow)
                    {
                        color2 = Color.yellow;
                    }
                    else if (color == E_Color.e_Purple)
                    {
                        color2 = Color.magenta;
                    }
                    NotifyLine.GetComponent<SpriteRenderer>().color = color2;
                }
                else
                {
                    NotifyLine.gameObject.SetActive(false);
                }
            }

        }
        else if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonUp(1))
        {
            Rope.gameObject.SetActive(true);
            NotifyLine.gameObject.SetActive(false);

        }
        else if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonUp(0))
        {
            Rope.gameObject.SetActive(false);
            NotifyLine.gameObject.SetActive(false);

        }

        if (State == E_RopeState.Rock)
        {
            // Aiming happens only while the rope is idle, so facing and arm angle stay fixed
            // during Stretch and Shorten.
            MousePos = Camera.main.ScreenToWorldPoint(Input.mousePosition);

            if (MousePos.x < transform.position.x)
            {
                transform.localScale = new Vector3(-FlipY, FlipY, 1);
            }
            else transform.localScale = new Vector3(FlipY, FlipY, 1);



            Direction = (MousePos - new Vector2(transform.position.x, transform.position.y)).normalized;

            // Multiplying by the x scale reverses the vector when the body is mirrored. For
            // example, a cursor to the left gives Direction (-1,0) and x scale -FlipY, so
            // Arm.right receives (FlipY,0).
            Arm.right = Direction * transform.localScale.x;

            // Either a right-button press or a right-button release starts the rope.
            if (Input.GetMouseButtonDown(1) || Input.GetMouseButtonUp(1))
            {
                State = E_RopeState.Stretch;
            }
        }
        else if (State == E_RopeState.Stretch)
        {
            Stretch();


        }
        else  if (State == E_RopeState.Shorten)
        {
           Shorten();


        }

    }

    void Shoot()
    {
        
        if (Timer != 0)
        {
            Timer -= Time.deltaTime;
            if (Timer <= 0)
            {
                Timer = 0;
            }
        }

        if (Input.GetButton("Fire1"))
        {
            if (Timer == 0)
            {
                Timer = Interval;
                Fire();
            }
        }
    }

    void Fire()
    {
    }


    void Stretch()
    {
        // Extension stops at length 80 or once the tip leaves GameData's border. At the default
        // Speed of 2, growing from 1 to 80 takes about 39.5 seconds.
        if (Length >= 80 || GameData.MyInstance.IsOutOfBorder(RopePoint.position))
        {
            State = E_RopeState.Shorten;
            return;
        }
        Length += Time.deltaTime * Speed;

        Rope.localScale = new Vector3(Length, Rope.localScale.y, Rope.localScale.z);
        // The tip's x scale is the inverse of the rope's, so the two cancel out: at Length 4 the
        // rope is 4x and the tip 0.25x, which keeps the tip at its original width.
        RopePoint.localScale = new Vector3(1 / Length, RopePoint.localScale.y, RopePoint.localScale.z);
   
    }
    void Shorten()
    {
        // Retraction ends once Length reaches 0.2 or less; Length goes back to 1 so the next cast
        // starts from unit scale.
        if (Length <= 0.2)
        {
            Length = 1;

            // The counter only sets the number of passes, which is childCount minus 2 when there
            // are more than 2 children (5 children give 3 passes). Each pass calls DestroyBubble
            // on the first child.
            for (int i = RopePoint.childCount - 1; i > 1; i--)
            {
                GameObject Obj1 = RopePoint.GetChild(0).gameObject;

                Obj1.GetComponent<Bubble>().DestroyBubble();
            }


            // Runs once per child present when the loop starts and always takes child 0. Its
            // colour is added to the player's column before the merge test.
            for (int i = RopePoint.childCount - 1; i >= 0; i--)
            {

                GameObject Obj1 = RopePoint.GetChild(0).gameObject;
                E_Color color = Obj1.GetComponent<Bubble>().GetColor();

                Obj1.GetComponent<Bubble>().DestroyBubble();
                PlayerBubblesTransform.GetComponent<BubbleManager>().AddPlayerBubble(color);


                List<E_Color> TestColors = new List<E_Color>();
                for (int j = 0; j < PlayerBubbles.Count; j++)
                {
                    TestColors.Add(PlayerBubbles[j].GetComponent<Bubble>().GetColor());
                }

                // The test position is the last child index of the column container, tested
                // against the colour just added.
                InsertRes r = CheckWillMerge(TestColors, PlayerBubblesTransform.childCount - 1, color);
                
                if (r.Success)
                {
       
                    // Clearing is delayed inside the coroutine, which also repositions the player
                    // after the clear.
                    StartCoroutine(RemoveMergeObjects(0.5f, r.Left, r.Right, r.Len));

                }
                else
                {
                    UpdatePlayerPos(); 
                }




            }
     
            // Turns the tip's collider back on and returns to aiming with the rope hidden.
            RopePoint.GetComponent<Collider2D>().enabled = true;
            State = E_RopeState.Rock;
            Rope.gameObject.SetActive(false);
        }
        else
        {

            Length -= Time.deltaTime * Speed;


            Rope.localScale = new Vector3(Length, Rope.localScale.y, Rope.localScale.z);
            RopePoint.localScale = new Vector3(1 / Length, RopePoint.localScale.y, RopePoint.localScale.z);

        }
    }

    /// <summary>
    /// 检测是否会触发归并销毁
    /// </summary>
    /// <param name="Colors">要检测的列表</param>
    /// <param name="Pos">列表中的位置</param>
    /// <param name="NewColor">新添加的颜色</param>
    /// <returns>返回检测结果</returns>
    public InsertRes CheckWillMerge(List<E_Color> Colors, int Pos, E_Color NewColor)
    {
        // Counts the run of NewColor around Pos, counting the Pos entry itself as one without
        // reading it. A list with fewer than two entries can never reach three, so it fails at
        // once.
        InsertRes res = new InsertRes();
        if (Colors.Count < 2) { res.Success = false; return res; }
        int ColorCount = Colors.Count;
        int ThisCnt = 1;
        int StartPoint = Pos - 1;
        int EndPoint = Pos + 1;

        // Each scan stops on the first different colour. This leaves StartPoint and EndPoint one
        // step outside the run, or at -1 and ColorCount when the list edge was reached.
        for (; StartPoint >= 0; StartPoint--)
        {
            if (Colors[StartPoint] == NewColor)
            {
                ThisCnt++;
            }
            else break;
        }

        for (; EndPoint < ColorCount; EndPoint++)
        {
            if (Colors[EndPoint] == NewColor)
            {
                ThisCnt++;
            }
            else break;
        }



        if (ThisCnt >= 3)
        {


            // Moves both bounds back onto the run. Example: Colors [R,G,G,G], Pos 3, NewColor G.
            // The left scan stops at index 0 (R) with ThisCnt 3 and the right scan ends at 4, so
            // Left becomes 1, Right 3 and Len 3.
            if (StartPoint < 0) StartPoint = 0; else StartPoint++;
            if (EndPoint >= ColorCount) EndPoint = ColorCount - 1; else EndPoint--;


            Debug.Log("Cnt==" + ThisCnt + ",下标Left==" + StartPoint + ",Right==" + EndPoint);
            List<E_Color> ListNeedDestroy = new List<E_Color>();
            List<E_Color> ListNotDestroy = new List<E_Color>();
            for (int i = 0; i < ColorCount; i++)
            {
                if (i >= StartPoint && i <= EndPoint)
                {
                    ListNeedDestroy.Add(Colors[i]);
                }
                else
                {
                    ListNotDestroy.Add(Colors[i]);
                }
            }
            res.Success = true;
            res.Len = ThisCnt;
            res.Left = StartPoint;
            res.Right = EndPoint;
           
        }
        else
        {
            res.Success = false;
        }
        // InsertColors is set to the caller's list whether or not a merge was found.
        res.InsertColors = Colors;
        return res;
    }

    IEnumerator RemoveMergeObjects(float waitSeconds, int Left, int Right, int Len)
    {
        // Waits, spawns the explosion on the run's middle bubble (Left 1 and Right 4 give index 2
        // by integer division), waits GameData's ExplodeDestroyTime, and then calls DestroyBubble
        // Len times.
        yield return new WaitForSeconds(waitSeconds);

        Instantiate(GameData.MyInstance.ExploreEffect, PlayerBubbles[Left + (Right - Left) / 2].transform.position, Quaternion.identity);
        yield return new WaitForSeconds(GameData.MyInstance.ExplodeDestroyTime);
        
        // Every pass uses index Left, so the whole run is cleared only if DestroyBubble removes
        // the entry from PlayerBubbles and later ones shift down. An index past the end is logged
        // instead.
        for (int i = 0; i < Len; i++)
        {
            if (Left < PlayerBubbles.Count)
            {
                PlayerBubbles[Left].GetComponent<Bubble>().DestroyBubble();

            }
            else
            {
                Debug.Log("缺乏移除的对象，请检查移除过程,Left===" + Left + ",right==" + Right + ",Len==" + Len + "i==" + i);
            }

        }

        // After a short pause, the player is repositioned over the shortened column.
        yield return new WaitForSeconds(0.1f);
        UpdatePlayerPos();
    }

    /// <summary>
    /// 根据当前的小球数量，设置玩家位置
    /// </summary>
    public void UpdatePlayerPos()
    {
        // Height above the column container is one BubbleDistance per child plus one more, plus
        // the collider's height. With 3 children, BubbleDistance 0.5 and collider height 1, the
        // result is (3+1)*0.5+1 = 3 units.
        float newY = (PlayerBubblesTransform.childCount + 1) * GameData.MyInstance.BubbleDistance + MyCollider.size.y;
        gameObject.transform.position = PlayerBubblesTransform.position + new Vector3(0, newY, 0);
    }

}
