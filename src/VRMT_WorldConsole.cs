/*
 * Shows log messages as text in the world and also writes them to the Unity log. Messages
 * accumulate in one Text component until Clear is called. While the console container is visible,
 * each message plays a sound, shows the text and hides it again after a delay. A single static
 * instance set in Awake backs the static methods.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class VRMT_WorldConsole : MonoBehaviour
{
    const bool DebugLog = true;

    public float delay = 2;
    public GameObject container;

    static VRMT_WorldConsole me;
    static Text consoleText;

    public enum LogType {Log, Error, Warning};

    void Awake ()
    {
        me = this;
        consoleText = GetComponent<Text>();
        consoleText.text = string.Empty;

        // The console starts hidden with empty text. The backtick key in the game controller
        // toggles it.
        container.SetActive(false);
	}

    public static void Log(string message, Object target = null, LogType logType = LogType.Log)
    {
        Debug.Log("WC.Log: " + message + (target != null ? " (on " + target.name : string.Empty), target);

        // With no console in the scene, messages only reach the Unity log.
        if (me == null)
            return;

        consoleText.text += "\n" + message;

        // Sound plays and the text is re-shown only while the console container is visible;
        // stopping coroutines cancels any pending hide, and the text hides again delay seconds after this message.
        if (me.container.activeSelf)
        {
            if (VRMT_AudioController.me)
                VRMT_AudioController.me.consoleMessage.Play();

            // Stopping earlier coroutines means only the newest message's timer hides the text.
            // With a delay of 2, messages at 0 and 1.5 seconds leave the text visible until 3.5
            // seconds.
            me.StopAllCoroutines();

            me.GetComponent<Text>().enabled = true;
            me.StartCoroutine(me.HideAfterDelay());
        }
    }

    public static void LogError(string message, Object target = null)
    {
        Log(message, target, LogType.Error);
    }

    IEnumerator HideAfterDelay()
    {
        yield return new WaitForSeconds(delay);
        GetComponent<Text>().enabled = false;
    }

    public static void Clear()
    {
        // Removes all accumulated lines but leaves the text's visibility and the container
        // unchanged.
        consoleText.text = string.Empty;
    }

    public static void Toggle()
    {
        me.container.SetActive(!me.container.activeSelf);
    }
}
