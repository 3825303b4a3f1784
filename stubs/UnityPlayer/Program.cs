// Stands in for the Unity player (no Unity here): it builds the boot scene's objects with the
// components the scene holds, runs the engine stand-in's frame loop at 30 frames a second, and
// takes typed lines on standard input for what a player does on screen:
//   click <path or name>   sends OnClick to the object, as NGUI's camera does on a tap
//   click <path> at <path> the tap lands where the second object is (UICamera.lastWorldPosition)
//   <path>#<n>             (in any line) the n-th of several objects at that path
//   press / release <path> sends OnPress(true) / OnPress(false), a key held down and let go (the
//                          touch on the key: UICamera.lastWorldPosition)
//   type <path> <text>     sets the text of the UIInput there (or the value of a slider)
//   show <window>          prints the labels, sprites and values of what is shown in a window
//   wait <frames>          lets frames pass before the next line
//   quit                   ends (so do the end of the input and the game's Application.Quit)
// It prints each change of game state and each window that opens. The server list and the game
// server are reached at the host given by --host (default 127.0.0.1:8080), a setting of the scene.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using System.Threading;
using UnityEngine;

static class Program
{
    const float FrameTime = 1f / 30f;

    static int Main(string[] args)
    {
        string host = "127.0.0.1:8080";
        for (int i = 0; i + 1 < args.Length; i++)
            if (args[i] == "--host") host = args[i + 1];
        BuildBootScene(host);

        var lines = new BlockingCollection<string>();
        new Thread(() => { string l; while ((l = Console.ReadLine()) != null) lines.Add(l); lines.CompleteAdding(); }) { IsBackground = true }.Start();

        string state = "";
        var windows = new HashSet<string>();
        int waitFrames = 0;
        var clock = Stopwatch.StartNew();
        for (long frame = 1; ; frame++)
        {
            EngineLoop.Tick(FrameTime);
            if (EngineLoop.QuitRequested) return 0;
            string now = Get(Get(Game("StateManager"), "Instance"), "CurrentStateName") as string;
            if (now != null && now != state)
                Console.WriteLine("[state] " + (state = now));
            var open = new HashSet<string>((Get(Get(Game("UIManager"), "Instance"), "getOpenedUiNameList") as List<string>) ?? new List<string>());
            foreach (string w in open) if (windows.Add(w)) Console.WriteLine("[window] " + w + " opened");
            windows.IntersectWith(open);

            if (waitFrames > 0) waitFrames--;
            else if (lines.TryTake(out string line))
            {
                if (!Run(line.Trim(), ref waitFrames)) return 0;
            }
            else if (lines.IsCompleted) return 0;

            long due = (long)(frame * FrameTime * 1000);
            if (clock.ElapsedMilliseconds < due) Thread.Sleep((int)(due - clock.ElapsedMilliseconds));
        }
    }

    // The boot scene: _SceneRoot with the game's lasting data and sign-in module, its start and
    // managers, and its UI root with the camera; the scene's fields are set before it wakes. The
    // game's classes are named, so a class not in the build yet is reported and left out.
    static void BuildBootScene(string host)
    {
        Set(Game("UpdateManager"), "ServerURL", "http://" + host + "/");
        var root = new GameObject("_SceneRoot");
        root.SetActive(false);
        var ui = new GameObject("UI");
        ui.transform.SetParent(root.transform, false);
        ui.transform.localScale = Vector3.one * 0.0025f;
        var uiCamera = new GameObject("Camera");
        uiCamera.transform.SetParent(ui.transform, false);
        Camera camera = uiCamera.AddComponent<Camera>();
        uiCamera.AddComponent<UICamera>();
        var logo = new GameObject("Logo");
        logo.transform.SetParent(ui.transform, false);
        logo.AddComponent<UITexture>();
        var top = new GameObject("TopCamera");
        top.transform.SetParent(ui.transform, false);
        Camera topCamera = top.AddComponent<Camera>();
        top.AddComponent<UICamera>();
        // The guide's mask camera, the parent of UIGuideMask, is a camera of its own: the guide switches it off and on.
        var maskCamera = Child(top, "MaskCamera");
        maskCamera.AddComponent<Camera>();
        var mask = Child(Child(Child(Child(maskCamera, "GuideMask"), "Root"), "Anchor"), "Mask");
        mask.transform.parent.gameObject.AddComponent<UIWidget>();
        mask.AddComponent<UIWidget>();
        mask.AddComponent<TweenScale>();
        Add(mask.transform.parent.parent.parent.gameObject, "UIGuideMask");
        var font = new GameObject("Font");
        font.transform.SetParent(root.transform, false);

        Set(Add(root, "GameData"), "ntModule", root.AddComponent<NtModule>());
        foreach (string name in new[] { "UpdateManager", "ManyMgrs.SimpleGeneralResMgr", "ManyMgrs.TextureManager", "SoundEffectMgr",
                                        "ManyMgrs.ModelManager", "ManyMgrs.PrefabManager", "ManyMgrs.AvatarMeshManager", "GridMapMgr", "VisualEffectManager",
                                        "SfxDefCollectionMgr", "VfxDefCollectionMgr", "ActorSkillDataMgr", "DngWorldManager", "CutSceneMgr",
                                        "Memory.ModelPool", "Memory.AvatarMeshPool", "Memory.VisualEffectPool", "LuaScriptBehaviour", "ClientActorMgr" })
            Add(root, name);
        Component init = Add(root, "GameInit");
        Set(init, "mUIRoot", ui.transform);
        Set(init, "mUICamera", camera);
        Set(init, "mTopCamera", topCamera);
        Set(init, "mUIMeshCamera", Child(ui, "MeshCamera").AddComponent<Camera>());
        Set(init, "mFont", font.AddComponent<UIFont>());
        Set(init, "accountType", "AT_NT");
        Set(init, "mSelectPayType", "PT_NT");
        Set(Add(root, "NetReconnect"), "enabled", false);
        Set(Add(root, "GameClient"), "serverListHost", host);
        Set(Add(root, "Client"), "logo", logo);
        // The scene's main camera with the local player's view on it, set up as the local one.
        var mainCamera = new GameObject("Main Camera") { tag = "MainCamera" };
        mainCamera.AddComponent<Camera>();
        Component view = Add(mainCamera, "PlayerView");
        view.GetType().GetMethod("Init").Invoke(view, new object[] { true });
        Add(root, "StateManager");
        Add(root, "SceneRoot");
        root.SetActive(true);
    }

    static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Type Game(string name) { return Type.GetType(name + ", Game"); }

    static Component Add(GameObject go, string type)
    {
        Type t = Game(type);
        if (t == null) Console.WriteLine("[scene] not in the build: " + type);
        return t == null ? null : go.AddComponent(t);
    }

    // Sets a field or property; a Type target means a static one.
    static void Set(object target, string member, object value)
    {
        if (target == null) return;
        Type t = target as Type ?? target.GetType();
        object on = target is Type ? null : target;
        var f = t.GetField(member);
        if (f != null) f.SetValue(on, value);
        else t.GetProperty(member)?.SetValue(on, value);
    }

    static object Get(object target, string member)
    {
        if (target == null) return null;
        Type t = target as Type ?? target.GetType();
        object on = target is Type ? null : target;
        var f = t.GetField(member);
        if (f != null) return f.GetValue(on);
        var p = t.GetProperty(member);
        return p != null ? p.GetValue(on) : t.GetMethod(member, Type.EmptyTypes)?.Invoke(on, null);
    }

    static bool Run(string line, ref int waitFrames)
    {
        if (line.Length == 0) return true;
        Console.WriteLine("> " + line);
        string[] parts = line.Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
        switch (parts[0])
        {
            case "quit": return false;
            case "wait": if (parts.Length < 2 || !int.TryParse(parts[1], out waitFrames)) waitFrames = 1; break;
            case "click":
                string[] tap = (parts.Length > 1 ? line.Substring(6).Trim() : "").Split(" at ");
                GameObject target = Find(tap[0]), point = tap.Length > 1 ? Find(tap[1]) : null;
                if (point != null) UICamera.lastWorldPosition = point.transform.position;
                if (target != null) target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                break;
            case "press":
            case "release":
                GameObject held = Find(parts.Length > 1 ? parts[1] : "");
                if (held != null) UICamera.lastWorldPosition = held.transform.position;
                if (held != null) held.SendMessage("OnPress", parts[0] == "press", SendMessageOptions.DontRequireReceiver);
                break;
            case "type":
                GameObject field = parts.Length > 2 ? Find(parts[1]) : null;
                UIInput input = field != null ? field.GetComponent<UIInput>() : null;
                UIProgressBar bar = field != null ? field.GetComponent<UIProgressBar>() : null;
                if (input != null) input.value = parts[2];
                else if (bar != null) bar.value = float.Parse(parts[2], System.Globalization.CultureInfo.InvariantCulture);
                else if (field != null) Console.WriteLine("no UIInput on " + parts[1]);
                break;
            case "show":
                GameObject window = parts.Length > 1 ? Find(parts[1]) : null;
                if (window != null) Show(window.transform, "");
                break;
            default: Console.WriteLine("commands: click <path>, press <path>, release <path>, type <path> <text or slider value>, show <window>, wait <frames>, quit"); break;
        }
        return true;
    }

    // A path from a root ("_SceneRoot/UI/UILogin/btnLogin"), or the name of any object shown.
    // "path#n" is the n-th object at that path (copies of one template share their name).
    static GameObject Find(string path)
    {
        int hash = path.LastIndexOf('#'), nth;
        if (hash < 0 || !int.TryParse(path.Substring(hash + 1), out nth)) nth = 1;
        else path = path.Substring(0, hash);
        GameObject go = nth == 1 ? GameObject.Find(path) : null;
        if (go == null)
            foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
                if (t.gameObject.activeInHierarchy && (t.name == path || Path(t).EndsWith("/" + path)) && --nth == 0) { go = t.gameObject; break; }
        if (go == null) Console.WriteLine("not found: " + path);
        return go;
    }

    static string Path(Transform t) { return t.parent == null ? t.name : Path(t.parent) + "/" + t.name; }

    static void Show(Transform t, string indent)
    {
        if (!t.gameObject.activeSelf) return;
        var what = new StringBuilder(indent + t.name);
        foreach (Component c in t.GetComponents<Component>())
        {
            if (c is UILabel label) what.Append("  label \"" + label.text + "\"");
            else if (c is UISprite sprite) what.Append("  sprite " + sprite.spriteName + (sprite.fillAmount < 1f ? " fill " + sprite.fillAmount.ToString("0.00") : ""));
            else if (c is UITexture tex) what.Append("  texture " + (tex.mainTexture != null ? tex.mainTexture.name : "-"));
            else if (c is UIInput input) what.Append("  input \"" + input.value + "\"");
            else if (c is UIToggle toggle) what.Append("  toggle " + toggle.value);
            else if (c is UIProgressBar bar) what.Append("  value " + bar.value.ToString("0.00"));
            else if (c is UIButton) what.Append("  [button]");
        }
        Console.WriteLine(what);
        for (int i = 0; i < t.childCount; i++) Show(t.GetChild(i), indent + "  ");
    }
}
