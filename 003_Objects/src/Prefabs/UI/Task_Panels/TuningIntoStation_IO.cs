/*
 * A radio-tuning puzzle in which each held knob's rotation drives one shared object, solutionR,
 * and the task completes when both knobs have turned by set amounts. While a knob is held,
 * FixedUpdate reads its z angle each physics step and turns the change since the last step into a
 * signed delta, including across the 0/360 seam. It adds the delta to that knob's running total
 * and rotates solutionR: forward for the right knob, in reverse for the left. From solutionR's
 * angle it recomputes sltnFactor and swings the matching indicator line. GrabKnob and ReleaseKnob
 * set the holding flags, and OnEnable resets the state, randomizes the right knob and picks a
 * music pitch.
 */
using UnityEngine;
using Prefabs.UI.Task_Panels.Common;

namespace Prefabs.UI.Task_Panels {
    public class TuningIntoStation_IO : TaskPanel
    {
        [SerializeField] private GameObject knobR;
        [SerializeField] private GameObject knobL;
        [SerializeField] private GameObject solutionR;
        [SerializeField] private GameObject lineR;
        [SerializeField] private GameObject lineL;
        [SerializeField] private GameObject screen;
        [SerializeField] private float rotateSpeed;
        [SerializeField] private AudioSource musicAudioSource;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;
        private bool holdingR;
        private bool holdingL;
        private float rAnglePrev;
        private float lAnglePrev;
        private float movingR;
        private float movingL;
        private float rTotal;
        private float lTotal;
        private float sltnFactor;

        protected override void OnEnable() {
            base.OnEnable();
            holdingR = false;
            holdingL = false;
            movingL = 0f;
            movingR = 0f;
            // Totals start at -1, not 0, so neither knob opens already solved: |(-1 % 360) - 180|
            // is 181 and |-1 % 360| is 1, and both checks need a value under 1.
            rTotal = -1;
            lTotal= -1;
            screen.SetActive(false);
            // The int overload of Random.Range excludes its maximum, giving 0..359 degrees;
            // rAnglePrev is read after this turn so the jump is not counted as movement.
            knobR.transform.Rotate(0,0,Random.Range(0,360));
            rAnglePrev = knobR.transform.localEulerAngles.z;
            lAnglePrev = knobL.transform.localEulerAngles.z;
            // Maps solutionR's angle to 0..1 with 0 at 180° and 1 at 0°; for example z = 90 gives
            // |90 - 180| / 180 = 0.5, which puts lineR at 0° and lineL at 90°.
            sltnFactor = (Mathf.Abs(solutionR.transform.localEulerAngles.z % 360 - 180) / 180);
            lineR.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(-90,90,sltnFactor),Vector3.forward);
            lineL.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(180,0,sltnFactor),Vector3.forward);
            // Rescaled to 0..180 after both lines have used the 0..1 form.
            sltnFactor *= 180;
            musicAudioSource.time = 0;
            // The pitch comes out as either -2 or 4, each with about even odds, never 1.
            musicAudioSource.pitch = 1 + ((Random.Range(0f,1f) > 0.5f) ? -3f : 3f);
            gamepadTaskHelper.OnOpen();
        }

        private void FixedUpdate() {
            // right side
            if (holdingR) {
                float rAngle = knobR.transform.localEulerAngles.z;
                // Previous angle in (90, 270): the knob cannot cross the 0/360 seam in one step,
                // so both branches take the plain difference.
                if (rAnglePrev > 90 && rAnglePrev < 270) {
                    if (rAngle < 270) {
                        movingR = rAngle - rAnglePrev;
                    } else {
                        movingR = rAngle - rAnglePrev;
                    }
                } else if (rAnglePrev < 270) {
                    if (rAngle < 90) {
                        movingR = rAngle - rAnglePrev;
                    } else if (rAngle > 270) {
                        movingR = -(rAnglePrev + (360 - rAngle));
                    }
                } else if (rAngle < 90) {
                    if (rAnglePrev > 270) {
                        movingR = rAngle + (360 - rAnglePrev);
                    }
                } else if (rAngle > 270) {
                    movingR = rAngle - rAnglePrev;
                }
                rAnglePrev = rAngle;
                rTotal += movingR;
                // solutionR turns by the same delta the knob just moved.
                solutionR.transform.Rotate(0,0,movingR);
                sltnFactor = (Mathf.Abs(solutionR.transform.localEulerAngles.z % 360 - 180) / 180);
                lineR.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(-90,90,sltnFactor),Vector3.forward);
                sltnFactor *= 180;
            }
            // left side
            if (holdingL) {
                float lAngle = knobL.transform.localEulerAngles.z;
                if (lAnglePrev > 90 && lAnglePrev < 270) {
                    if (lAngle < 270) {
                        movingL = lAngle - lAnglePrev;
                    } else {
                        movingL = lAngle - lAnglePrev;
                    }
                } else if (lAnglePrev < 270) {
                    if (lAngle < 90) {
                        movingL = lAngle - lAnglePrev;
                    } else if (lAngle > 270) {
                        movingL = -(lAnglePrev + (360 - lAngle));
                    }
                } else if (lAngle < 90) {
                    if (lAnglePrev > 270) {
                        movingL = lAngle + (360 - lAnglePrev);
                    }
                } else if (lAngle > 270) {
                    movingL = lAngle - lAnglePrev;
                }
                lAnglePrev = lAngle;
                lTotal += movingL;
                // Opposite sign to the right knob, so each knob can undo the other's effect on
                // solutionR.
                solutionR.transform.Rotate(0,0,-movingL);
                sltnFactor = (Mathf.Abs(solutionR.transform.localEulerAngles.z % 360 - 180) / 180);
                lineL.transform.rotation = Quaternion.AngleAxis(Mathf.Lerp(180,0,sltnFactor),Vector3.forward);
                sltnFactor *= 180;
                // The solution is only checked here, so it completes only on a step in which the
                // left knob is held.
                CheckSolution();
            }
        }
        
        public void GrabKnob(GameObject gameObject) {
            // Knobs are identified by object name; any other name is ignored.
            if (gameObject.name == "knob_right") {
                holdingR = true;
                // Resyncing the previous angle keeps rotation made while not held out of the
                // total.
                rAnglePrev = knobR.transform.localEulerAngles.z;
            } else if (gameObject.name == "knob_left") {
                holdingL = true;
                lAnglePrev = knobL.transform.localEulerAngles.z;
            }
        }

        public void ReleaseKnob() {
            holdingR = false;
            holdingL = false;
        }

        private void CheckSolution() {
            // Each knob's own total turn: the right one half a turn, the left one a whole turn.
            bool sltnR = Mathf.Abs(rTotal % 360 - 180) < 1;
            bool sltnL = Mathf.Abs(lTotal % 360) < 1;
            if (sltnR && sltnL) {
                screen.SetActive(true);
                // Clearing both flags stops FixedUpdate from changing totals or solutionR after
                // completion.
                holdingR = false;
                holdingL = false;
                AudioManager.instance.Play("Station_Tuning");
                CompleteAndClose();
            }
        }
    }
}
