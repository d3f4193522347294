// The host: plays Unity's part for the game's scripts. It signs in as the account named on the command
// line, opens GameLogin, builds each scene that the game loads (Scenes.cs), runs the frame loop and
// turns each typed line into a player's input.
using System;
using System.Globalization;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

static class Program
{
    /// <summary>
    /// This is the input field named by the last type command. A later Return submits it through
    /// onEndEdit and then clears it. A type command that finds no field sets it to null, so a later
    /// Return submits nothing.
    /// </summary>
    static TMP_InputField focused;

    static void Main(string[] args)
    {
        // Invariant culture makes float.Parse read "0.5" with a dot, and makes the show output
        // write dots, whatever the machine's locale is.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        // The first argument, if there is one, names the account; with no arguments the account is
        // null.
        EngineHost.account = args.Length > 0 ? args[0] : null;
        // The builder is set before the first LoadScene, so that GameLogin is built through
        // Scenes.Build.
        EngineHost.sceneBuilder = Scenes.Build;
        SceneManager.LoadScene("GameLogin");
        // One frame runs before any input is read, so the login scene's objects have started by
        // the time the first command arrives.
        EngineHost.Frame();
        string line;
        // Reading stops at the end of input. Blank lines are skipped, and every other line is
        // echoed with "> " in front and then run.
        while ((line = Console.ReadLine()) != null)
        {
            if (line.Trim().Length == 0) continue;
            Console.WriteLine("> " + line);
            // The line is split on single spaces, so two spaces in a row give an empty word. For
            // example, "click  Play" becomes three words, matches no case and is reported as
            // unknown.
            Run(line.Trim().Split(' '));
        }
    }

    static void Run(string[] w)
    {
        // Each case also checks the word count. A known verb with the wrong number of words falls
        // through to default.
        switch (w[0])
        {
            // This returns instead of breaking, so "wait 1" runs exactly the frames for one
            // second, with no extra frame at the end.
            case "wait" when w.Length == 2:
                Frames(float.Parse(w[1]));
                return;
            case "click" when w.Length == 2:
                // Find sees only active objects, so a button that is inactive is reported as
                // missing rather than as not interactable.
                Button button = Find(w[1])?.GetComponent<Button>();
                if (button == null) Console.WriteLine("no button named " + w[1]);
                else if (!button.interactable) Console.WriteLine(w[1] + " is not interactable");
                else EngineHost.Guard(button.onClick.Invoke);
                break;
            case "type" when w.Length >= 2:
                // The words after the field's name are rejoined with single spaces to make the
                // text. For example, "type ChatInput hi there" sets the text to "hi there".
                focused = Find(w[1])?.GetComponent<TMP_InputField>();
                if (focused == null) Console.WriteLine("no input field named " + w[1]);
                else focused.text = string.Join(" ", w.Skip(2));
                break;
            case "key" when w.Length == 2:
                if (!Enum.TryParse(w[1], out KeyCode key)) { Console.WriteLine("unknown key " + w[1]); break; }
                // The key always goes to EngineHost. Only Return, and only while a field is
                // focused, also ends that field's edit.
                EngineHost.PressKey(key);
                if (key == KeyCode.Return && focused != null)
                {
                    // focused is cleared before onEndEdit runs, so a second Return does not submit
                    // the same field again.
                    TMP_InputField field = focused;
                    focused = null;
                    EngineHost.Guard(() => field.onEndEdit.Invoke(field.text));
                }
                break;
            case "joy" when w.Length == 4:
                joystick stick = joystick.instance;
                if (stick == null) { Console.WriteLine("no joystick here"); break; }
                // The first two words give the direction as a fraction of maxDist, and the last
                // word gives the hold time. With maxDist 50, "joy 1 0 0.5" drags to (50, 0) and
                // holds it for half a second of frames before release.
                Vector2 towards = new Vector2(float.Parse(w[1]), float.Parse(w[2]));
                // The press and the drag happen in the same frame. The drag event carries only a
                // position.
                EngineHost.Guard(() => stick.pointerDown(new PointerEventData()));
                EngineHost.Guard(() => stick.onDrag(new PointerEventData { position = towards * stick.maxDist }));
                Frames(float.Parse(w[3]));
                EngineHost.Guard(stick.pointerUp);
                break;
            case "drag" when w.Length == 3:
                GameObject from = Find(w[1]), to = Find(w[2]);
                // The drag handler is looked for among the children of the source object, but the
                // target object is used as it is.
                IBeginDragHandler item = from?.GetComponentInChildren<IBeginDragHandler>();
                if (item == null || to == null) { Console.WriteLine("nothing to drag from " + w[1] + " to " + w[2]); break; }
                // pointerDrag is the object that holds the handler. The position is the target's
                // world position, which is what the drop handlers read.
                var drag = new PointerEventData { pointerDrag = ((Component)item).gameObject, position = to.transform.position };
                EngineHost.Guard(() =>
                {
                    item.OnBeginDrag(drag);
                    (item as IDragHandler)?.OnDrag(drag);
                    // The drop handlers on the target object itself get the drop, between OnDrag
                    // and OnEndDrag; handlers on its children are not called.
                    foreach (IDropHandler target in to.GetComponents<IDropHandler>()) target.OnDrop(drag);
                    (item as IEndDragHandler)?.OnEndDrag(drag);
                });
                break;
            case "tap" when w.Length == 2:
                // As with drag, the handler may sit on the named object or on any of its children.
                IPointerClickHandler clicked = Find(w[1])?.GetComponentInChildren<IPointerClickHandler>();
                if (clicked == null) Console.WriteLine("nothing to tap at " + w[1]);
                else EngineHost.Guard(() => clicked.OnPointerClick(new PointerEventData()));
                break;
            case "show" when w.Length == 2:
                // Unlike Find, this also lists inactive objects, and it lists every object with
                // that name.
                var found = EngineHost.SceneObjects.Where(o => o.name == w[1]).ToList();
                if (found.Count == 0) Console.WriteLine("no object named " + w[1]);
                foreach (GameObject o in found) Show(o, "");
                break;
            default:
                Console.WriteLine("unknown command: " + string.Join(" ", w));
                break;
        }
        // The extra frame lets coroutines and Update react to the command before the next one is
        // read.
        EngineHost.Frame();
    }

    static void Frames(float seconds)
    {
        // The number of frames is seconds divided by Step, rounded. For example, if Step were
        // 0.02, then 0.5 s would give 25 frames; a time under half a step gives none.
        for (int i = 0; i < Mathf.RoundToInt(seconds / EngineHost.Step); i++) EngineHost.Frame();
    }

    /// <summary>
    /// Only the first active object with the name is returned; objects with the same name after it
    /// are never reached.
    /// </summary>
    static GameObject Find(string name) =>
        EngineHost.SceneObjects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

    static void Show(GameObject o, string indent)
    {
        Vector3 p = o.transform.position, s = o.transform.localScale;
        // Numbers show at most two decimals, so a position of (2.5, -1) prints as "at (2.5, -1)".
        // Scale is shown only when its x or y is not 1; z is ignored.
        string line = indent + o.name + (o.activeSelf ? "" : " (inactive)") + $" at ({p.x:0.##}, {p.y:0.##})"
            + (s.x != 1 || s.y != 1 ? $" scale ({s.x:0.##}, {s.y:0.##})" : "");
        // Each component adds its own description, in the order GetComponents returns them.
        foreach (Component c in o.GetComponents<Component>()) line += Describe(c);
        Console.WriteLine(line);
        // Children are printed recursively, each level indented two more spaces.
        for (int i = 0; i < o.transform.childCount; i++) Show(o.transform.GetChild(i).gameObject, indent + "  ");
    }

    /// <summary>
    /// The switch takes the first pattern that matches, so a component is described by the earliest
    /// type it fits. A component that fits none of them adds nothing.
    /// </summary>
    static string Describe(Component c) => c switch
    {
        TMP_Text t => $" text \"{t.text}\"",
        TMP_InputField f => $" input \"{f.text}\"",
        TextMesh t => $" text \"{t.text}\"",
        Slider s => $" slider {s.value:0.##} of {s.minValue:0.##}..{s.maxValue:0.##}",
        Image i => $" sprite {(i.sprite == null ? "none" : i.sprite.name)} fill {i.fillAmount:0.##}",
        Button b => b.interactable ? " button" : " button (not interactable)",
        Animator a => $" state {a.GetInteger("State")}",
        Spine.Unity.SkeletonAnimation a => $" animation {a.AnimationState?.Animation}",
        Assets.HeroEditor4D.Common.Scripts.CharacterScripts.Character4D h => $" look {h.ToJson()}",
        Renderer r => (r.enabled ? " shown" : " hidden") + string.Concat(r.materials.SelectMany(m => m.offsets)
            .Select(kv => $" offset {kv.Value.x:0.##},{kv.Value.y:0.##}")),
        _ => ""
    };
}
