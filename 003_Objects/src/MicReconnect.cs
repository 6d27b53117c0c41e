/*
 * Animates the reconnecting label by adding a dot each time the timer reaches maxTimeBetweenDots,
 * starting from no dots on every enable.
 */
using TMPro;
using UnityEngine;

public class MicReconnect : MonoBehaviour
{
    [SerializeField] private TMP_Text reconnectText;

    [SerializeField] private int maxDots = 3;
    [SerializeField] private int maxTimeBetweenDots = 1;

    private int currentNumOfDots = 0;
    private float timer = 0.0f;

    private void OnEnable()
    {
        reconnectText.text = "Reconnecting";
        currentNumOfDots = 0;
    }

    private void Update()
    {
        // The frame that fires resets the timer without adding its delta; with maxDots 3 the count
        // runs 1, 2, 3, then wraps to 1 and the text is rebuilt.
        if (timer >= maxTimeBetweenDots)
        {
            timer = 0;

            if (currentNumOfDots >= maxDots)
            {
                currentNumOfDots = 1;
                reconnectText.text = "Reconnecting.";
            }
            else
            {
                currentNumOfDots++;
                reconnectText.text += " .";
            }
        }
        else
        {
            timer += Time.deltaTime;
        }
    }
}
