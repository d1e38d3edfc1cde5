/*
 * Session runs one game session as text commands. The constructor resets the engine, the pool and
 * the game statics, routes engine log lines into a shared buffer, fixes the save path and random
 * seed, registers the two scene builders and steps once into the Loading scene. Do splits a
 * command line and passes it to Run, which calls a helper. Each helper finds live objects with
 * FindActive, calls game handlers inside Guard and then steps the engine. Everything printed piles
 * up in the buffer, which Do empties and returns.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Does the engine's part for one run of the game: starts the Loading scene, builds the Game
/// scene when LoadingScene loads it, runs frames and carries out one typed command at a time.
/// </summary>
public class Session
{
    /// <summary>
    /// Receives both engine log lines and Print output, in the order they occur, until TakeOutput
    /// empties it.
    /// </summary>
    readonly StringBuilder output = new StringBuilder();
    /// <summary>
    /// Set only by Quit; once true, Do runs no more commands but still returns whatever output is
    /// pending.
    /// </summary>
    public bool Ended;

    public Session(string savePath, int seed, string receiptUrl)
    {
        Engine.Reset();
        EZ_Pooling.EZ_PoolManager.Reset();
        Engine.Log = line => output.AppendLine(line);
        // The save path is set before the Loading scene builds, so prefs read during the first
        // Step come from this file.
        PlayerPrefs.FilePath = savePath;
        // Seeding before any scene exists makes UnityEngine.Random draws repeat for the same seed.
        UnityEngine.Random.InitState(seed);
        ResetStatics();
        GameScene.ReceiptUrl = receiptUrl;
        Engine.RegisterScene("Loading", BuildLoading);
        Engine.RegisterScene("Game", GameScene.Build);
        Engine.LoadScene("Loading");
        // One Step builds the Loading scene and runs it once, so its objects exist before the
        // first command.
        Engine.Step();
    }

    /// <summary>What a new process would start with: the game's statics that no Awake sets.</summary>
    static void ResetStatics()
    {
        // Nulling the events drops handlers that earlier game objects subscribed, so they are not
        // invoked again.
        GameManager.OnRebirth = null;
        GameManager.OnResetFight = null;
        GameManager.CurrentPopupBox = CurrentPopupBox.BOX_1;
        CheckSkillsDelay.AtkIsEnable = false;
        CheckSkillsDelay.SpdIsEnable = false;
        // Array.Clear zeroes every element in place and keeps each array's length.
        Array.Clear(Enums.RACE_HPBONUS);
        Array.Clear(Enums.RACE_DAMAGEBONUS);
        Array.Clear(Enums.RACE_UPGRADE_HPBONUS);
        Array.Clear(Enums.RACE_UPGRADE_DAMAGEBONUS);
        foreach (string name in new[] { "m_StoreController", "m_StoreExtensionProvider" })
        {
            // These private statics are reached by name through reflection. If either name stops
            // matching, GetField returns null and this line throws.
            typeof(InappManager).GetField(name, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        }
    }

    /// <summary>
    /// Builds only what LoadingScene needs: a camera tagged MainCamera, a Canvas with the logo
    /// image and version text under it, and an ADManager object marked DontDestroy.
    /// </summary>
    static void BuildLoading()
    {
        GameObject camera = new GameObject("Main Camera", typeof(Camera));
        camera.tag = "MainCamera";
        Transform canvas = new GameObject("Canvas", typeof(RectTransform)).transform;
        LoadingScene loading = new GameObject("LoadingScene").AddComponent<LoadingScene>();
        loading.LogoImage = new GameObject("Logo", typeof(Image)).GetComponent<Image>();
        loading.LogoImage.transform.SetParent(canvas);
        loading.VersionText = new GameObject("VersionText", typeof(Text)).GetComponent<Text>();
        loading.VersionText.transform.SetParent(canvas);
        GameObject ads = new GameObject("ADManager");
        ads.AddComponent<ADManager>();
        ads.AddComponent<DontDestroy>();
    }

    /// <summary>What has been printed since the last call.</summary>
    public string TakeOutput()
    {
        string text = output.ToString();
        output.Clear();
        return text;
    }

    /// <summary>
    /// A blank line, or any line after the session has ended, runs nothing but still returns
    /// buffered output.
    /// </summary>
    public string Do(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length > 0 && !Ended)
        {
            try
            {
                Run(words);
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                // A missing word raises IndexOutOfRangeException, a bad number FormatException,
                // and an unknown verb or key name ArgumentException. All three print this usage
                // line; other exceptions are not caught.
                Print("usage: wait S | tap NAME | drag FROM TO | select NAME N | key KEY | show [NAME] | quit");
            }
            // The game can ask to quit during any command, such as a tap, and that also ends the
            // session.
            if (Engine.QuitRequested && !Ended) Quit();
        }
        return TakeOutput();
    }

    void Run(string[] words)
    {
        switch (words[0])
        {
            case "wait":
                // Invariant culture makes "0.5" parse the same whatever the machine's locale.
                Engine.Run(float.Parse(words[1], CultureInfo.InvariantCulture));
                break;
            case "tap":
                Tap(words[1]);
                break;
            case "drag":
                Drag(words[1], words[2]);
                break;
            case "select":
                Select(words[1], int.Parse(words[2], CultureInfo.InvariantCulture));
                break;
            case "key":
                // Key names match without regard to case, so "space" and "Space" are the same key.
                Engine.PressKey(Enum.Parse<KeyCode>(words[1], true));
                Engine.Step();
                break;
            case "show":
                Show(words.Length > 1 ? words[1] : null);
                break;
            case "quit":
                Quit();
                break;
            default:
                // Thrown so that Do prints the usage line for an unknown verb.
                throw new ArgumentException(words[0]);
        }
    }

    void Quit()
    {
        Engine.Quit();
        Ended = true;
    }

    void Print(string line)
    {
        output.AppendLine(line);
    }

    /// <summary>The active object of that name or path; NAME[k] is the k-th of several.</summary>
    public static GameObject FindActive(string name)
    {
        // Counting starts at 0. For "OK[1]", wanted becomes 1 and name becomes "OK", so the first
        // active match is skipped and the second is returned. The order of Engine.Objects decides
        // which match is k-th.
        int wanted = 0;
        int open = name.IndexOf('[');
        // open > 0, so a name that starts with '[' is matched literally.
        if (open > 0 && name.EndsWith("]"))
        {
            // Non-digits between the brackets throw FormatException.
            wanted = int.Parse(name.Substring(open + 1, name.Length - open - 2), CultureInfo.InvariantCulture);
            name = name.Substring(0, open);
        }
        foreach (GameObject go in Engine.Objects)
        {
            // wanted-- is reached only after the name test passes, so only matching active objects
            // use up the count. A path such as "Canvas/Logo" matches only a Logo whose parent is
            // Canvas.
            if (go.activeInHierarchy && (go.name == name || PathOf(go).EndsWith("/" + name)) && wanted-- == 0)
            {
                return go;
            }
        }
        return null;
    }

    /// <summary>
    /// Joins names from the root down, so Logo under Canvas gives "Canvas/Logo".
    /// </summary>
    static string PathOf(GameObject go)
    {
        string path = go.name;
        for (Transform t = go.transform.parent; t != null; t = t.parent)
        {
            path = t.name + "/" + path;
        }
        return path;
    }

    /// <summary>
    /// On a miss, prints the reason and returns null; callers then do nothing more.
    /// </summary>
    GameObject Target(string name)
    {
        GameObject go = FindActive(name);
        if (go == null) Print(name + ": no such active object");
        return go;
    }

    void Tap(string name)
    {
        GameObject go = Target(name);
        if (go == null) return;
        Button button = go.GetComponent<Button>();
        Toggle toggle = go.GetComponent<Toggle>();
        // A Button wins when the object has both a Button and a Toggle.
        Selectable selectable = button != null ? (Selectable)button : toggle;
        if (selectable == null)
        {
            Print(name + ": nothing to tap");
            return;
        }
        if (!selectable.enabled || !selectable.interactable)
        {
            Print(name + ": not interactable");
            return;
        }
        Guard(() =>
        {
            if (button != null)
            {
                button.onClick.Invoke();
            }
            else
            {
                // Setting isOn fires the Toggle's onValueChanged when the value changes.
                toggle.isOn = !toggle.isOn;
            }
        });
        // The Step runs even when the handler threw, so effects it queued before failing still
        // happen.
        Engine.Step();
    }

    void Drag(string from, string to)
    {
        GameObject a = Target(from);
        GameObject b = Target(to);
        if (a == null || b == null) return;
        // Screen points come from the object named UICamera. The target object only supplies the
        // end position.
        Camera cam = GameObject.Find("UICamera").GetComponent<Camera>();
        PointerEventData data = new PointerEventData(EventSystem.current);
        MoveFinger(data, cam.WorldToScreenPoint(a.transform.position));
        Send<IBeginDragHandler>(a, h => h.OnBeginDrag(data));
        MoveFinger(data, cam.WorldToScreenPoint(b.transform.position));
        // All three drag events go to the source object, each followed by its own Step.
        Send<IDragHandler>(a, h => h.OnDrag(data));
        Send<IEndDragHandler>(a, h => h.OnEndDrag(data));
    }

    static void MoveFinger(PointerEventData data, Vector3 screen)
    {
        // Input.mousePosition is set too, so code that reads Input during the drag sees the same
        // point.
        Input.mousePosition = screen;
        data.position = screen;
    }

    void Send<T>(GameObject go, Action<T> call)
    {
        foreach (MonoBehaviour behaviour in go.GetComponents<MonoBehaviour>())
        {
            if (behaviour is T handler) Guard(() => call(handler));
        }
        // Steps once even when no component handled the event.
        Engine.Step();
    }

    void Select(string name, int index)
    {
        GameObject go = Target(name);
        Dropdown dropdown = go == null ? null : go.GetComponent<Dropdown>();
        // Unlike Tap, a missing Dropdown prints nothing.
        if (dropdown == null) return;
        // Setting value fires the Dropdown's onValueChanged when the value changes.
        Guard(() => dropdown.value = index);
        Engine.Step();
    }

    /// <summary>
    /// An exception in game code is logged instead of ending the command, so the Step that follows
    /// still runs.
    /// </summary>
    static void Guard(Action action)
    {
        try
        {
            action();
        }
        catch (Exception e)
        {
            Debug.LogException(e);
        }
    }

    void Show(string under)
    {
        GameObject root = under == null ? null : Target(under);
        // A NAME that matches nothing prints only the Target message.
        if (under != null && root == null) return;
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy || (root != null && !IsUnder(go.transform, root.transform))) continue;
            Text text = go.GetComponent<Text>();
            TMPro.TextMeshPro mesh = go.GetComponent<TMPro.TextMeshPro>();
            Image image = go.GetComponent<Image>();
            if (text != null && text.enabled) Print(PathOf(go) + ": " + OneLine(text.text));
            if (mesh != null && mesh.enabled) Print(PathOf(go) + ": " + OneLine(mesh.text));
            // Only visible images are listed: enabled, with alpha above 0 and a named sprite.
            if (image != null && image.enabled && image.color.a > 0 && image.sprite != null && image.sprite.name != "") Print(PathOf(go) + ": [" + image.sprite.name + "]");
        }
    }

    static bool IsUnder(Transform t, Transform root)
    {
        // The loop starts at t itself, so the root counts as being under itself and is listed too.
        for (; t != null; t = t.parent)
        {
            if (t == root) return true;
        }
        return false;
    }

    static string OneLine(string text)
    {
        // A null text becomes empty, and newlines become spaces so each object prints as one
        // output line.
        return (text ?? string.Empty).Replace("\n", " ");
    }
}
