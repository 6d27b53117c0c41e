using System;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Prefabs.UI.Task_Panels
{
    /// <summary>
    /// Antenna alignment panel: each antenna's angle is compared to a hidden solution angle, and
    /// the displayed tilt is the remaining angular difference.
    /// </summary>
    public class TVRepair_IO : Common.TaskPanel
    {
        private float angleL;
        private float angleR;
        [SerializeField] private GameObject antennaR;
        [SerializeField] private GameObject antennaL;
        private GameObject selectedAntenna;
        private float solutionL;
        private float solutionR;
        private float distanceL;
        private float distanceR;
        [SerializeField] private GameObject noise;
        private Image noiseImage;
        [SerializeField] private Sprite[] screenSprites;
        [SerializeField] private Image screen;
        [SerializeField] private GamepadTaskHelper gamepadTaskHelper;

        // Audio sounds
        [SerializeField] private AudioSource noiseAudio;
        [SerializeField] private AudioSource newsAudio;


        protected override void Awake()
        {
            gamepadTaskHelper.RegisterTask(this);
            noiseImage = noise.GetComponent<Image>();
        }

        

        /// <summary>
        /// Upon object enable, generate new solutions to the problem, and put both antennas back to their anchor values.
        /// </summary>
        protected override void OnEnable()
        {
            base.OnEnable();

            angleL = 0;
            angleR = 0;

            // Behaviour is chosen by the GameObject's name; a name matching neither case keeps the
            // previous solutions.
            switch (this.name)
            {
                case "Task 1 Repair (TV)":
                    GenerateSolutions();
                    break;
            
                case "Body - Terminal (TV)":
                    angleL = 50;
                    angleR = -50;
                    solutionL = 50;
                    solutionR = -50;
                    break;
            }

            // Displayed rotation is minus the angle between the solution-with-offset and the
            // solution, so it is 0 when angleL is 0 and is always unsigned before negation. With
            // solutionL 30 and angleL 10, the angle is 10 and the rotation is -10.
            antennaL.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0,
                -(Quaternion.Angle(Quaternion.Euler(0, 0, -(solutionL - angleL)), Quaternion.Euler(0, 0, -(solutionL)))));
            antennaR.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0,
                (Quaternion.Angle(Quaternion.Euler(0, 0, (solutionR + angleR)), Quaternion.Euler(0, 0, (solutionR)))));
        }

        /// <summary>
        /// Takes two random entries from an array of integers from -46 to 46, and makes them our solution
        /// </summary>
        private void GenerateSolutions()
        {
            var random = new System.Random();
            // Two distinct integers from -46..46 inclusive (93 values), so the left and right
            // solutions never match.
            var values = Enumerable.Range(-46, 93).OrderBy(x => random.Next()).Take(2).ToList();

            solutionL = values[0];
            solutionR = values[1];
        }

        private void Update()
        {
            // if the screen is static, have some rhythmically oscillate
            // else make it completely stable
            if (noiseImage.color != new Color(255, 255, 255, 0))
            {
                // Alpha runs from 0 to 0.4 as sin squared, with period pi/2 seconds.
                noise.GetComponent<Image>().color = new Color(255, 255, 255, 0.4f * Mathf.Pow(Mathf.Sin(2 * Time.time), 2));
                noiseAudio.volume = 0.5f * Mathf.Pow(Mathf.Sin(6 * Time.time), 2);
                newsAudio.volume = 0.5f * Mathf.Pow(Mathf.Sin(6 * Time.time), 2);
            }
            else
            {
                noiseAudio.volume = 0;
                newsAudio.volume = 0.5f;
            }
            if (selectedAntenna != null)
            {
                // The held antenna turns with the pointer's sideways move; the picture follows, and once it is clear the
                // TV is repaired.
                float turn = UnityEngine.InputSystem.Mouse.current != null ? UnityEngine.InputSystem.Mouse.current.delta.ReadValue().x : 0f;
                if (selectedAntenna == antennaL) angleL += turn; else angleR += turn;
                CalculateDistance();
                if (screen.sprite == screenSprites[1])
                    CompleteTask();
                if (selectedAntenna == antennaL)
                {
                    selectedAntenna.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0,
                        -(Quaternion.Angle(Quaternion.Euler(0, 0, -(solutionL - angleL)), Quaternion.Euler(0, 0, -(solutionL)))));
                }
                else if (selectedAntenna == antennaR)
                {
                    selectedAntenna.GetComponent<RectTransform>().localRotation = Quaternion.Euler(0, 0,
                        (Quaternion.Angle(Quaternion.Euler(0, 0, (solutionR + angleR)), Quaternion.Euler(0, 0, (solutionR)))));
                }
            }
        }

        /// <summary>
        /// Allows the player to select what antenna they would like to use and will start the dragging of it.
        /// </summary>
        public void SelectAntenna(GameObject antenna)
        {
            selectedAntenna = antenna;
        }

        /// <summary>
        /// When the player releases their drag, it makes it so that the player cannot drag the antenna anymore.
        /// </summary>
        public void DeSelectAntenna()
        {
            selectedAntenna = null;
        }

        /// <summary>
        /// Determines the overall distance the antennas are from the solution.
        /// Using this distance, it also determines the static alpha of the noise, and the direction switching sound is at.
        /// </summary>
        private void CalculateDistance()
        {
            // A distance of 75 degrees or more (either way) maps to 1; each side is then raised by
            // 0.03, so values lie in 0.03..1.03.
            distanceL = Mathf.Abs(solutionL - angleL);
            distanceR = Mathf.Abs(solutionR - angleR);
            distanceL = Mathf.Clamp(distanceL/75, 0, 1) + (0.03f);
            distanceR = Mathf.Clamp(distanceR / 75, 0, 1) + (0.03f);

            // Exact float comparison: volume is set only when both sides are at the 1.03 maximum.
            if ((distanceL + distanceR) / 2 == 1.03) noiseAudio.volume = (((distanceL + distanceR) / 2) - 0.03f);
            else noiseAudio.volume = 0;

            // Audio pans toward the side whose antenna is closer to its solution, with a tie going
            // to the right.
            if ((Mathf.Abs(angleL - solutionL) <= Mathf.Abs(angleR - solutionR)))
            {
                noiseAudio.panStereo = 1;
                newsAudio.panStereo = 1;
            }
            else
            {
                noiseAudio.panStereo = -1;
                newsAudio.panStereo = -1;
            }

            
            // The clear picture needs both distances below 0.5, meaning each raw difference is
            // under about 35 degrees.
            if (distanceL < 0.5f && distanceR < 0.5f)
            {
                screen.sprite = screenSprites[1];
            }
            else
            {
                screen.sprite = screenSprites[0];
            }
            noise.GetComponent<Image>().color = new Color(255, 255, 255, (distanceL+distanceR)/2);
        }
    }
}
