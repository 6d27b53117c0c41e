using UnityEngine;

namespace Managers.GameManagers
{
    /// <summary>Holds the ship's stage detectors.</summary>
    public class DetectorsManager : MonoBehaviour
    {
        public Detector cargoDoorDetector;
    }
}
