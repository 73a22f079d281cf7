/*
 * Shows the device touch keyboard to edit a name, an IP address or a port, and hands the checked
 * result to a callback. The static entry points run the ShowKeyboard coroutine on the instance set
 * in OnEnable, so one must be enabled before they are called. Input that is empty or fails the
 * pattern falls back to the starting text.
 */
using System;
using System.Collections;
using System.Text.RegularExpressions;
using UnityEngine;

public class OnScreenKeyboardManager : MonoBehaviour
{
    const string ipRegexp = @"^(([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])\.){3}([0-9]|[1-9][0-9]|1[0-9]{2}|2[0-4][0-9]|25[0-5])$";
    static OnScreenKeyboardManager instance;

    void OnEnable()
    {
        instance = this;
    }

    public static void SetName(Action<string> callback)
    {
        // Any text without a '|' character is accepted.
        KeyboardInput(MainMenu.playerNameString, @"^[^\|]*$", callback);
    }

    public static void SetIP(string currentIP, Action<string> callback)
    {
        KeyboardInput(currentIP, ipRegexp, callback,TouchScreenKeyboardType.PhonePad);
    }

    public static void SetPort(int currentPort, Action<int> callback)
    {
        int port;
        // Only digits pass the pattern; other input returns the old port text. Values below 1024
        // or above 65535, such as 80, become defaultPort, while 8080 is kept.
        KeyboardInput(currentPort.ToString(), @"^[0-9]+$", (s) => {
            // Too many digits for an int leave port at 0, so it falls back too.
            int.TryParse(s, out port);
            if (port < 1024 || port > 65535)
                port = ConstantsManager.defaultPort;
            if (callback != null)
                callback(port);
        }, TouchScreenKeyboardType.NumberPad);
    }

    public static void KeyboardInput(string text, string regexpCheck, Action<string> resultCallback, TouchScreenKeyboardType type = TouchScreenKeyboardType.Default)
    {
        instance.StartCoroutine(instance.ShowKeyboard(text, regexpCheck, resultCallback, type));
    }

    IEnumerator ShowKeyboard(string text, string regexp, Action<string> callback, TouchScreenKeyboardType type)
    {
        // Waits up to five seconds for the keyboard to become active. If it never does, the text
        // is read at once instead of waiting for done.
        float timer = 5f;
        string result = text;
        yield return null;

        TouchScreenKeyboard kb = TouchScreenKeyboard.Open(text,type,false,false,false,false,text);
        if (kb != null)
        {
            while (!kb.active && timer > 0)
            {
                timer -= Time.deltaTime;
                yield return null;
            }

        }
        if(kb != null && kb.active){
            while (!kb.done)
                yield return null;
        }

        if (kb != null)
            result = kb.text;
        if (result == string.Empty)
            result = text;
        if (!Regex.IsMatch(result, regexp))
            result = text;
        if (callback != null)
            callback(result);
    }
}
