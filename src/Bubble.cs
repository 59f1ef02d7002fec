/*
 * Moves a single bubble sideways between the camera edges, lets it hook onto the player's rope,
 * and removes it from a list it shares with its spawner. Owner is the same list object passed to
 * SetOwner, so removals here shrink the manager's list, and Index must equal the bubble's position
 * in that list for DestroyBubble to remove the right entry.
 */
using System.Collections.Generic;
using UnityEngine;

public class Bubble : MonoBehaviour
{
    public int               Index = -1;
    public Rigidbody2D       Rigid;
    [SerializeField]
    private E_BubbleType     EBubbleType;
    public Animator          Anim;
    public float             speed = 2f;
    public float             range = 5f;
    private int              direction = 1;
    private bool             bCanMove;
    private E_Color          EColor;
    public Vector3           InstantiatePos;
    private                  List<GameObject> Owner = new List<GameObject>();
    private void Awake()
    {
        Anim = GetComponent<Animator>();
        Rigid = GetComponent<Rigidbody2D>();
    }
    void Update()
    {
        if (bCanMove)
        {
            // A reversal only changes direction for the next frame; this frame's step is still
            // applied.
            float nextXPos = transform.position.x + direction * speed * Time.deltaTime;
            if (GameData.MyInstance.IsWaterOutOfHorizontal(nextXPos))
            {
                direction = -direction;
            }

            transform.position = new Vector3(nextXPos, transform.position.y, transform.position.z);
        }

        // Uses the exact camera edges, one unit wider than the bounce line, so drifting bubbles
        // normally turn before this removes them.
        if (GameData.MyInstance.IsWaterOutOfHorizontal_Real(transform.position.x))
        {
            DestroyBubble();
        }
    }

    public void SetMove(bool Move)
    {
        bCanMove = Move;
    }

    public void SetOwner(List<GameObject> Bubbles)
    {
        Owner = Bubbles;
    }

    public void InitInfo(E_Color InfoColor, int InfoIndex, E_BubbleType Type, Vector3 Pos)
    {
        EColor = InfoColor;
        EBubbleType = Type;
        InstantiatePos = Pos;
        this.Index = InfoIndex;
    }

    public E_Color GetColor()
    {
        return EColor;
    }

    public void OnTriggerEnter2D(Collider2D other)
    {
        if (EBubbleType == E_BubbleType.E_PlayerBubble)
        {
            return;
        }
        if (EBubbleType == E_BubbleType.E_EnemyBubble  && other.CompareTag("Rope"))
        {
            return;
        }
        // Only environment bubbles are caught, and only by a rope point whose CheckState is true;
        // turning off that point's collider keeps it from catching a second bubble.
        if (EBubbleType == E_BubbleType.E_EnvironmentBubble && other.gameObject.CompareTag("RopePoint") && other.gameObject.GetComponent<RopePoint>().CheckState())
        {
            transform.parent = other.transform;
            // Depends on the PlayerController being on the first child of the rope point's root.
            other.transform.root.GetChild(0).GetComponent<PlayerController>().RopeState = E_RopeState.Shorten;
            other.transform.GetComponent<Collider2D>().enabled = false;
            Debug.Log("勾到了泡泡，准备添加到PlayerBubble");  
        }
    }

    public void InsertBubble(int Pos)
    {
        if (Owner == null)
        {
            Debug.Log("插入失败");
        }

        if (Pos == -1)
        {
            int offset = Owner.Count;
        }

    }

    public void DestroyBubble()
    {
        if ((Owner != null) && Index < Owner.Count)
        {
            Owner.RemoveAt(Index);
            Destroy(this.gameObject);
        }
        // Walks backwards so removing an entry does not skip the one after it; entries whose
        // objects were destroyed compare equal to null.
        for (int i = Owner.Count - 1 ; i >= 0 ;i --)
        {
            if (Owner[i] == null)
            {
                Owner.RemoveAt(i);
                Debug.Log("i===" + i + "是一个空对象，程序帮助清除");
            }

        }
        // Renumbers survivors to their positions: removing B from [A, B, C] leaves [A, C] and sets
        // C's Index to 1.
        for (int i = 0; i < Owner.Count; i++)
        {
            Bubble bubble = Owner[i].GetComponent<Bubble>();
            if (bubble != null)
            {
                bubble.Index = i;
            }
        }
    }


}
