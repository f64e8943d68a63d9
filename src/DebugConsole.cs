/*
 * Copies every Unity log message into a text file under the persistent data path and keeps the
 * newest MAXIMUM_MESSAGES in memory for an on-screen panel. The threaded log handler writes the
 * file line and trims the list. It then builds the display string into pendingText and raises
 * textWaiting. Update then flushes the writer and puts that string on debugText. The panel starts
 * hidden, flips visibility on each ToggleDebugConsoleMessage event and hides from its close
 * button.
 */
using System;
using System.Collections.Generic;
using System.IO;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DebugConsole : MonoBehaviour
{

    public Button closeButton;
    public ScrollRect scrollRect;
    public int MAXIMUM_MESSAGES = 100;
    public int MESSAGES_SHOWN = 20;
    public Text debugText;
    string path = string.Empty;

    StreamWriter _writer;

    bool textWaiting = true;

    /// <summary>
    /// Written by the log handler, which may run off the main thread, and read in Update.
    /// </summary>
    volatile string pendingText;

    LinkedList<string> logMessagesList = new LinkedList<string>();

    void Awake()
    {
        path = Application.persistentDataPath + "/alliance_game_log.txt";
        // CreateText replaces any log file left by an earlier run.
        _writer = File.CreateText(path);
        _writer.AutoFlush = true;
        _writer.WriteLine("=============== Game started ================");
        // The threaded variant can run off the main thread, so this handler only writes text and
        // sets a flag; the UI text is applied in Update.
        Application.logMessageReceivedThreaded += logHandler;
        Debug.Log("Creating log file at " + path);
        closeButton.onClick.AddListener(() =>
        {
            gameObject.SetActive(false);
        });
        EventManager.addListener<ToggleDebugConsoleMessage>(OnToggleDebugConsoleMessage);
        gameObject.SetActive(false);
    }

    void OnToggleDebugConsoleMessage(ToggleDebugConsoleMessage msg)
    {
        gameObject.SetActive(!gameObject.activeSelf);
    }

    private void Update()
    {
        // Update runs only while the panel is active, so text logged while hidden is applied the
        // next time it is shown.
        if (textWaiting)
        {
            textWaiting = false;
            _writer.Flush();
            if (pendingText != null && debugText != null)
            {
                debugText.text = pendingText;
            }
        }

    }

    void logHandler(string condition, string stackTrace, LogType type)
    {
        string log = string.Format("\n {0} {1} \n {2}\n {3}", DateTime.Now, type, condition, stackTrace);
        _writer.WriteLine(log);
        logMessagesList.AddLast(log);

        // Drops the oldest entry so the list stays at MAXIMUM_MESSAGES at most.
        if (logMessagesList.Count > MAXIMUM_MESSAGES)
        {
            logMessagesList.RemoveFirst();
        }

        if (debugText != null)
        {
            // Clear the text 
            System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();

            // build the text
            LinkedListNode<string> node = logMessagesList.Last;
            // Walks backwards from the newest entry, so the newest message comes first in the
            // displayed text.
            for (int i = 0; node != null && i <= MAXIMUM_MESSAGES; node = node.Previous, i++)
            {
                stringBuilder.Append(node.Value);
                stringBuilder.Append("\n");
                if (stringBuilder.Length > 16000)
                {
                    // clear the most recent string
                    stringBuilder.Remove(0, node.Value.Length);
                }
            }

            // set the text
            pendingText = stringBuilder.ToString();
        }
        textWaiting = true;
    }

    void OnDestroy()
    {
        // Unsubscribes before closing the writer so no later log message writes to a closed
        // stream.
        Application.logMessageReceivedThreaded -= logHandler;
        _writer.Flush();
        _writer.WriteLine("=============== Game Ends ================");
        _writer.Close();
    }
}
