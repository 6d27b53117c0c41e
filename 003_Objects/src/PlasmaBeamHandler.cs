/*
 * Draws a two-point beam with a LineRenderer and aims a mouth light toward endPosition.
 * SetBeamPositions runs on Start. It calls RotateMouthLight, then writes a start point at a fixed
 * offset from this object and an end point at a fixed x with this object's y and z, mirrored by
 * isFacingLeft. RotateMouthLight measures the signed angle toward endPosition, clamps it to ±60
 * degrees, rotates mouthLightAngle to it and shows exactly one of its first four children by angle
 * band.
 */
using UnityEngine;

public partial class PlasmaBeamHandler : MonoBehaviour
{

    [SerializeField] private float spriteRotationOffset;
    public LineRenderer lineRenderer;
    public Transform startPosition, endPosition;
    public Transform mouthLightAngle;
    public bool isFacingLeft;

    private void Start()
    {
        SetBeamPositions();
    }

    public void SetBeamPositions()
    {
        Vector3 startPos = gameObject.transform.position;
        Vector3[] positions = new Vector3[2];

        if (isFacingLeft)
        {
            RotateMouthLight();
            positions = new[] {
               startPos + new Vector3(1.8f, 1.05f, 0),
               new Vector3(-26.2f, startPos.y, startPos.z)
            };

            lineRenderer.SetPosition(0, positions[0]);
            lineRenderer.SetPosition(1, positions[1]);
        }
        else
        {
            RotateMouthLight();
            positions = new[] {
                 startPos + new Vector3(-1.8f, 1.05f, 0),
                new Vector3(29.2f, startPos.y, startPos.z)
            };

            lineRenderer.SetPosition(0, positions[0]);
            lineRenderer.SetPosition(1, positions[1]);
        }
    }

    private void RotateMouthLight()
    {
        if (isFacingLeft)
        {
            float spriteRotation = 0;
            // The vector runs from endPosition to the beam's start point and is measured against
            // Vector2.left, giving -180 to 180 degrees.
            float angle = Vector2.SignedAngle(Vector2.left,
                (gameObject.transform.position + new Vector3(1.8f, 1.05f, 0)) - endPosition.position);

            // Clamp to ±60: 75 becomes 60, -100 becomes -60, and -30 passes through.
            if (angle <= 60f && angle >= -60f)
            {
                spriteRotation = angle;
            }
            else if (angle > 60f && angle <= 180)
            {
                spriteRotation = 60f;
            }
            else if ((angle < -60f && angle >= -180))
            {
                spriteRotation = -60f;
            }
            else
            {
                spriteRotation = 0f;
            }

            // Any non-negative angle shows child 0. A negative one picks a 20-degree band: -10
            // shows child 0, -30 child 1, and -50 or a clamped -60 child 2.
            if (angle < 0f)
            {
                switch (spriteRotation)
                {
                    case < 0f and >= -20f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    case < -20f and >= -40f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    case < -40f and >= -60f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    default:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(true);
                        break;
                }
            }
            else
            {
                mouthLightAngle.GetChild(0).gameObject.SetActive(true);
                mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                mouthLightAngle.GetChild(3).gameObject.SetActive(false);
            }

            // The rotation is set in world space, not relative to the parent.
            mouthLightAngle.transform.rotation = Quaternion.Euler(0, 0, spriteRotation);
        }
        else
        {
            float spriteRotation = 0;
            // Facing right, the start offset is mirrored in x and the angle is measured against
            // Vector2.right.
            float angle = Vector2.SignedAngle(Vector2.right,
                (gameObject.transform.position + new Vector3(-1.8f, 1.05f, 0)) - endPosition.position);

            if (angle <= 60f && angle >= -60f)
            {
                spriteRotation = angle;
            }
            else if (angle > 60f && angle <= 180)
            {
                spriteRotation = 60f;
            }
            else if ((angle < -60f && angle >= -180))
            {
                spriteRotation = -60f;
            }
            else
            {
                spriteRotation = 0f;
            }

            // Here the bands are closed at the upper end. So -20 shows child 1 rather than child
            // 0, and a clamped -60 falls to the default and shows child 3, where the left-facing
            // case shows child 2.
            if (spriteRotation >= 0)
            {
                mouthLightAngle.GetChild(0).gameObject.SetActive(true);
                mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                mouthLightAngle.GetChild(3).gameObject.SetActive(false);
            }
            else
            {
                switch (spriteRotation)
                {
                    case <= 0f and > -20f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    case <= -20f and > -40f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    case <= -40f and > -60f:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(true);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(false);
                        break;
                    default:
                        mouthLightAngle.GetChild(0).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(1).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(2).gameObject.SetActive(false);
                        mouthLightAngle.GetChild(3).gameObject.SetActive(true);
                        break;
                }
            }

            mouthLightAngle.transform.rotation = Quaternion.Euler(0, 0, spriteRotation);
        }
    }

    /// <summary>
    /// Forwards straight to GameAudioManager and keeps no state of its own.
    /// </summary>
    public void PlayRoarSound()
    {
        GameAudioManager.Instance.PlayPlasmaBlastRoarAmbientSFX();
    }

    public void PlayHeatRaySound()
    {
        GameAudioManager.Instance.PlayHeatRayAmbientSFX();
    }

}
