// The Player's command loop: it boots the game like Unity would, then turns each typed command into the
// host's input (taps, text, pointer holds, mouse, contacts, frames) and prints what a player sees.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Game keeps no fields of its own. Every command works on the shared Host, the scene manager and
/// the Unity statics. So commands act one after another on one running game, and Boot must come
/// before the first Do.
/// </summary>
public class Game
{
    public Game(string saveFolder)
    {
        // The order matters: Host is reset first, then the save folder is set, and only then does
        // Scenes.Register build and register the assets and scenes into it.
        Host.Reset();
        // Program passes its first argument here, or "save" when none is given, so the game reads
        // and writes its saves under that folder.
        Application.persistentDataPath = saveFolder;
        Scenes.Register();
    }

    /// <summary>Loads DammyScene and runs frames until FadeManager has brought up TitleScene.</summary>
    public void Boot()
    {
        Host.LoadScene("DammyScene");
        // The wait is capped at 600 frames, ten seconds at the 60 frames a second that Seconds
        // assumes. If TitleScene never comes, Boot still returns, without any message.
        for (int i = 0; i < 600 && Host.SceneName != "TitleScene"; i++)
        {
            Host.Frame();
        }
        // One more frame always runs after the loop, whether TitleScene was reached or the cap was
        // hit.
        Host.Frame();
    }

    public void Do(string line)
    {
        line = line.Trim();
        // Blank lines and lines starting with # are dropped before the echo, so a command script
        // can carry its own comment lines.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return;
        }
        // The command is echoed before it runs, so each result in the output follows the command
        // that caused it.
        Console.WriteLine("> " + line);
        // A word is a quoted run with its quotes removed, or a run of non-space characters. For
        // example, click "Canvas/Start Button" gives ["click", "Canvas/Start Button"]. A trimmed
        // non-empty line always yields at least one word, so words[0] exists.
        List<string> words = Regex.Matches(line, "\"([^\"]*)\"|(\\S+)").Select(m => m.Groups[1].Success ? m.Groups[1].Value : m.Value).ToList();
        try
        {
            // args[i] on a List throws ArgumentOutOfRangeException when an argument is missing,
            // and float.Parse or int.Parse throw FormatException on bad numbers. Only these two
            // are turned into a message; any other exception reaches Main.
            Run(words[0], words.Skip(1).ToList());
        }
        catch (Exception e) when (e is FormatException || e is ArgumentOutOfRangeException)
        {
            Console.WriteLine("error: missing or wrong arguments for " + words[0]);
        }
    }

    void Run(string command, List<string> args)
    {
        // These commands need no target object and return from inside the switch; every other
        // command falls through to the target lookup below.
        switch (command)
        {
            case "load":
                // An unknown name is reported here instead of being passed to
                // SceneManager.LoadScene.
                if (!Host.HasScene(args[0]))
                {
                    Console.WriteLine("error: no scene " + args[0]);
                    return;
                }
                SceneManager.LoadScene(args[0]);
                // Three frames run after the load, so the next command meets a scene that has
                // already run.
                Frames(3);
                return;
            case "wait":
                // The seconds are turned into frames at 60 a second, so wait 1.5 runs 90 frames.
                Frames(Seconds(args[0]));
                return;
            case "screen":
                Screen.SetResolution(int.Parse(args[0]), int.Parse(args[1]), true);
                return;
            case "mouse":
                if (!new[] { "down", "move", "up" }.Contains(args[0]))
                {
                    Console.WriteLine("error: mouse takes down, move or up");
                    return;
                }
                // down presses and up releases. move keeps the button held only if it was already
                // held, so down, move, up makes a drag, and a lone move only moves the pointer.
                bool pressed = args[0] == "down" || (args[0] == "move" && Input.GetMouseButton(0));
                Input.Set(pressed, Number(args[1]), Number(args[2]));
                Frames(1);
                return;
            case "show":
                // show with no argument prints every active root tree. With a name that finds
                // nothing it prints an error instead.
                Show(args.Count > 0 ? Find(args[0]) : null, args.Count > 0);
                return;
        }
        // The lookup runs before the command name is checked, so an unknown command with arguments
        // still searches for its first argument.
        GameObject target = args.Count > 0 ? Find(args[0]) : null;
        if (!new[] { "click", "type", "hold", "touch", "exit" }.Contains(command))
        {
            Console.WriteLine("error: unknown command " + command);
        }
        else if (target == null)
        {
            Console.WriteLine("error: no active object " + (args.Count > 0 ? args[0] : ""));
        }
        else if (command == "click")
        {
            Click(target);
        }
        else if (command == "type")
        {
            InputField field = target.GetComponent<InputField>();
            // The text is the remaining words joined by single spaces, so type NameInput My Top
            // sets "My Top". Spacing inside a quoted argument is kept as typed.
            string text = string.Join(" ", args.Skip(1));
            field.text = text;
            // onEndEdit is invoked by hand with the same text, so listeners such as
            // SetPlayerSpinnerName receive it as if editing had ended.
            field.onEndEdit.Invoke(text);
            Frames(1);
        }
        else if (command == "hold")
        {
            // The hold is a pointer-down event, the given seconds of frames, then a pointer-exit
            // event. Each event carries a fresh PointerEventData with no position set.
            ExecuteEvents.Execute<IPointerDownHandler>(target, new PointerEventData(), (h, d) => h.OnPointerDown((PointerEventData)d));
            Frames(Seconds(args[1]));
            ExecuteEvents.Execute<IPointerExitHandler>(target, new PointerEventData(), (h, d) => h.OnPointerExit((PointerEventData)d));
            Frames(1);
        }
        else if (command == "touch")
        {
            // args[1] may name no active object; Touch reports that case itself.
            Touch(target, Find(args[1]), Seconds(args[2]));
        }
        else
        {
            // exit passes the target's first collider in its children (null if it has none) to
            // OnTriggerExit on every active object that has a trigger collider, such as AreaLimit
            // in BattleScene.
            Collider leaving = target.GetComponentInChildren<Collider>();
            foreach (GameObject g in Host.Objects.Where(g => g.activeInHierarchy && g.GetComponent<Collider>() != null && g.GetComponent<Collider>().isTrigger))
            {
                g.SendMessage("OnTriggerExit", leaving);
            }
            Frames(1);
        }
    }

    void Click(GameObject target)
    {
        Button button = target.GetComponent<Button>();
        Toggle toggle = target.GetComponent<Toggle>();
        // A button that is not interactable gets only a notice, and no frame runs.
        if (button != null && !button.interactable)
        {
            Console.WriteLine(target.name + " is not interactable");
            return;
        }
        if (button != null)
        {
            button.onClick.Invoke();
        }
        else if (toggle != null)
        {
            // A toggle just has its isOn value flipped.
            toggle.isOn = !toggle.isOn;
        }
        else
        {
            Console.WriteLine("error: " + target.name + " is neither a Button nor a Toggle");
            return;
        }
        Frames(1);
    }

    /// <summary>The two colliders meet: Enter to both, Stay each frame, then Exit.</summary>
    void Touch(GameObject a, GameObject b, int frames)
    {
        // Colliders are taken from the children too, so an object whose collider sits on a child
        // can still touch.
        Collider ca = a.GetComponentInChildren<Collider>();
        Collider cb = b == null ? null : b.GetComponentInChildren<Collider>();
        if (ca == null || cb == null)
        {
            Console.WriteLine("error: touch needs two active objects with colliders");
            return;
        }
        Contact(ca, cb, "OnCollisionEnter");
        // Colliders are destroyed objects when they convert to false. The Stay loop then stops
        // early, while the Exit below still goes through Contact's own check.
        for (int i = 0; i < frames && ca && cb; i++)
        {
            Contact(ca, cb, "OnCollisionStay");
            Host.Frame();
        }
        Contact(ca, cb, "OnCollisionExit");
    }

    static void Contact(Collider a, Collider b, string message)
    {
        if (!a || !b)
        {
            return;
        }
        // Each side gets the message in turn, with a Collision that names the other collider.
        foreach (Collider[] pair in new[] { new[] { a, b }, new[] { b, a } })
        {
            Vector3 self = pair[0].transform.position;
            // The contact point is the point on the other collider closest to this object's
            // position, and the normal points from it back to self. For example, self at (0,0,0)
            // against a unit sphere centred at (2,0,0) gives point (1,0,0) and normal (-1,0,0).
            Vector3 point = pair[1].ClosestPoint(self);
            Vector3 normal = (self - point).normalized;
            // If self's position lies inside the other collider, ClosestPoint returns that same
            // position and the difference normalizes to zero, so the other collider's up axis is
            // used instead.
            ContactPoint contact = new ContactPoint(point, normal == Vector3.zero ? pair[1].transform.up : normal);
            pair[0].gameObject.SendMessage(message, new Collision(pair[1], new[] { contact }));
        }
    }

    static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
        {
            Host.Frame();
        }
    }

    static float Number(string text)
    {
        // The invariant culture makes "1.5" parse the same on every machine locale.
        return float.Parse(text, CultureInfo.InvariantCulture);
    }

    static int Seconds(string text)
    {
        // Seconds are turned into whole frames at 60 a second and rounded: 0.01 s gives 0.6 and so
        // 1 frame, while 0.005 s gives 0.3 and so 0 frames.
        return Mathf.RoundToInt(Number(text) * 60f);
    }

    /// <summary>A name or path as GameObject.Find takes it, NAME[N] for the Nth of same-named siblings
    /// (as show prints it), or #TAG.</summary>
    public static GameObject Find(string path)
    {
        // A leading # means a tag lookup, and the rest of the path is the tag.
        if (path.StartsWith("#"))
        {
            return GameObject.FindGameObjectWithTag(path.Substring(1));
        }
        // Paths without brackets go straight to GameObject.Find, which finds active objects only.
        if (!path.Contains("["))
        {
            return GameObject.Find(path);
        }
        // Bracketed paths are walked part by part, from the active roots down through the active
        // children, with the same order and numbering that show prints. So Canvas/Item[1] is the
        // second active Item under the first active Canvas.
        IEnumerable<Transform> level = Roots();
        Transform found = null;
        foreach (string part in path.Split('/'))
        {
            Match m = Regex.Match(part, @"^(.*)\[(\d+)\]$");
            string name = m.Success ? m.Groups[1].Value : part;
            // A part without brackets takes index 0. If the index is past the last same-named
            // sibling, ElementAtOrDefault gives null, and the whole lookup returns null.
            found = level.Where(t => t.name == name).ElementAtOrDefault(m.Success ? int.Parse(m.Groups[2].Value) : 0);
            if (found == null)
            {
                return null;
            }
            level = Children(found);
        }
        return found.gameObject;
    }

    static IEnumerable<Transform> Roots()
    {
        // Roots are the Host objects that have no parent and are active themselves, in
        // Host.Objects order.
        return Host.Objects.Where(g => g.transform.parent == null && g.activeSelf).Select(g => g.transform);
    }

    static IEnumerable<Transform> Children(Transform t)
    {
        // Children come in transform order and skip inactive ones, so their whole subtrees are
        // skipped too.
        return t.Cast<Transform>().Where(c => c.gameObject.activeSelf);
    }

    void Show(GameObject root, bool named)
    {
        if (named && root == null)
        {
            Console.WriteLine("error: no active object to show");
            return;
        }
        // When a child object is shown, its parent's path becomes the prefix, so every printed
        // line starts from a root. A root or a plain show gets an empty prefix.
        Show(root == null ? Roots() : new[] { root.transform }, root == null || root.transform.parent == null ? "" : Path(root.transform.parent));
    }

    static void Show(IEnumerable<Transform> level, string prefix)
    {
        List<Transform> items = level.ToList();
        for (int i = 0; i < items.Count; i++)
        {
            // twin counts the earlier siblings with the same name. The first gets no suffix, the
            // second [1] and the third [2], which are the indices Find accepts.
            int twin = items.Take(i).Count(t => t.name == items[i].name);
            string path = (prefix.Length > 0 ? prefix + "/" : "") + items[i].name + (twin > 0 ? "[" + twin + "]" : "");
            Console.WriteLine(path + Describe(items[i].gameObject));
            // Each item is printed before its children, depth first, so a tree reads from the top
            // down.
            Show(Children(items[i]), path);
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }

    /// <summary>
    /// Describe lists the parts a player can see, in a fixed order. A sound counts only while its
    /// clip is playing, and an object with none of these components gets an empty string.
    /// </summary>
    static string Describe(GameObject g)
    {
        List<string> seen = new List<string>();
        Text text = g.GetComponent<Text>();
        Image image = g.GetComponent<Image>();
        Button button = g.GetComponent<Button>();
        Toggle toggle = g.GetComponent<Toggle>();
        InputField field = g.GetComponent<InputField>();
        Camera cam = g.GetComponent<Camera>();
        AudioSource audio = g.GetComponent<AudioSource>();
        SpinnerStats stats = g.GetComponent<SpinnerStats>();
        if (text != null)
        {
            seen.Add("text \"" + text.text + "\"");
        }
        if (image != null)
        {
            seen.Add("image " + (image.sprite == null ? "none" : image.sprite.name) + " fill " + F(image.fillAmount));
        }
        if (button != null)
        {
            seen.Add(button.interactable ? "button" : "button (not interactable)");
        }
        if (toggle != null)
        {
            seen.Add("toggle " + (toggle.isOn ? "on" : "off"));
        }
        if (field != null)
        {
            seen.Add("input \"" + field.text + "\"");
        }
        if (cam != null)
        {
            seen.Add("camera rect " + cam.rect + (cam.orthographic ? " orthographic" : "") + " at " + g.transform.position);
        }
        if (audio != null && audio.clip != null && audio.isPlaying)
        {
            seen.Add("playing " + audio.clip.name);
        }
        if (stats != null)
        {
            seen.Add("stamina " + F(stats._currentStamina) + "/" + F(stats._stamina) + " charge " + F(stats._currentCapacity) + "/" + F(stats._attackCapacity) + " at " + g.transform.position);
        }
        return seen.Count == 0 ? "" : "  " + string.Join(", ", seen);
    }

    static string F(float value)
    {
        // "0.##" keeps at most two decimals and drops trailing zeros: 0.5 prints "0.5", 1 prints
        // "1" and 0.333 prints "0.33".
        return value.ToString("0.##", CultureInfo.InvariantCulture);
    }
}
