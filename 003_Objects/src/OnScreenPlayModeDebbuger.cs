/*
 * Shows log messages that contain LOG_ in a UI Text, with the newest line on top. Start subscribes
 * Log to Application.logMessageReceived; Log forwards the text after the marker to AddLine, and
 * Enable and Disable switch logging and move the panel on or off screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OnScreenPlayModeDebbuger : MonoBehaviour {

    public static OnScreenPlayModeDebbuger instance;
    public Text text;
    public bool LoggerOn;
    void Start () 
	{
        Application.logMessageReceived += Log;
    }

    public void AddLine(string line)
    {
        // With logging off, each call blanks the text instead of adding a line.
        if (!LoggerOn)
        {
            text.text = "";
            return;
        }

        if (text.text == "")
        {
            text.text = line;
        }
        else
        {
            text.text = line + "\n" + text.text;
        }

        // From 10 lines up, the oldest line is dropped and the rest are rejoined with a trailing
        // "\n", which the next trim leaves out, so each trim drops the oldest line.
        if (text.text.Split("\n").Length >= 10)
        {
            List<string> temp = new List<string>();
            temp.AddRange(text.text.TrimEnd('\n').Split("\n"));
            temp.RemoveAt(temp.Count-1);

            text.text = "";
            foreach (string _temp in temp)
            {
                text.text += _temp + "\n";
            }
        }
    }

    public void Enable()
    {
        LoggerOn = true;
        // Fixed world positions: on screen here, and at x -2000 off screen in Disable.
        GetComponent<RectTransform>().position = new Vector3(647.5f, 360, 0);
    }

    public void Disable()
    {
        LoggerOn = false;
        text.text = "";
        GetComponent<RectTransform>().position = new Vector3(-2000, 360, 0);
    }

    public void Log(string logString, string stackTrace, LogType type)
    {
        if (logString.Contains("LOG_"))
        {
            // Only the text between the first and second LOG_ markers is shown.
            if (logString.Split("LOG_").Length > 1)
                AddLine(logString.Split("LOG_")[1]);
        }
    }
}
