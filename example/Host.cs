// Plays the engine's part for the built scene: runs frames and turns typed commands into input.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example;

/// <summary>
/// Drives the built scene one fixed frame at a time from text commands. Execute trims and splits a
/// line and Dispatch picks the command. Each command changes the simulated mouse, keyboard, pause
/// state, a shop or a script, and most then advance frames through Frames. Send reaches public
/// script methods by reflection and builds their arguments with Convert and the scene's Find; Click
/// and Scroll work on the two shop views, and Show prints what is visible. Bad or missing words get
/// the usage text, other exceptions are logged, and the session ends after quit or once the engine
/// reports a quit request.
/// </summary>
public class Host
{
    /// <summary>
    /// Fixed step handed to Engine.Step for every frame. Seconds become frames by multiplying by
    /// 60, so "wait 0.5" runs 30 steps.
    /// </summary>
    public const float FrameTime = 1f / 60f;
    public const string Usage = "commands: wait S | tap | press | drag DX | release | send OBJECT METHOD [ARG] | click ITEM | scroll balls|tiles X | away S | back | show | quit";

    /// <summary>
    /// Numbers are parsed and printed with the invariant culture, so "0.5" reads and prints the
    /// same under any system locale.
    /// </summary>
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;
    /// <summary>
    /// Static, so it is filled once on first use and then shared by every Host.
    /// </summary>
    static Type[] scriptTypes;

    Scene scene;
    TextWriter output;
    bool stopped;

    public Host(Scene scene, TextWriter output)
    {
        this.scene = scene;
        this.output = output;
    }

    /// <summary>
    /// Runs one command line. Returns false once the session is over (quit, or the game asked to quit).
    /// </summary>
    public bool Execute(string line)
    {
        // A session that is already over ignores any further line and keeps reporting false.
        if (stopped || Engine.quitRequested)
        {
            return false;
        }
        line = (line ?? "").Trim();
        // Blank lines and lines starting with "#" do nothing and keep the session running.
        if (line.Length == 0 || line.StartsWith("#"))
        {
            return true;
        }
        // Splits on whitespace into at most four words, so the fourth holds the rest of the line
        // unsplit: "send Game Foo 3 4" gives p[3] = "3 4".
        string[] parts = line.Split((char[])null, 4, StringSplitOptions.RemoveEmptyEntries);
        try
        {
            Dispatch(parts);
        }
        catch (Exception e) when (e is FormatException || e is ArgumentException || e is OverflowException || e is IndexOutOfRangeException)
        {
            output.WriteLine(Usage);
        }
        catch (Exception e)
        {
            // Any other failure, including one thrown by game code during a frame, is logged and
            // the session still goes on.
            Debug.LogException(e);
        }
        // Checked again after the command, so "quit", or a quit request raised by the game during
        // the frames just run, ends the session on this line.
        return !stopped && !Engine.quitRequested;
    }

    void Dispatch(string[] p)
    {
        switch (p[0].ToLowerInvariant())
        {
            case "wait":
                // Seconds are rounded to whole frames: "wait 1.51" gives RoundToInt(90.6) = 91
                // frames. Zero or a negative value runs no frame.
                Frames(Mathf.RoundToInt(Number(p[1]) * 60));
                break;
            case "tap":
                // Press and release fall in separate frames, so the game sees the button go down
                // in one frame and up in the next.
                Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                Input.SetMouseButton(0, true);
                Frames(1);
                Input.SetMouseButton(0, false);
                Frames(1);
                break;
            case "press":
                Input.mousePosition = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
                // Leaves the button held for the following drag and release commands.
                Input.SetMouseButton(0, true);
                Frames(1);
                break;
            case "drag":
                // Moves the pointer by DX pixels along x from where it is now, keeping y and the
                // held button.
                Input.mousePosition += new Vector3(Number(p[1]), 0, 0);
                Frames(1);
                break;
            case "release":
                Input.SetMouseButton(0, false);
                Frames(1);
                break;
            case "send":
                Send(p[1], p[2], p.Length > 3 ? p[3].Trim() : null);
                break;
            case "click":
                Click(p[1]);
                break;
            case "scroll":
                Scroll(p[1], Number(p[2]));
                break;
            case "away":
                // The pause and resume are sent around a real sleep of S seconds, and one frame
                // then runs after the resume.
                Engine.SendApplicationPause(true);
                Thread.Sleep((int)(Number(p[1]) * 1000));
                Engine.SendApplicationPause(false);
                Frames(1);
                break;
            case "back":
                Input.PressKey(KeyCode.Escape);
                Frames(1);
                break;
            case "show":
                Show();
                break;
            case "quit":
                stopped = true;
                break;
            default:
                output.WriteLine(Usage);
                break;
        }
    }

    void Frames(int count)
    {
        // Stops early once the game asks to quit, so a long wait ends at that frame.
        for (int i = 0; i < count && !Engine.quitRequested; i++)
        {
            Engine.Step(FrameTime);
        }
    }

    static float Number(string text)
    {
        // NumberStyles.Float accepts a sign, a decimal point and an exponent, but no thousands
        // separators.
        return float.Parse(text, NumberStyles.Float, Inv);
    }

    // What a UI button does: calls METHOD on the named object's scripts, with ARG of the parameter's type.
    void Send(string objectName, string methodName, string arg)
    {
        GameObject target = scene.Find(objectName);
        if (target == null)
        {
            output.WriteLine("no object: " + objectName);
            return;
        }
        // Tries the object's scripts in turn and each one's public instance methods of that name,
        // non-generic ones only, fewest parameters first. The first method whose counts fit is
        // called and the search ends there.
        foreach (Component c in Scripts(target))
        {
            foreach (MethodInfo m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
                .Where(x => x.Name == methodName && !x.IsGenericMethod).OrderBy(x => x.GetParameters().Length))
            {
                ParameterInfo[] ps = m.GetParameters();
                // One parameter takes the whole rest of the line; more parameters take one word each.
                string[] given = arg == null ? new string[0] : ps.Length > 1 ? arg.Split((char[])null, StringSplitOptions.RemoveEmptyEntries) : new string[] { arg };
                // Skips a method when more words are given than it has parameters, or fewer than
                // it has required ones. For Foo(int a, int b = 0), "3" and "3 4" both fit but "3 4
                // 5" does not.
                if (given.Length > ps.Length || ps.Count(q => !q.HasDefaultValue) > given.Length)
                {
                    continue;
                }
                object[] args = new object[ps.Length];
                for (int i = 0; i < ps.Length; i++)
                {
                    // A parameter without a given word takes its declared default. A word that
                    // cannot be converted throws out of Send, so the command ends with the usage
                    // and later candidates are not tried.
                    args[i] = i < given.Length ? Convert(given[i], ps[i].ParameterType) : ps[i].DefaultValue;
                }
                try
                {
                    object result = m.Invoke(c, args);
                    // A method that returns an IEnumerator is started as a coroutine on its own
                    // script rather than only called.
                    if (result is IEnumerator routine && c is MonoBehaviour b)
                    {
                        b.StartCoroutine(routine);
                    }
                }
                catch (TargetInvocationException e)
                {
                    // An exception thrown inside the called method is logged without its
                    // reflection wrapper. The frame below still runs.
                    Debug.LogException(e.InnerException);
                }
                Frames(1);
                return;
            }
        }
        output.WriteLine("no method: " + objectName + " " + methodName);
    }

    static IEnumerable<Component> Scripts(GameObject go)
    {
        if (scriptTypes == null)
        {
            // Every concrete MonoBehaviour type in the assembly that declares GameScript counts as
            // a script.
            scriptTypes = typeof(GameScript).Assembly.GetTypes()
                .Where(t => typeof(MonoBehaviour).IsAssignableFrom(t) && !t.IsAbstract).ToArray();
        }
        List<Component> found = new List<Component>();
        foreach (Type t in scriptTypes)
        {
            Component c = go.GetComponent(t);
            // The same component can match several types, such as its own and a base type, so
            // duplicates are dropped and each script is tried once.
            if (c != null && !found.Contains(c))
            {
                found.Add(c);
            }
        }
        return found;
    }

    object Convert(string arg, Type type)
    {
        if (type == typeof(string))
        {
            return arg;
        }
        if (type == typeof(int))
        {
            return int.Parse(arg, Inv);
        }
        if (type == typeof(float))
        {
            return Number(arg);
        }
        if (type == typeof(bool))
        {
            // "1" and "0" are accepted besides "true" and "false"; any other word makes bool.Parse
            // throw and the command print the usage.
            return arg == "1" || bool.Parse(arg == "0" ? "false" : arg);
        }
        if (type.IsEnum)
        {
            // Enum names are matched without regard to case.
            return Enum.Parse(type, arg, true);
        }
        // Any other type is read as a scene object name, so "a/b" paths work here as in Find. An
        // unknown name becomes a FormatException and the usage text.
        GameObject go = scene.Find(arg);
        if (go == null)
        {
            throw new FormatException();
        }
        if (type == typeof(GameObject))
        {
            return go;
        }
        return go.GetComponent(type);
    }

    // A shop item button: selected, the shop's SelectCallback, deselected.
    void Click(string itemName)
    {
        GameObject item = scene.Find(itemName);
        ShopController shop = null;
        foreach (ShopController s in new ShopController[] { scene.shopBalls, scene.shopTiles })
        {
            // A shop item is a direct child of its shop view's first child, the content object
            // made for each shop by Scene.
            if (item != null && item.transform.parent == s.transform.GetChild(0))
            {
                shop = s;
            }
        }
        if (shop == null)
        {
            output.WriteLine("no shop item: " + itemName);
            return;
        }
        // The item is made the selected object only for the duration of SelectCallback, and the
        // selection is cleared again afterwards.
        EventSystem.current.SetSelectedGameObject(item);
        shop.SelectCallback();
        EventSystem.current.SetSelectedGameObject(null);
        Frames(1);
    }

    void Scroll(string shopName, float x)
    {
        ShopController shop = shopName == "balls" ? scene.shopBalls : shopName == "tiles" ? scene.shopTiles : null;
        if (shop == null)
        {
            // A name other than "balls" or "tiles" is treated like a bad number and answered with
            // the usage.
            throw new FormatException();
        }
        // Values outside 0 to 1 are clamped, so "scroll tiles 2" goes to the end. No frame is run
        // here.
        shop.GetComponent<ScrollRect>().horizontalNormalizedPosition = Mathf.Clamp01(x);
    }

    // Prints the screen: active containers and panels, visible texts, the ball and the tiles.
    void Show()
    {
        GameScript g = scene.game;
        output.WriteLine("containers: " + Names(g.menuContainer, g.tapToPlay, g.gameContainer, g.gameoverContainer, g.settingsContainer,
            g.shopContainer, g.rewardContainer, g.whatsNewPanel, g.whitePanel));
        output.WriteLine("panels: " + Names(g.videoPanel, g.ratePanel, g.giftPanel, g.ballPanel, g.ballReminderPanel, g.giftReminderPanel,
            g.likePanel, g.floorsPanel, g.bonusWordPanel, g.rewardOneMorePanel, g.rewardGetWordNowPanel, g.sharePic,
            scene.shopBalls.gameObject, scene.shopTiles.gameObject));
        // Every active object carrying a CustomButton is listed by path, since many buttons share
        // names such as "Button".
        output.WriteLine("buttons: " + Names(scene.objects.Where(go => go.GetComponent<CustomButton>() != null).ToArray(), true));
        foreach (GameObject go in scene.objects)
        {
            // The object's implicit bool test also skips destroyed objects.
            if (!go || !go.activeInHierarchy)
            {
                continue;
            }
            Text text = go.GetComponent<Text>();
            if (text != null)
            {
                output.WriteLine("text " + Path(go) + ": \"" + text.text.Replace("\n", "\\n") + "\"");
            }
            TextMesh mesh = go.GetComponent<TextMesh>();
            if (mesh != null)
            {
                output.WriteLine("textmesh " + Path(go) + ": \"" + mesh.text.Replace("\n", "\\n") + "\"");
            }
        }
        output.WriteLine("state: score " + g.score + ", best " + g.bestScore + ", rubies " + g.rubies + ", gameOver " + g.gameOver);
        output.WriteLine("ball: " + Format(g.ballTransform.position));
        // Reports pool entry 1 while the score is 0 and entry 2 once it is not.
        Transform next = g.tilesPool[g.score != 0 ? 2 : 1];
        output.WriteLine("next tile: " + Format(next.position));
        output.WriteLine("tiles: " + string.Join(" ", g.tilesPool.Select(t => Format(t.position))));
    }

    static string Names(params GameObject[] list)
    {
        return Names(list, false);
    }

    // The visible ones among list, by name or by path, or "-".
    static string Names(GameObject[] list, bool paths)
    {
        // The bool test on go drops null and destroyed entries before activeInHierarchy is read.
        string[] names = list.Where(go => go && go.activeInHierarchy).Select(go => paths ? Path(go) : go.name).ToArray();
        return names.Length == 0 ? "-" : string.Join(" ", names);
    }

    // The object's path below the canvas, for example "shopContainer/shop_Label".
    static string Path(GameObject go)
    {
        string path = go.name;
        // Adds each ancestor that itself has a parent, so the topmost object is left out, and an
        // object without a parent is shown by its name alone.
        for (Transform t = go.transform.parent; t != null && t.parent != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    static string Format(Vector3 v)
    {
        // Two decimals each, so (1, 0.5, -2) prints as "(1.00, 0.50, -2.00)".
        return "(" + v.x.ToString("F2", Inv) + ", " + v.y.ToString("F2", Inv) + ", " + v.z.ToString("F2", Inv) + ")";
    }
}
