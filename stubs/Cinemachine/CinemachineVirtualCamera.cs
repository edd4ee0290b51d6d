// Stand-in for Cinemachine: a virtual camera that drives Camera.main (size, follow on y, noise shake).
using UnityEngine;

namespace Cinemachine
{
    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public abstract class CinemachineComponentBase : MonoBehaviour { }

    public class CinemachineBasicMultiChannelPerlin : CinemachineComponentBase
    {
        public float m_AmplitudeGain;
        public float m_FrequencyGain;
    }

    /// <summary>
    /// Moves Camera.main with no CinemachineBrain needed, unlike real Cinemachine.
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public LensSettings m_Lens = new LensSettings { OrthographicSize = 10f };
        public Transform m_Follow;
        public Transform Follow { get { return m_Follow; } set { m_Follow = value; } }

        private bool m_HasOffset;
        private float m_OffsetY;
        private Vector3 m_Shake;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase { return GetComponent<T>(); }

        private void LateUpdate()
        {
            Camera cam = Camera.main;
            if (cam == null) return;
            cam.orthographicSize = m_Lens.OrthographicSize;
            Vector3 p = cam.transform.position;
            p = new Vector3(p.x - m_Shake.x, p.y - m_Shake.y, p.z);
            if (m_Follow != null)
            {
                if (!m_HasOffset) { m_OffsetY = p.y - m_Follow.position.y; m_HasOffset = true; }
                p.y = m_Follow.position.y + m_OffsetY;
            }
            CinemachineBasicMultiChannelPerlin noise = GetCinemachineComponent<CinemachineBasicMultiChannelPerlin>();
            float a = noise != null ? noise.m_AmplitudeGain : 0f;
            // Shakes by up to the amplitude gain each frame and ignores frequency gain; real
            // Cinemachine needs a noise profile.
            m_Shake = a > 0f ? new Vector3(Random.Range(-a, a), Random.Range(-a, a), 0f) : Vector3.zero;
            cam.transform.position = new Vector3(p.x + m_Shake.x, p.y + m_Shake.y, p.z);
        }
    }
}
