using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// One input line a step, as the device and the EventSystem would deliver it.
/// </summary>
public static class Session
{
    static Vector2 sPointer = new Vector2(540, 960);

    public static string Run(string line)
    {
        string[] w = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
        if (w.Length == 0 || w[0].StartsWith("#")) return null;
        switch (w[0])
        {
            case "frames":
                Host.Frames(w.Length > 1 ? int.Parse(w[1]) : 1, Scenes.FRAME);
                break;
            case "down":
                if (w.Length > 2) sPointer = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                Touch().OnPointerDown(Pointer(Vector2.zero));
                Host.Step(Scenes.FRAME);
                break;
            case "drag":
                var delta = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                sPointer += delta;
                Touch().OnDrag(Pointer(delta));
                Host.Step(Scenes.FRAME);
                break;
            case "up":
                Touch().OnPointerUp(Pointer(Vector2.zero));
                Host.Step(Scenes.FRAME);
                break;
            case "click":
                var button = FindButton(w[1]);
                if (button == null) return "no button " + w[1];
                button.onClick.Invoke();
                Host.Step(Scenes.FRAME);
                break;
            case "key":
                Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1]));
                Host.Step(Scenes.FRAME);
                break;
            case "type":
                // Typed into the input field of the topmost window.
                UIManager.Instance.GetComponentsInChildren<InputField>().Last().text = line.Trim().Substring(5);
                Host.Step(Scenes.FRAME);
                break;
            case "texts":
                // The texts shown under the named object, those of one parent on one line.
                var shown = GameObject.Find(w[1]);
                if (shown == null) return "no " + w[1];
                return string.Join("\n", shown.GetComponentsInChildren<Text>().Where(t => t.text != "").GroupBy(t => t.transform.parent).Select(g => string.Join(" ", g.Select(t => t.text))));
            case "focus":
                Host.Focus(w[1] == "on");
                Host.Step(Scenes.FRAME);
                break;
            case "gdpr":
                // The native side's message to the application object.
                GameObject.Find("Application").SendMessage("onShowGDPRDialog", string.Empty);
                Host.Step(Scenes.FRAME);
                break;
            case "pref":
                // What the device's saved data holds, e.g. a best score from an earlier run.
                PlayerPrefs.SetInt(w[1], int.Parse(w[2]));
                break;
            case "show":
                // An object by name: its text, else its children, or that none is shown.
                var found = GameObject.Find(w[1]);
                if (found == null) return w[1] + ": not shown";
                var label = found.GetComponent<Text>();
                return w[1] + ": " + (label != null ? "\"" + label.text + "\"" : ("shown " + string.Join(", ", found.transform.Cast<Transform>().Select(t => t.name))).TrimEnd());
            case "message":
                var box = WJUtils.InstantiatePrefab("UI/Prefab/MessageBox", UIManager.Instance.m_RootWindow.gameObject).GetComponent<UIMessageBox>();
                box.name = "MessageBox";
                box.Open(line.Substring(line.IndexOf(' ') + 1), string.Empty, () => Debug.Log("MessageBox closed"));
                Host.Step(Scenes.FRAME);
                break;
            default:
                return "unknown line: " + line;
        }
        return "windows: " + string.Join(", ", Windows());
    }

    static UGUIEvent Touch()
    {
        return UIManager.Instance.m_TouchPlayEvent;
    }

    static PointerEventData Pointer(Vector2 delta)
    {
        return new PointerEventData { position = sPointer, pressPosition = sPointer, delta = delta };
    }

    /// <summary>
    /// The open windows under UIManager's root, in drawing order.
    /// </summary>
    public static IEnumerable<string> Windows()
    {
        if (UIManager.Instance == null) return new string[0];
        var root = UIManager.Instance.m_RootWindow;
        return Enumerable.Range(0, root.childCount).Select(i => root.GetChild(i)).Where(t => t.gameObject.activeSelf).Select(t => t.name);
    }

    /// <summary>
    /// A button by name among the active ones of the UI, the topmost window first.
    /// </summary>
    public static Button FindButton(string name)
    {
        return UIManager.Instance.GetComponentsInChildren<Button>().Where(b => b.name == name).LastOrDefault();
    }
}
