/*
 * Forces this object's local scale back to (2,2,1) every frame, overriding any other change to it.
 */
using UnityEngine;

public class KeepChildSpriteUnscaled : MonoBehaviour
{
    private Vector3 initialLocalScale;

    void Start()
    {
        // 设定固定的localScale
        initialLocalScale = new Vector3(2,2,1);
    }

    void Update()
    {
        // 每帧设置localScale保持不变
        transform.localScale = initialLocalScale;
    }
}
