// Stand-in for Cinemachine: virtual cameras as plain components (priority, follow target, lens size) and the
// brain that takes the live camera of highest priority and puts its own camera there each frame.
using System.Collections.Generic;
using UnityEngine;

namespace Cinemachine
{
    public interface ICinemachineCamera
    {
        int Priority { get; }
    }

    public struct LensSettings
    {
        public float OrthographicSize;
    }

    public class CinemachineVirtualCamera : MonoBehaviour, ICinemachineCamera
    {
        internal static readonly List<CinemachineVirtualCamera> Live = new List<CinemachineVirtualCamera>();

        public int m_Priority = 10;
        public Transform m_Follow;
        public LensSettings m_Lens;

        public int Priority => m_Priority;

        public Transform Follow { get => m_Follow; set => m_Follow = value; }

        private void OnEnable() { Live.Add(this); }

        private void OnDisable() { Live.Remove(this); }

        /// <summary>The target jumped by positionDelta: the camera jumps with it instead of travelling there.</summary>
        public void OnTargetObjectWarped(Transform target, Vector3 positionDelta)
        {
            if (target == m_Follow) transform.position += positionDelta;
        }

        /// <summary>Keeps the followed target centred in the plane, at the camera's own depth.</summary>
        private void LateUpdate()
        {
            if (m_Follow == null) return;
            Vector3 p = m_Follow.position;
            transform.position = new Vector3(p.x, p.y, transform.position.z);
        }
    }

    public class CinemachineBrain : MonoBehaviour
    {
        /// <summary>The live virtual camera of highest priority; of equal ones, the last enabled.</summary>
        public ICinemachineCamera ActiveVirtualCamera
        {
            get
            {
                CinemachineVirtualCamera best = null;
                foreach (CinemachineVirtualCamera vcam in CinemachineVirtualCamera.Live)
                    if (best == null || vcam.m_Priority >= best.m_Priority) best = vcam;
                return best;
            }
        }

        private void LateUpdate()
        {
            if (!(ActiveVirtualCamera is CinemachineVirtualCamera vcam)) return;
            transform.SetPositionAndRotation(vcam.transform.position, vcam.transform.rotation);
            Camera cam = GetComponent<Camera>();
            if (cam != null && vcam.m_Lens.OrthographicSize > 0f) cam.orthographicSize = vcam.m_Lens.OrthographicSize;
        }
    }
}
