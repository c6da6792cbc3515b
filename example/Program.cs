// Stands in for the engine's player: registers the scenes and prefabs, loads Loading and runs frames on typed commands.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Order matters: layers first, then prefabs (track pieces use layer 8), then the scenes that
    /// read Prefabs' static fields.
    /// </summary>
    public static void Setup()
    {
        Engine.RegisterLayer("Track", 8);
        Engine.RegisterLayer("Player", 9);
        Engine.RegisterLayer("PlayerBody", 10);
        Prefabs.Build();
        Engine.RegisterScene("Loading", Loading.Build);
        Engine.RegisterScene("Main", MainScene.Build);
        Engine.RegisterScene("Game", GameScene.Build);
    }

    public static void Main()
    {
        Setup();
        Engine.Load("Loading");
        Console.Out.Flush();
        string line;
        // Runs one command per input line until a command quits or input ends; end of input with
        // no quit calls Engine.Quit itself.
        while (!Engine.Quitting && (line = Console.ReadLine()) != null)
            Command(line);
        if (!Engine.Quitting)
            Engine.Quit();
        Console.Out.Flush();
    }

    public static void Command(string line)
    {
        // Stripping '\r' lets input with CRLF line endings parse like plain LF input.
        line = line.TrimEnd('\r');
        int sp = line.IndexOf(' ');
        // Splits at the first space: "drag Car List -300" gives cmd "drag" and arg "Car List
        // -300"; a line without a space has an empty arg.
        string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1);
        try
        {
            switch (cmd)
            {
                // Only a completely empty line is ignored; a line starting with a space has cmd ""
                // and a non-empty arg, so it reaches default.
                case "" when arg == "": break;
                case "quit": Engine.Quit(); break;
                case "wait": Engine.Run(Num(arg)); break;
                case "click": Click(arg); break;
                case "touch" when arg == "left" || arg == "right":
                    // left presses at x = 100 and right at Screen.width - 100, both at half
                    // height; SimpleCarController steers by comparing x with half the width.
                    Input.SetTouch(true, new Vector3(arg == "left" ? 100 : Screen.width - 100, Screen.height / 2, 0));
                    break;
                case "release": Input.SetTouch(false, Input.mousePosition); break;
                // Enum.Parse throws on a name that is not a KeyCode, and the catch below reports
                // it.
                case "key": Input.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), arg)); Engine.Step(); break;
                // The last space separates name from amount, so names may contain spaces: "Car
                // List -300" drags "Car List" by -300. With no space, LastIndexOf returns -1 and
                // Substring throws.
                case "drag": Drag(arg.Substring(0, arg.LastIndexOf(' ')), Num(arg.Substring(arg.LastIndexOf(' ') + 1))); break;
                case "show": Show(); break;
                default: Console.WriteLine("unknown command: " + line); break;
            }
        }
        catch (Exception e)
        {
            // Any failure is printed with the line and the loop continues with the next command.
            Console.WriteLine("[error] " + line + ": " + e.Message);
        }
        Console.Out.Flush();
    }

    /// <summary>
    /// Invariant culture makes "0.5" parse the same whatever the machine's locale.
    /// </summary>
    static float Num(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    /// <summary>
    /// Searches active objects for an exact name match first and only then compares trimmed names,
    /// so "Achivement" still finds the button named "Achivement ".
    /// </summary>
    static List<GameObject> Active(string name)
    {
        var all = Engine.All.Where(g => g.activeInHierarchy).ToList();
        var hit = all.Where(g => g.name == name).ToList();
        return hit.Count > 0 ? hit : all.Where(g => g.name.Trim() == name.Trim()).ToList();
    }

    static void Click(string name)
    {
        // Takes the first matching object whose Button is enabled and interactable, skipping
        // same-named objects without one.
        var button = Active(name).Select(g => g.GetComponent<Button>()).FirstOrDefault(b => b != null && b.enabled && b.interactable);
        if (button == null)
        {
            Console.WriteLine("no button " + name);
            return;
        }
        try
        {
            // Handler exceptions are printed in full, but the frame below still runs.
            button.onClick.Invoke();
        }
        catch (Exception e)
        {
            Console.WriteLine("[error] " + name + ".onClick: " + e);
        }
        Engine.Step();
    }

    static void Drag(string name, float dx)
    {
        var scroll = Active(name).Select(g => g.GetComponent<ScrollRect>()).FirstOrDefault(s => s != null);
        if (scroll == null)
        {
            Console.WriteLine("no scroll " + name);
            return;
        }
        scroll.onBeginDrag.Invoke();
        // The move is split into five equal steps with a frame after each: dx = -300 moves the
        // content by -60 five times.
        for (int i = 0; i < 5; i++)
        {
            scroll.content.anchoredPosition += new Vector2(dx / 5, 0);
            Engine.Step();
        }
        // Ending the drag clears ScrollRectSnap's dragging flag, and the final step lets snapping
        // run once.
        scroll.onEndDrag.Invoke();
        Engine.Step();
    }

    static void Show()
    {
        // Prints the active scene's name, then the text of every enabled Text on an active object,
        // with newlines shown as " / ".
        Console.WriteLine("scene: " + SceneManager.GetActiveScene().name);
        foreach (var go in Engine.All.Where(g => g.activeInHierarchy))
        {
            var text = go.GetComponent<Text>();
            if (text != null && text.enabled)
                Console.WriteLine(go.name + ": " + (text.text ?? "").Replace("\r", "").Replace("\n", " / "));
        }
    }
}

public static class Kit
{
    public static GameObject Obj(string name, GameObject parent = null, bool ui = false)
    {
        // UI objects are created with a RectTransform so that Rt finds one; for other objects
        // GetComponent returns null.
        var go = ui ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        if (parent != null)
            go.transform.SetParent(parent.transform, false);
        return go;
    }

    public static GameObject Ui(string name, GameObject parent, float x = 0)
    {
        var go = Obj(name, parent, true);
        Rt(go).anchoredPosition = new Vector2(x, 0);
        return go;
    }

    public static RectTransform Rt(GameObject go) => go.GetComponent<RectTransform>();

    public static T Add<T>(GameObject go) where T : Component => go.AddComponent<T>();

    public static GameObject Off(GameObject go)
    {
        go.SetActive(false);
        return go;
    }

    public static GameObject At(GameObject go, Vector3 pos)
    {
        go.transform.localPosition = pos;
        return go;
    }

    public static Text Txt(string name, GameObject parent, string text = "", bool on = true)
    {
        var t = Add<Text>(Ui(name, parent));
        t.text = text;
        t.enabled = on;
        return t;
    }

    public static Image Img(string name, GameObject parent, bool on = true)
    {
        var i = Add<Image>(Ui(name, parent));
        i.enabled = on;
        return i;
    }

    public static Button Btn(string name, GameObject parent, Action onClick = null)
    {
        var go = Ui(name, parent);
        // The Image is added before the Button, and Shop reads it back through
        // inappBtn.GetComponent<Image>().
        Add<Image>(go);
        var b = Add<Button>(go);
        if (onClick != null)
            b.onClick.AddListener(() => onClick());
        return b;
    }

    public static void Scroll(GameObject go, RectTransform content, Action begin, Action end)
    {
        var s = Add<ScrollRect>(go);
        s.content = content;
        s.onBeginDrag.AddListener(() => begin());
        s.onEndDrag.AddListener(() => end());
    }

    public static Animator Anim(GameObject go, params string[] stateMethod)
    {
        var a = Add<Animator>(go);
        // Strings are consumed in state/method pairs; an odd trailing string is ignored.
        for (int i = 0; i + 1 < stateMethod.Length; i += 2)
            a.AddEvent(stateMethod[i], stateMethod[i + 1]);
        return a;
    }

    public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
    {
        var b = Add<BoxCollider>(go);
        b.center = center;
        b.size = size;
        b.isTrigger = trigger;
        return b;
    }

    public static void Shop(_UIObjects ui, GameObject panel, bool crystals)
    {
        ui.inappBtn = Btn("InApp Btn", panel, () => ui.PopupInApp(true));
        ui.inappImage = ui.inappBtn.GetComponent<Image>();
        var shop = ui._InAppPanel = Off(Ui("InApp Panel", panel));
        Btn("Close InApp Btn", shop, () => ui.PopupInApp(false));
        // Without crystals the shop gets an empty array, not null, and no purchase buttons.
        ui.crystalPurchaseBtn = !crystals ? new Button[0] : new[]
        {
            Btn("Buy 5000 Btn", shop, ui.Buy5000CRYSTALS),
            Btn("Buy 15000 Btn", shop, ui.Buy15000CRYSTALS),
            Btn("Buy 33000 Btn", shop, ui.Buy33000CRYSTALS),
        };
        // The crystal and coin-car wait fields share one Text, and the same applies to one Image
        // below, so toggling either field affects both.
        ui.crystalPurchasewatingTxt = ui.coincarpurchasewatingTxt = Txt("Wait Text", panel, "Please wait", false);
        ui.crystalpurchasewatingBg = ui.coincarpurchasewatingBg = Img("Wait Bg", panel, false);
    }
}
