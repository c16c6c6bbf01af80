// The example program's game: the scene as the engine would load it (the real scripts, their serialized fields, the
// prefabs with blank art), and the engine's part of running it: the player loop, taps, drags, keys, the
// host's pause and quit, and the screen shown as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Game : IScene
{
    /// <summary>
    /// DeclaredOnly makes each GetField call look at one class only, so Field below walks the base
    /// classes itself to reach inherited serialized fields.
    /// </summary>
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    /// <summary>
    /// The order of this list matters: the last three entries are the three PopupTips objects that
    /// get renamed after creation.
    /// </summary>
    readonly List<Popup> popups = new List<Popup>();
    /// <summary>
    /// Keyed by the serialized field name, so FillField hands a prefab to any GameObject field
    /// whose name matches a key instead of making a new child.
    /// </summary>
    readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
    GameObject canvas, spawnBox;
    /// <summary>
    /// Indexes are fixed by creation order: 0 TopCenter, 1 BottomLeft, 2 BottomCenter, 3
    /// BottomRight; the HUD layout step refers to them by number.
    /// </summary>
    GameObject[] groups;
    Camera camera;
    BuildingGroup buildingGroup;
    MusicManager music;
    /// <summary>
    /// Order matters: 0 GameSystem, 1 PopupManager, 2 BuildingGroup, 3 MusicManager and 8 FixDpi
    /// are looked up by index later.
    /// </summary>
    List<GameObject> managers;
    /// <summary>
    /// Set only after a command leaves Application.isQuitting true; the program's read loop stops
    /// once it is set.
    /// </summary>
    public bool Ended { get; private set; }

    /// <summary>Builds the scene, wakes it and runs its first frame.</summary>
    public Game()
    {
        EngineLoop.LoadScene();
        camera = New("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        camera.transform.position = new Vector3(0, 0, -10);
        // Prefabs are built before anything is filled, so fields named after them, such as the
        // spawn box's, can be pointed at them.
        BuildPrefabs();
        canvas = New("Canvas", null, typeof(RectTransform), typeof(Canvas));
        ((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
        // Each group gets a RectTransform from New because its parent, the canvas, already has
        // one.
        groups = new[] { "TopCenter", "BottomLeft", "BottomCenter", "BottomRight" }.Select(n => New(n, canvas.transform)).ToArray();
        spawnBox = New("GameObjectSpawnBox", canvas.transform, typeof(SpawnBox));
        var hud = New("HUD", canvas.transform, typeof(GameInfo), typeof(PageClick));
        var moneyGroup = New("CanvasMoneyGroup", canvas.transform, typeof(Canvas)).GetComponent<Canvas>();
        var coinGroup = New("CoinEarnGroup", canvas.transform);
        // Eighteen popups, with PopupTips listed three times so that there are three separate tip
        // objects.
        foreach (var type in new[] { typeof(PopupBackEarn), typeof(PopupBackEarnDoubleTips), typeof(PopupShop), typeof(PopupDoubleMoney),
            typeof(PopupSlotBox), typeof(PopupAchievement), typeof(PopupNewBuilding), typeof(PopupShopTips), typeof(PopupOption),
            typeof(PopupUpgradeBox), typeof(PopupPrestigeAsk), typeof(PopupPrestigeFinish), typeof(PopupTutorial), typeof(PopupRateUs),
            typeof(PopupCloseApp), typeof(PopupTips), typeof(PopupTips), typeof(PopupTips) })
            popups.Add((Popup)New(type.Name, canvas.transform, type).GetComponent(type));
        // Skip(15) leaves indexes 15 to 17, which are exactly the three PopupTips entries.
        var tips = popups.Skip(15).ToArray();
        // These names are also field names: the loop below sets PopupManager's fields named with
        // the suffix "Script", for example PopupNewLandScript.
        tips[0].name = "PopupDoubleMoneyActive"; tips[1].name = "PopupNotEnoughLand"; tips[2].name = "PopupNewLand";
        // An x of 10000 is past the 2500 limit in Visible, so every popup starts out hidden.
        foreach (var p in popups) ((RectTransform)p.transform).anchoredPosition = Vector2.right * 10000f;
        // The managers have no parent, so they sit outside the canvas; the general fill pass adds
        // them explicitly, and canvas searches never find them.
        managers = new[] { typeof(GameSystem), typeof(PopupManager), typeof(BuildingGroup), typeof(MusicManager), typeof(AdsManager),
            typeof(FBManager), typeof(NotificationManager), typeof(GameIAP.Purchaser), typeof(FixDpi) }.Select(t => New(t.Name, null, t)).ToList();

        // Shared references, as the scene sets them.
        var gameSystem = managers[0].GetComponent<GameSystem>();
        // Set goes through reflection; a field name that does not exist makes Field return null,
        // and the call then throws.
        Set(gameSystem, "CanvasRectTransform", canvas.transform);
        Set(gameSystem, "CoinEarnGroupRectTransform", coinGroup.transform);
        // The scene sets these references on both scripts, so both get the four groups by field
        // name and the spawn box.
        foreach (var script in new object[] { gameSystem, Get<PopupTutorial>() })
        {
            foreach (var g in groups) Set(script, g.name, g);
            Set(script, "GameObjectSpawnBox", spawnBox);
        }
        var popupManager = managers[1].GetComponent<PopupManager>();
        Set(popupManager, "CanvasMoneyGroup", moneyGroup);
        Set(Get<PopupShop>(), "CanvasMoneyGroup", moneyGroup);
        var page = hud.GetComponent<PageClick>();
        // The page is filled early so that its buttons and marks exist for the next line and for
        // the layout pass; the later general pass skips fields that are already set.
        Fill(page, page.transform);
        Set(Get<PopupShop>(), "ImageExclamationShop", Get<RectTransform>(page, "RectTransformExclamationShop"));
        // Each tip popup goes into PopupManager's field named after it plus "Script".
        foreach (var t in tips) Set(popupManager, t.name + "Script", t);
        buildingGroup = managers[2].GetComponent<BuildingGroup>();
        Set(buildingGroup, "MainCamera", camera);
        music = managers[3].GetComponent<MusicManager>();
        Set(music, "BGMClip", new[] { Blank<AudioClip>("Stage1") });
        // Skip(1) drops the first SoundName. Each remaining name gets one blank clip named after
        // it, in enum order.
        Set(music, "SoundClip", Enum.GetNames(typeof(SoundName)).Skip(1).Select(Blank<AudioClip>).ToArray());
        // Four tutorial hands, created inactive as children of the tutorial popup.
        var hands = Enumerable.Range(0, 4).Select(i => New("TipsHand" + i, Get<PopupTutorial>().transform)).ToArray();
        foreach (var hand in hands) hand.SetActive(false);
        Set(Get<PopupTutorial>(), "TipsHand", hands);
        var shop = Get<PopupShop>();
        var content = New("ScrollViewContent", shop.transform);
        Set(shop, "ScrollViewContent", content.transform);
        // A single ShopElement row under the shop's content; it serves as the row object the shop
        // is given.
        var row = New("ShopElement", content.transform, typeof(ShopElement)).GetComponent<ShopElement>();
        Set(shop, "ShopElement", row.gameObject);
        // The spawn box's BuildingPrefab field gets the box prefab, not the building prefab.
        Set(spawnBox.GetComponent<SpawnBox>(), "BuildingPrefab", prefabs["BoxPrefab"]);
        // Adds a localized TextAsk label with this ID to the popup.
        Label(Get<PopupCloseApp>().transform, 1200001);
        Label(Get<PopupRateUs>().transform, 1200003);

        // Everything else gets a new child object, a blank asset or an array of them.
        foreach (var script in canvas.GetComponentsInChildren<MonoBehaviour>(true).Concat(managers.Select(m => m.GetComponent<MonoBehaviour>())))
            Fill(script, script.transform);
        // Runs after the fill pass because ButtonBuy only exists once Fill has created it.
        Get<Button>(row, "ButtonBuy").onClick.AddListener(row.ClickBuy);
        Get<Animator>(gameSystem, "AnimatorCrossLight").Play("StopLight");

        // Layout: HUD pieces in their groups, spawn timer and full notice.
        foreach (var (field, group) in new[] { ("ButtonShop", 1), ("ButtonAchievement", 1), ("ButtonDoubleMoney", 3), ("ButtonUpgradeBox", 3),
            ("ButtonOption", 0), ("RectTransformGlobe", 0), ("RectTransformMedal", 0) })
            Get<GameObject>(page, field).transform.SetParent(groups[group].transform, false);
        // The globe and medal buttons move inside their RectTransform holders, and the shop marks
        // move onto the shop button.
        Get<GameObject>(page, "ButtonGlobe").transform.SetParent(Get<GameObject>(page, "RectTransformGlobe").transform, false);
        Get<GameObject>(page, "ButtonMedal").transform.SetParent(Get<GameObject>(page, "RectTransformMedal").transform, false);
        Get<GameObject>(page, "RectTransformExclamationShop").transform.SetParent(Get<GameObject>(page, "ButtonShop").transform, false);
        Get<GameObject>(page, "RectTransformShopLock").transform.SetParent(Get<GameObject>(page, "ButtonShop").transform, false);
        Get<GameObject>(page, "RectTransformExclamationAchievement").transform.SetParent(Get<GameObject>(page, "ButtonAchievement").transform, false);
        // The four HUD texts go to TopCenter, so the HUD line of show lists them.
        foreach (var field in new[] { "TextLevel", "TextExp", "TextMoney", "TextMoneyEarn" })
            Get<GameObject>(hud.GetComponent<GameInfo>(), field).transform.SetParent(groups[0].transform, false);
        var spawn = spawnBox.GetComponent<SpawnBox>();
        Get<GameObject>(spawn, "TextSpawnTime").transform.SetParent(Get<GameObject>(spawn, "TimerRectTransform").transform, false);
        // The only text under the full notice reads "Full".
        New("TextFull", Get<GameObject>(spawn, "FullRectTransform").transform, typeof(Text)).GetComponent<Text>().text = "Full";

        // Every exclamation mark starts off screen. Show's Marks line then lists only the marks
        // the game has brought back.
        foreach (var mark in canvas.GetComponentsInChildren<RectTransform>(true).Where(t => t.name.Contains("Exclamation"))) mark.anchoredPosition = Vector2.right * 10000f;
        // Prefabs become assets only after all their fields are filled.
        foreach (var prefab in prefabs.Values) EngineLoop.ToAsset(prefab);
        EngineLoop.StartScene();
        EngineLoop.Frame();
    }

    /// <summary>
    /// Runs one command: show, wait S, press PATH, tap N, down N, up N, drag N M, back, pause S, quit.
    /// </summary>
    public void Execute(string command, TextWriter output)
    {
        // Runs of spaces count as one separator.
        var words = command.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // A blank line does nothing and runs no frame.
        if (words.Length == 0) return;
        switch (words[0])
        {
            case "show": Show(output); return;
            case "wait": EngineLoop.Run(float.Parse(words[1])); break;
            case "press":
                var target = Find(words[1]);
                // The button must exist, every object on its parent chain must pass Visible, and
                // Press must accept it. Otherwise a note is printed, but the frame still runs.
                if (target == null || !Visible(target.transform) || !EventSystem.Press(target)) output.WriteLine("press " + words[1] + ": nothing there");
                EngineLoop.Frame();
                break;
            case "tap": case "down": case "up":
                var touched = Occupant(int.Parse(words[1]));
                // A ground whose occupant has its collider disabled counts as empty.
                if (touched == null || !touched.GetComponent<Collider2D>().enabled) output.WriteLine(command + ": nothing there");
                else
                {
                    // tap sends both messages, down sends only OnMouseDown, and up sends only
                    // OnMouseUp.
                    if (words[0] != "up") touched.SendMessage("OnMouseDown");
                    if (words[0] != "down") touched.SendMessage("OnMouseUp");
                }
                EngineLoop.Frame();
                break;
            case "drag":
                var dragged = Occupant(int.Parse(words[1]));
                // Only a building can be dragged; a box on the ground is refused.
                if (dragged == null || dragged.GetComponent<Building>() == null) { output.WriteLine("drag " + words[1] + ": no building"); break; }
                // The pointer starts at the building's screen position before the press, then
                // moves to the target ground's position for the drags.
                Input.mousePosition = camera.WorldToScreenPoint(dragged.transform.position);
                dragged.SendMessage("OnMouseDown");
                EngineLoop.Frame();
                Input.mousePosition = camera.WorldToScreenPoint(buildingGroup.GroundList[int.Parse(words[2])].position);
                // Three drag messages, with a frame after each.
                for (int i = 0; i < 3; i++) { dragged.SendMessage("OnMouseDrag"); EngineLoop.Frame(); }
                dragged.SendMessage("OnMouseUp");
                // After the release, 0.2 seconds of play follow.
                EngineLoop.Run(0.2f);
                break;
            case "back": Input.PressKey(KeyCode.Escape); EngineLoop.Frame(); break;
            case "pause": EngineLoop.Pause(float.Parse(words[1])); EngineLoop.Frame(); break;
            // No frame is run; the check after the switch sees that the game is quitting.
            case "quit": Application.Quit(); break;
            // return skips the quit check, like show and a blank line do.
            default: output.WriteLine("unknown command: " + command); return;
        }
        // Checked after every command that breaks out of the switch, so a quit started by the game
        // itself also ends the run.
        if (Application.isQuitting) { EngineLoop.Quit(); Ended = true; }
    }

    /// <summary>
    /// Returns the first child of the ground's anchor that has a Box or a Building, or null when
    /// the ground is empty.
    /// </summary>
    GameObject Occupant(int ground)
    {
        var anchor = buildingGroup.GroundList[ground];
        return anchor.children().Select(t => t.gameObject).FirstOrDefault(g => g.GetComponent<Box>() != null || g.GetComponent<Building>() != null);
    }

    /// <summary>An object by name, or by a path from it ("PopupShop/ButtonClose"); a number picks a child by index.</summary>
    GameObject Find(string path)
    {
        var parts = path.Split('/');
        // Only active objects under the canvas are searched, and the first part matches at any
        // depth. For example "PopupShop/ButtonClose" finds PopupShop and then its direct child
        // ButtonClose.
        var t = canvas.GetComponentsInChildren<Transform>().FirstOrDefault(x => x.name == parts[0]);
        foreach (var part in parts.Skip(1))
            t = t == null ? null : int.TryParse(part, out int i) ? (i < t.childCount ? t.GetChild(i) : null) : t.children().FirstOrDefault(c => c.name == part);
        return t?.gameObject;
    }

    /// <summary>Active, and not moved off screen (the game hides things at x 2500 and beyond).</summary>
    static bool Visible(Transform t)
    {
        // Walks up to the root. Any object on the way that is inactive itself, or has |x| of 2500
        // or more, hides everything below it.
        for (; t != null; t = t.parent)
            if (!t.gameObject.activeSelf || Math.Abs(t.localPosition.x) >= 2500) return false;
        return true;
    }

    /// <summary>
    /// Builds a path relative to root (t must be under root). A name shared by siblings is replaced
    /// by the child's index; for example, two children both named Text come out as 0 and 1.
    /// </summary>
    static string PathOf(Transform t, Transform root)
    {
        var parts = new List<string>();
        for (; t != root; t = t.parent)
            parts.Insert(0, t.parent.children().Count(c => c.name == t.name) > 1 ? t.parent.children().ToList().IndexOf(t).ToString() : t.name);
        return string.Join("/", parts);
    }

    /// <summary>
    /// Lists each visible, non-empty Text under root as "path=text", joined by " | ".
    /// </summary>
    static string Texts(Transform root) =>
        string.Join(" | ", root.GetComponentsInChildren<Text>().Where(x => Visible(x.transform) && x.text != "").Select(x => PathOf(x.transform, root) + "=" + x.text));

    /// <summary>Prints the screen as text.</summary>
    void Show(TextWriter output)
    {
        // Only active groups are listed, and groups with no text are dropped.
        output.WriteLine("HUD: " + string.Join(" | ", groups.Where(g => g.activeSelf).Select(g => Texts(g.transform)).Where(x => x != "")));
        var coins = SingletonMono<GameSystem>.Instance.CoinEarnGroupRectTransform.GetComponentsInChildren<Text>().Where(x => Visible(x.transform));
        output.WriteLine("Coins: " + string.Join(" ", coins.Select(x => x.text)));
        if (Visible(spawnBox.transform)) output.WriteLine("Spawn: " + Texts(spawnBox.transform));
        output.WriteLine($"Camera: size {camera.orthographicSize:F1}, grounds at {(Vector2)buildingGroup.transform.position}");
        // Levels are shown one-based: a BuildingLevel of 0 prints "building 1", and a box prints
        // its type and SpawnLevel+1. " marked" is added when that ground's mask passes Visible.
        output.WriteLine("Grounds: " + string.Join(", ", buildingGroup.GroundList.Select((anchor, i) =>
        {
            var occupant = Occupant(i);
            var box = occupant?.GetComponent<Box>();
            var building = occupant?.GetComponent<Building>();
            // The anchor's parent is the ground object, whose Mask child is its GroundMask.
            var marked = Visible(Get<Transform>(anchor.parent.GetComponent<Ground>(), "GroundMask")) ? " marked" : "";
            return i + " " + (box != null ? $"box {box.ThisBoxType} {box.SpawnLevel + 1}" : building != null ? $"building {building.BuildingLevel + 1}" : "empty") + marked;
        })));
        foreach (var popup in popups.Where(p => Visible(p.transform)))
            output.WriteLine("Popup " + popup.name + ": " + Texts(popup.transform));
        var marks = canvas.GetComponentsInChildren<Transform>().Where(t => t.name.Contains("Exclamation") && Visible(t)).Select(t => t.name);
        output.WriteLine("Marks: " + string.Join(" ", marks));
        var buttons = groups.SelectMany(g => g.GetComponentsInChildren<Transform>()).Where(t => t.name.StartsWith("Button") && Visible(t)).Select(t => t.name);
        output.WriteLine("Buttons: " + string.Join(" ", buttons));
        // Names the first clip currently playing on layer 0 of the cross light animator.
        var light = Get<Animator>(managers[0].GetComponent<GameSystem>(), "AnimatorCrossLight").GetCurrentAnimatorClipInfo(0)[0].clip.name;
        var scaler = Get<CanvasScaler>(managers[8].GetComponent<FixDpi>(), "CanvasScaler1");
        output.WriteLine($"Screen: {Screen.width}x{Screen.height}, reference {scaler.referenceResolution}, cross light {light}");
        var bgm = Get<AudioSource>(music, "BGM");
        // The music line is only printed while the BGM source is playing.
        if (bgm.isPlaying) output.WriteLine("Music: " + bgm.clip.name + (bgm.mute ? " (muted)" : "") + (bgm.loop ? " loop" : ""));
        var sound = Get<AudioSource>(music, "Sound");
        output.WriteLine("Sounds: " + string.Join(" ", sound.oneShots.Select(s => s.clip.name + (s.muted ? "(muted)" : ""))));
        // Cleared after printing, so each show lists only the sounds since the last show; the
        // effects list is handled the same way.
        sound.oneShots.Clear();
        output.WriteLine("Effects: " + string.Join(" ", Effect.Appeared));
        Effect.Appeared.Clear();
    }

    void BuildPrefabs()
    {
        // Stores the object under the field name but names the object without "Prefab"; for
        // example ConfettiPrefab is stored as an object named Confetti.
        GameObject Prefab(string field, params Type[] types) => prefabs[field] = New(field.Replace("Prefab", ""), null, types);
        foreach (var name in new[] { "ConfettiPrefab", "ParticleOpenBox" }) Prefab(name, typeof(Effect));
        // The same prefab is stored under a second key spelled "ParitcleOpenBox", so a field with
        // that spelling also gets it.
        prefabs["ParitcleOpenBox"] = prefabs["ParticleOpenBox"];
        // The coin prefab is filled now so that its TextCoin child is part of the prefab and every
        // clone has it.
        Fill(Prefab("CoinEarnPrefab", typeof(RectTransform), typeof(CoinEarn)).GetComponent<CoinEarn>(), prefabs["CoinEarnPrefab"].transform);
        Prefab("FuseLightPrefab", typeof(FuseLight), typeof(Effect));
        var ground = Prefab("GroundPrefab", typeof(SpriteRenderer), typeof(Ground)).GetComponent<Ground>();
        // The Anchor is created first, before Mask, so it is the ground's first child.
        New("Anchor", ground.transform);
        Set(ground, "GroundSpriteRenderer", ground.GetComponent<SpriteRenderer>());
        Set(ground, "GroundMask", New("Mask", ground.transform).transform);
        ground.SetActiveMask(false);
        foreach (var (name, script) in new[] { ("BuildingPrefab", typeof(Building)), ("BoxPrefab", typeof(Box)) })
        {
            // Building and Box prefabs get the same components. The renderer goes into the field
            // SpriteRendererBuilding or SpriteRendererBox.
            var go = Prefab(name, typeof(SpriteRenderer), typeof(Collider2D), typeof(Animator), script);
            Set(go.GetComponent(script), "SpriteRenderer" + script.Name, go.GetComponent<SpriteRenderer>());
        }
        var box = prefabs["BoxPrefab"].GetComponent<Box>();
        Set(box, "Collider2DBox", box.GetComponent<Collider2D>());
        Set(box, "AnimatorBox", box.GetComponent<Animator>());
        // One blank sprite per BoxType name, in enum order.
        Set(box, "SpriteBox", Enum.GetNames(typeof(BoxType)).Select(Blank<Sprite>).ToArray());
        box.GetComponent<Animator>().Play("DropDown");
        foreach (var script in new MonoBehaviour[] { ground, box, prefabs["BuildingPrefab"].GetComponent<Building>() }) Fill(script, script.transform);
    }

    static GameObject New(string name, Transform parent, params Type[] types)
    {
        // Any object under a RectTransform, or carrying a RectTransform or UI component, is made
        // with a RectTransform.
        bool ui = parent is RectTransform || types.Any(t => t == typeof(RectTransform) || typeof(UIBehaviour).IsAssignableFrom(t));
        var go = new GameObject(name, ui ? types.Append(typeof(RectTransform)).ToArray() : types);
        if (parent != null) go.transform.SetParent(parent, false);
        return go;
    }

    static T Blank<T>(string name) where T : UnityEngine.Object, new() => new T { name = name };

    /// <summary>
    /// Checks the class itself first and then each base class. Returns null when no class declares
    /// the field.
    /// </summary>
    static FieldInfo Field(Type type, string name)
    {
        for (; type != null; type = type.BaseType)
            if (type.GetField(name, Fields) is FieldInfo f) return f;
        return null;
    }
    static void Set(object target, string field, object value) => Field(target.GetType(), field).SetValue(target, value);
    static T Get<T>(object target, string field)
    {
        var value = Field(target.GetType(), field).GetValue(target);
        // Asking for a GameObject from a Component field gives that component's GameObject. Any
        // other T is a plain cast, which throws when the type does not match.
        return value is Component c && typeof(T) == typeof(GameObject) ? (T)(object)c.gameObject : (T)value;
    }
    /// <summary>
    /// The first T under the canvas, inactive objects included; First throws when there is none.
    /// </summary>
    T Get<T>() where T : Component => canvas.GetComponentsInChildren<T>(true).First();

    static void Label(Transform parent, uint id)
    {
        var label = New("TextAsk", parent, typeof(Text), typeof(TextLocalization));
        label.GetComponent<TextLocalization>().ID = id;
    }

    /// <summary>Fills every still-empty serialized field: a child object with that component (on the object
    /// the field's name points at, as ImageButtonX or ButtonXScript on ButtonX), a blank asset, or an array.</summary>
    void Fill(object target, Transform owner)
    {
        var fields = new List<FieldInfo>();
        // Collects the public and [SerializeField] fields of the script's own classes. It stops at
        // the engine's assembly, object and ValueType, so base engine fields and struct bases are
        // skipped.
        for (var t = target.GetType(); t != null && t.Assembly != typeof(GameObject).Assembly && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            fields.AddRange(t.GetFields(Fields).Where(f => f.IsPublic || f.IsDefined(typeof(SerializeField))));
        // The full list is passed along so FillField can find a sibling field that should host a
        // component.
        foreach (var f in fields) FillField(target, f, owner, fields);
    }

    void FillField(object target, FieldInfo f, Transform owner, List<FieldInfo> fields)
    {
        var type = f.FieldType;
        var value = f.GetValue(target);
        // A live object already in the field is kept. Unity's bool test also treats a destroyed
        // object as empty.
        if (value is UnityEngine.Object o && o) return;
        if (type == typeof(GameObject))
            f.SetValue(target, prefabs.TryGetValue(f.Name, out var prefab) ? prefab : New(f.Name, owner));
        else if (typeof(MonoBehaviour).IsAssignableFrom(type) && type.Assembly != typeof(GameObject).Assembly)
            f.SetValue(target, canvas.GetComponentsInChildren<MonoBehaviour>(true).Single(type.IsInstanceOfType));
        else if (typeof(Component).IsAssignableFrom(type))
        {
            // ThisTransform means the owner itself.
            GameObject host = f.Name == "ThisTransform" ? owner.gameObject : null;
            // Derives base names from the field name. For example, ImageButtonShop and
            // ButtonShopScript both give ButtonShop, and TimerRectTransform gives Timer. If a
            // sibling field has that name, it is filled first and its object hosts this component.
            foreach (var baseName in new[] { Strip(f.Name, "Script"), Strip(f.Name, "RectTransform"), Strip(f.Name, "Image", true), Strip(f.Name, "RectTransform", true) })
                if (host == null && baseName != f.Name && fields.FirstOrDefault(x => x.Name == baseName) is FieldInfo other)
                {
                    FillField(target, other, owner, fields);
                    host = Get<GameObject>(target, baseName);
                }
            // With no host found, a new child named after the field is made with the component.
            host ??= New(f.Name, owner, type);
            // Transform fields take the host's transform. Other fields reuse the component on the
            // host or add one.
            f.SetValue(target, type == typeof(Transform) || type == typeof(RectTransform) ? host.transform : host.GetComponent(type) ?? host.AddComponent(type));
        }
        else if (typeof(UnityEngine.Object).IsAssignableFrom(type))
            f.SetValue(target, NewBlank(type, f.Name));
        else if (type.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(type.GetElementType()) && type != typeof(GameObject[]))
        {
            // The array gets at least 40 slots, and a longer existing array keeps its length. For
            // example, 3 set entries become 40, with the first 3 kept.
            var array = Array.CreateInstance(type.GetElementType(), Math.Max((value as Array)?.Length ?? 0, 40));
            // Null or missing slots get blanks named after the field plus the index, such as
            // SpriteBox7.
            for (int i = 0; i < array.Length; i++) array.SetValue((value as Array)?.Length > i ? ((Array)value).GetValue(i) ?? NewBlank(type.GetElementType(), f.Name + i) : NewBlank(type.GetElementType(), f.Name + i), i);
            f.SetValue(target, array);
        }
        else if (type.IsArray && type.GetElementType().IsValueType && value is Array rows)
            for (int i = 0; i < rows.Length; i++)
            {
                var row = rows.GetValue(i);
                Fill(row, New(f.Name + i, owner).transform);
                // GetValue returns a boxed copy, and Fill writes into that box, so the element
                // must be written back or the changes are lost.
                rows.SetValue(row, i);
            }
    }

    /// <summary>
    /// Cuts the part from the end, or from the start when prefix is set. The name is returned
    /// unchanged if the part is not there.
    /// </summary>
    static string Strip(string name, string part, bool prefix = false) =>
        prefix ? (name.StartsWith(part) ? name.Substring(part.Length) : name) : (name.EndsWith(part) ? name.Substring(0, name.Length - part.Length) : name);
    /// <summary>
    /// The type needs a public parameterless constructor for Activator to create it.
    /// </summary>
    static object NewBlank(Type type, string name) { var o = (UnityEngine.Object)Activator.CreateInstance(type); o.name = name; return o; }
}

/// <summary>On the effect prefabs (open-box particles, fuse light, confetti), which the engine plays and
/// lets go: each clone notes that it appeared, for the next show.</summary>
class Effect : MonoBehaviour
{
    /// <summary>
    /// Shared by every clone; Show prints the list and then clears it.
    /// </summary>
    public static readonly List<string> Appeared = new List<string>();
    /// <summary>
    /// The "(Clone)" suffix is removed, so a Confetti clone is listed as Confetti.
    /// </summary>
    void Awake() => Appeared.Add(name.Replace("(Clone)", ""));
}

static class TransformExtensions
{
    /// <summary>
    /// Yields the current children in index order, read as the sequence is walked.
    /// </summary>
    public static IEnumerable<Transform> children(this Transform t) => Enumerable.Range(0, t.childCount).Select(t.GetChild);
}
