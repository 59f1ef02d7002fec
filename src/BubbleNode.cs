/*
 * A singly linked list node holding a colour and an index, with a link to the next node.
 */
using UnityEngine;

public class BubbleNode
{
    public BubbleNode Next;
    public E_Color Color;
    public int Index;
    public BubbleNode(BubbleNode NextNode, E_Color NextColor, int IndexPos)
    {
        Next = NextNode;
        Color = NextColor;
        Index = IndexPos;
    }

    
}
