/*
 * Zooms a Cinemachine camera out as the player rises above the ocean object, and stops adjusting
 * once Gameover is called.
 */
using UnityEngine;
using Cinemachine;

public class CameraRangeAdjuster : MonoBehaviour
{
    public CinemachineVirtualCamera virtualCamera;
    public float maxOrthographicSize = 16;
    public float minOrthographicSize = 5f;
    public float distanceFactor = 1;
    public GameObject ocean;
    public GameObject PlayerObject;
    public float moveDis = 11f;
    public float smoothTime = 0.25f;
    /// <summary>
    /// Current rate of size change, carried between frames by SmoothDamp.
    /// </summary>
    private float velocity = 1f;
    private bool isGameOver = false;
    void Update()
    {
        if (isGameOver == false && PlayerObject != null)
        {
            float distance = Mathf.Abs(PlayerObject.transform.position.y - ocean.transform.position.y);
            float targetSize;
            if (distance > moveDis)
            {
                // With moveDis 11, distanceFactor 1 and minimum 5, a distance of 15 gives 5 + 4 =
                // 9, capped at maxOrthographicSize.
                targetSize = Mathf.Clamp(minOrthographicSize + Mathf.Abs(distance - moveDis) * distanceFactor,
                    minOrthographicSize, maxOrthographicSize);
            }
            else
            {
                targetSize = minOrthographicSize;
            }

            virtualCamera.m_Lens.OrthographicSize =
                Mathf.SmoothDamp(virtualCamera.m_Lens.OrthographicSize, targetSize, ref velocity, smoothTime);
        }
        
    }

    public void Gameover()
    {
        isGameOver = true;
    }
}
