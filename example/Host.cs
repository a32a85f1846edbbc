using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using EZObjectPools;
using Percent;
using TheNextFlow.UnityPlugins;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

// The host: does Unity's part. It loads scene 0, runs the player loop and carries out typed commands, one a line.
// Buttons and pointer targets are addressed by object name, "(Clone)" dropped and "#n" added where names repeat.
public class Host
{
    public const string Usage = "commands: click <button> | pointer <object> down|drag|up <x> <y> | key <KeyCode> | "
        + "type <input field> <text> | dialog <button> | wait <seconds> | show";
    static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

    // A new launch: the last one quits, everything goes, and scene 0 loads and runs its first frame.
    public static Host Start(int seed)
    {
        Engine.Quit();
        Engine.Clear();
        UnityEngine.Random.InitState(seed);
        Screen.SetResolution(720, 1280, false);
        Scene0.Register();
        SceneManager.LoadScene(0);
        Engine.Frame();
        return new Host();
    }

    public bool QuitRequested { get { return Application.quitRequested; } }

    public string Execute(string line)
    {
        var p = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
        if (p.Length == 0) return "";
        float x, y;
        switch (p[0].ToLowerInvariant())
        {
            case "click" when p.Length == 2: return Click(p[1]);
            case "pointer" when p.Length == 5 && Num(p[3], out x) && Num(p[4], out y): return Pointer(p[1], p[2].ToLowerInvariant(), new Vector2(x, y));
            case "key" when p.Length == 2: return Key(p[1]);
            case "type" when p.Length >= 2: return Type(p[1], string.Join(" ", p, 2, p.Length - 2));
            case "dialog" when p.Length >= 2: return Dialog(string.Join(" ", p, 1, p.Length - 1));
            case "wait" when p.Length == 2 && Num(p[1], out x) && x >= 0: Engine.Run(x); return "waited " + p[1] + " s";
            case "show" when p.Length == 1: return Show();
        }
        return Usage;
    }

    static bool Num(string s, out float v) { return float.TryParse(s, NumberStyles.Float, Inv, out v); }

    string Click(string id)
    {
        if (!Targets().TryGetValue(id, out var g) || g.GetComponent<Selectable>() == null) return "no button named " + id;
        var s = g.GetComponent<Selectable>();
        string why = CantPress(g, s);
        if (why != null) return "cannot click " + id + ": " + why;
        if (s is Button b) b.OnPointerClick(new PointerEventData());
        else if (s is Toggle t) { t.OnPointerClick(new PointerEventData()); Changed(t); }
        else return id + " is an input field: type into it";
        Engine.Frame();
        return "clicked " + id;
    }

    string Pointer(string id, string phase, Vector2 pos)
    {
        if (!Targets().TryGetValue(id, out var g)) return "no object named " + id;
        if (!g.activeInHierarchy) return "cannot touch " + id + ": not on screen";
        var data = new PointerEventData { pointerId = 0, position = pos };
        int n = 0;
        if (phase == "down")
        {
            string why = Blocker(g);
            if (why != null) return "cannot touch " + id + ": " + why;
            foreach (var h in g.GetComponents<IPointerDownHandler>()) { Safely(() => h.OnPointerDown(data)); n++; }
        }
        else if (phase == "drag") foreach (var h in g.GetComponents<IDragHandler>()) { Safely(() => h.OnDrag(data)); n++; }
        else if (phase == "up") foreach (var h in g.GetComponents<IPointerUpHandler>()) { Safely(() => h.OnPointerUp(data)); n++; }
        else return Usage;
        if (n == 0) return id + " takes no pointer " + phase;
        // Three frames, so that at least two physics steps see the pointer (the drag icon's trigger, then its pick).
        Engine.Run(0.05f);
        return "pointer " + phase + " on " + id + " at " + pos.x.ToString(Inv) + " " + pos.y.ToString(Inv);
    }

    string Key(string name)
    {
        if (!Enum.TryParse(name, true, out KeyCode key) || !Enum.IsDefined(typeof(KeyCode), key)) return "no key " + name;
        UnityEngine.Input.PressKey(key);
        Engine.Frame();
        return "key " + key;
    }

    string Type(string id, string text)
    {
        if (!Targets().TryGetValue(id, out var g) || g.GetComponent<InputField>() == null) return "no input field named " + id;
        var field = g.GetComponent<InputField>();
        string why = CantPress(g, field);
        if (why != null) return "cannot type into " + id + ": " + why;
        field.text = text;
        Changed(field);
        Engine.Frame();
        return "typed \"" + text + "\" into " + id;
    }

    string Dialog(string button)
    {
        if (!MobileNativePopups.IsOpen) return "no dialog open";
        if (!MobileNativePopups.Answer(button)) return "the dialog has no button " + button;
        Engine.Frame();
        return "answered " + button;
    }

    static void Changed(Component c)
    {
        if (Scene0.Edited.TryGetValue(c, out var handler)) Safely(handler);
    }

    // As Unity's event system does, an exception in a script's input handler is logged and the game goes on.
    static void Safely(Action handler)
    {
        try { handler(); }
        catch (Exception e) { Engine.Report(e); }
    }

    static string CantPress(GameObject g, Selectable s)
    {
        if (!g.activeInHierarchy) return "not on screen";
        if (!s.enabled) return "disabled";
        if (!s.interactable) return "not interactable";
        return Blocker(g);
    }

    // The touch blockers: the game's two, and the cross-promotion background once shown (its own images stay tappable).
    static string Blocker(GameObject g)
    {
        var cross = CrossView();
        bool crossShown = cross != null && cross.background.raycastTarget && cross.background.gameObject.activeInHierarchy;
        if (g.GetComponentInParent<CrossMarketingManager>() != null)
            return crossShown ? null : "the cross-promotion popup is not shown";
        var ui = UIManager.Instance;
        if (ui != null && ui.loadingTouchBlockObj && ui.loadingTouchBlockObj.activeInHierarchy) return "behind LoadingBlock";
        if (ui != null && ui.touchBlockObj && ui.touchBlockObj.activeInHierarchy) return "behind TouchBlock";
        if (crossShown) return "behind the cross-promotion popup";
        return null;
    }

    static ViewManager CrossView()
    {
        var go = GameObject.Find("ViewManager");
        return go != null ? go.GetComponent<ViewManager>() : null;
    }

    // Addressable objects (buttons, toggles, input fields, pointer targets) under the scene's active roots.
    static Dictionary<string, GameObject> Targets()
    {
        var found = new List<GameObject>();
        foreach (var root in Scene0.Roots)
            if (root != null && root.activeSelf) Collect(root.transform, found);
        var count = new Dictionary<string, int>();
        foreach (var g in found) count[Clean(g)] = count.TryGetValue(Clean(g), out int k) ? k + 1 : 1;
        var seen = new Dictionary<string, int>();
        var ids = new Dictionary<string, GameObject>();
        foreach (var g in found)
        {
            string n = Clean(g);
            if (count[n] > 1)
            {
                seen.TryGetValue(n, out int i);
                seen[n] = i + 1;
                n += "#" + i;
            }
            ids[n] = g;
        }
        return ids;
    }

    static void Collect(Transform t, List<GameObject> found)
    {
        var g = t.gameObject;
        if (g.GetComponent<Selectable>() != null || g.GetComponent<IPointerDownHandler>() != null || g.GetComponent<IDragHandler>() != null)
            found.Add(g);
        for (int i = 0; i < t.childCount; i++) Collect(t.GetChild(i), found);
    }

    static string Clean(GameObject g) { return g.name.Replace("(Clone)", ""); }

    // What the screen shows: texts, buttons and whether they can be pressed, gauges, the dialog, and in play the world.
    string Show()
    {
        var sb = new StringBuilder();
        var names = new Dictionary<GameObject, string>();
        foreach (var pair in Targets()) names[pair.Value] = pair.Key;
        var cross = CrossView();
        foreach (var root in Scene0.Roots)
        {
            if (root == null || !root.activeSelf) continue;
            if (root.GetComponent<CrossMarketingManager>() != null && !(cross != null && cross.background.raycastTarget)) continue;
            ShowUi(root.transform, names, sb);
        }
        if (MobileNativePopups.IsOpen) sb.AppendLine("dialog: " + MobileNativePopups.Current);
        if (cross != null && cross.background.raycastTarget) sb.AppendLine("cross-promotion popup: shown");
        if (ADSManager.Instance != null && ADSManager.Instance.isBannerShown) sb.AppendLine("banner ad: shown");
        if (BGMManager.Instance != null && PlayerInfo.Instance != null)
        {
            var music = BGMManager.Instance.GetComponent<AudioSource>();
            sb.AppendLine("sound " + (PlayerInfo.Instance.myData.isSoundOn ? "on" : "off") + ", music " + (PlayerInfo.Instance.myData.isMusicOn ? "on" : "off")
                + (music.clip != null ? ", track " + music.clip.name + (music.isPlaying ? " playing" : " not playing") : ""));
        }
        var gm = GameManager.Instance;
        if (gm != null && gm.player != null && gm.player.gameObject.activeInHierarchy && GameObject.Find("GameScene") != null) ShowWorld(gm, sb);
        return sb.ToString().TrimEnd();
    }

    static void ShowUi(Transform t, Dictionary<GameObject, string> names, StringBuilder sb)
    {
        var g = t.gameObject;
        if (!g.activeInHierarchy) return;
        var s = g.GetComponent<Selectable>();
        if (s is InputField field) sb.AppendLine("input " + names[g] + " \"" + field.text + "\"" + State(g, s));
        else if (s is Toggle toggle) sb.AppendLine("toggle " + names[g] + (toggle.isOn ? " on" : " off") + State(g, s));
        else if (s is Button)
        {
            var labels = new List<string>();
            foreach (var text in g.GetComponentsInChildren<Text>())
                if (text.text != "") labels.Add(text.text);
            foreach (var icon in g.GetComponentsInChildren<Image>())
                if (icon.name == "Icon" && icon.sprite != null && icon.color.a > 0) labels.Add("[" + icon.sprite.name + "]");
            string at = g.GetComponent<IPointerDownHandler>() != null ? " at " + ScreenPos(t) : "";
            sb.AppendLine("button " + names[g] + (labels.Count > 0 ? " \"" + string.Join(" | ", labels) + "\"" : "") + at + State(g, s));
            return;
        }
        else if (g.GetComponent<IPointerDownHandler>() != null)
            sb.AppendLine("touch area " + names[g] + " at " + ScreenPos(t) + (Blocker(g) is string why ? ", " + why : ""));
        var txt = g.GetComponent<Text>();
        if (txt != null && txt.text != "") sb.AppendLine("text " + g.name + ": \"" + txt.text + "\"");
        var img = g.GetComponent<Image>();
        if (img != null && g.name.EndsWith("Gauge")) sb.AppendLine("gauge " + g.name + ": " + Mathf.RoundToInt(img.fillAmount * 100) + "%");
        if (img != null && g.name.EndsWith("Icon") && img.sprite != null && img.color.a > 0) sb.AppendLine("icon " + t.parent.name + "/" + g.name + ": " + img.sprite.name);
        for (int i = 0; i < t.childCount; i++) ShowUi(t.GetChild(i), names, sb);
    }

    static string State(GameObject g, Selectable s)
    {
        string why = CantPress(g, s);
        return why == null ? ": can press" : ": " + why;
    }

    // Screen pixels of a UI object's centre, as a pointer command takes them.
    static string ScreenPos(Transform t)
    {
        var p = Scene0.UICamera != null ? Scene0.UICamera.WorldToScreenPoint(t.position) : t.position;
        return Mathf.RoundToInt(p.x) + " " + Mathf.RoundToInt(p.y);
    }

    static void ShowWorld(GameManager gm, StringBuilder sb)
    {
        var player = gm.player;
        sb.AppendLine("world: camera at y " + F(gm.cameraTrans.position.y) + ", score " + gm.score + ", enemy level "
            + EnemySpawnManager.Instance.enemyLevel + (gm.isPaused ? ", paused" : "") + (gm.isGameStart ? "" : ", game over"));
        var v = player.GetComponent<Rigidbody2D>().velocity;
        sb.AppendLine("player at " + P(player.transform.position) + ", velocity " + F(v.x) + " " + F(v.y) + ", plane " + player.currentSubCannon
            + (player.isDie ? ", dead" : "") + (player.isInvincible || player.isRushInvincible ? ", invincible" : ""));
        foreach (var pool in ObjectPoolManager.Instance.GetComponentsInChildren<EZObjectPool>())
            for (int i = 0; i < pool.transform.childCount; i++)
            {
                var o = pool.transform.GetChild(i).gameObject;
                if (!o.activeSelf) continue;
                var bar = o.GetComponentInChildren<EnemyCanvas>();
                string kind = o.GetComponent<EnemyBoss>() != null ? "boss" : o.GetComponent<Enemy>() != null ? "enemy" : "item";
                sb.AppendLine(kind + " " + pool.PoolName + "#" + i + " at " + P(o.transform.position)
                    + (bar != null ? ", hp " + Mathf.RoundToInt(bar.hpBarImage.fillAmount * 100) + "%" : ""));
            }
    }

    static string F(float v) { return v.ToString("0.00", Inv); }
    static string P(Vector3 p) { return F(p.x) + " " + F(p.y); }
}
