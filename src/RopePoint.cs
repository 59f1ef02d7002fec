using UnityEngine;

public class RopePoint : MonoBehaviour
{
    public bool ok = true;
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
    /// <summary>
    /// Returns true at most once per 0.5 s; ResetState is invoked by name, so keep that name.
    /// </summary>
    public bool CheckState()
    {
        if (ok)
        {
            ok = false;
            Invoke("ResetState",0.5f);
            return true;
        }
        return false;
    }
    public void ResetState()
    {
        ok = true;
    }
}
