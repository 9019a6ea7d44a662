/*
 * Runs one console line as a test-driving command. The line is split into words and the first word
 * picks the action: load a scene, press a named button, click at a screen point, set an input
 * axis, send a message, wait, or print objects and texts. Press, send and show resolve names
 * through Find, and show prints a component dump through Describe and Texts. Every exception,
 * including one from a missing word or a number that will not parse, is caught and handed to
 * Engine.Print.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The console commands of the start; a failing command prints its error and the next one runs.</summary>
public static class Host
{
    public static void Run(string line)
    {
        // Empty entries are dropped, so runs of spaces never make empty words; a blank line gives
        // no words and returns.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        try
        {
            switch (words[0])
            {
                case "scene":
                    // The level is optional and defaults to 1: "scene level 3" passes 3, while
                    // "scene menu" passes 1.
                    Scenes.Load(words[1], words.Length > 2 ? int.Parse(words[2]) : 1);
                    Engine.Frame();
                    break;
                case "press":
                    int k = 0;
                    // The last word counts as an occurrence number only with three or more words,
                    // so "press Buy 2" gives name "Buy" and k 2, but a button named "Level 3"
                    // needs "press Level 3 1".
                    bool counted = words.Length > 2 && int.TryParse(words[words.Length - 1], out k);
                    // The name is rejoined with single spaces, so a name holding double spaces
                    // never matches.
                    GameObject pressed = Find(string.Join(" ", words, 1, words.Length - (counted ? 2 : 1)), counted ? k : 1, true);
                    Engine.Frame(() =>
                    {
                        EventSystem.current.SetSelectedGameObject(pressed);
                        Button button = pressed.GetComponent<Button>();
                        // A button that is not interactable is still selected but its listeners do
                        // not run.
                        if (button.interactable) button.onClick.Invoke();
                    });
                    break;
                case "click":
                    // Coordinates use the invariant culture, so "12.5" parses the same in every
                    // locale.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Input.SetMouseButton(0, true);
                    Engine.Frame();
                    // The button is held down for exactly one Engine.Frame; no frame runs after
                    // the release here.
                    Input.SetMouseButton(0, false);
                    break;
                case "axis":
                    // Every word between the command and the last one makes the axis name: "axis
                    // Mouse X 0.5" sets "Mouse X" to 0.5.
                    Input.SetAxis(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1]));
                    break;
                case "send":
                    GameObject target = Find(words[1]);
                    // A fourth word is sent as an int argument, as in "send Spawner Reset 2".
                    if (words.Length > 3) target.SendMessage(words[2], int.Parse(words[3]));
                    else target.SendMessage(words[2]);
                    break;
                case "wait":
                    Engine.Play(Number(words[1]));
                    break;
                case "show":
                    Show(Find(string.Join(" ", words, 1, words.Length - 1)));
                    break;
                case "texts":
                    // Only objects active in the hierarchy that carry a Text are listed.
                    foreach (GameObject go in Engine.Objects.Where(o => o.activeInHierarchy && o.GetComponent<Text>() != null))
                    {
                        Console.WriteLine(go.name + ": " + go.GetComponent<Text>().text);
                    }
                    break;
                default:
                    throw new ArgumentException("unknown command: " + words[0]);
            }
        }
        catch (Exception e)
        {
            Engine.Print(e);
        }
    }

    static float Number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

    /// <summary>The k-th object of that name: active ones with a Button for a press, else an active one first.</summary>
    public static GameObject Find(string name, int k = 1, bool button = false)
    {
        var named = Engine.Objects.Where(o => o.name == name);
        GameObject found = button
            ? named.Where(o => o.activeInHierarchy && o.GetComponent<Button>() != null).Skip(k - 1).FirstOrDefault()
            : named.OrderBy(o => o.activeInHierarchy ? 0 : 1).FirstOrDefault();
        if (found == null) throw new ArgumentException("no object " + name);
        return found;
    }

    static void Show(GameObject go)
    {
        Console.WriteLine(go.name + (go.activeInHierarchy ? " (active)" : " (inactive)") + " position " + go.transform.position + " rotation " + go.transform.eulerAngles);
        foreach (Component c in go.GetComponents<Component>())
        {
            // Only public instance fields are listed; properties and static fields are left out.
            var fields = c.GetType().GetFields().Where(f => !f.IsStatic).Select(f => f.Name + "=" + Describe(f.GetValue(c)));
            Console.WriteLine("  " + c.GetType().Name + " " + string.Join(", ", fields));
        }
        foreach (Text text in Texts(go.transform)) Console.WriteLine("  text " + text.name + ": " + text.text);
    }

    static string Describe(object value)
    {
        // Unity's bool conversion makes a destroyed object print "null" instead of reading its
        // name.
        if (value is UnityEngine.Object o) return o ? o.name : "null";
        // Collections are shown only by their size, so a three-element array prints "[3]".
        if (value is ICollection list && !(value is string)) return "[" + list.Count + "]";
        return value == null ? "null" : value.ToString();
    }

    static System.Collections.Generic.IEnumerable<Text> Texts(Transform t)
    {
        // Depth first: an object's own Text comes before its children's, and inactive children are
        // walked as well.
        Text text = t.GetComponent<Text>();
        if (text != null) yield return text;
        for (int i = 0; i < t.childCount; i++)
        {
            foreach (Text child in Texts(t.GetChild(i))) yield return child;
        }
    }
}
