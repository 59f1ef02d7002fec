// Stand-in of Cinemachine's virtual camera, for running the game's scripts here. Not Cinemachine's code:
// each frame it does the brain's work, putting the main camera on the followed object with the lens' size.
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public Transform Follow;
        public LensSettings m_Lens;

        void LateUpdate()
        {
            Camera camera = Camera.main;
            if (Follow != null) camera.transform.position = new Vector3(Follow.position.x, Follow.position.y, camera.transform.position.z);
            camera.orthographicSize = m_Lens.OrthographicSize;
        }
    }
}
