/*
 * Removes its own GameObject ExplodeDestroyTime seconds after Awake, reading that time from the
 * GameData singleton.
 */
using UnityEngine;

public class Explode : MonoBehaviour
{
    public void Awake()
    {
        Invoke("DestrySelf", GameData.MyInstance.ExplodeDestroyTime);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    void DestrySelf()
    {
        Destroy(gameObject);
    }
}
