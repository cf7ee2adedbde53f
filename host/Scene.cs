// The scene the engine would load: built in code, by reflection over the game's serialized fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using TMPro;
using Telretor;
using Telretor.Application;
using Telretor.Application.Entities;
using Controller = Telretor.Application.Controller;
using Object = UnityEngine.Object;
using Environment = Telretor.Application.Environment;
using Application = UnityEngine.Application;
using UIImage = UnityEngine.UI.Image;
using Wheel = Telretor.Application.Misc.DisplayWheel.Type;

/// <summary>
/// Each Build clears the static state below and rebuilds the whole hierarchy, so only one scene
/// exists at a time.
/// </summary>
public static class Scene
{
    /// <summary>
    /// DeclaredOnly because Fields walks the base types itself, and each level would otherwise
    /// repeat inherited fields.
    /// </summary>
    const BindingFlags Any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
    static readonly Assembly game = typeof(Controller).Assembly;
    static Controller controller;
    static GameObject prefabs;
    /// <summary>
    /// Holds one component for each game type made at depth 0 or 1. Any later field of that type
    /// gets this instance instead of a new object.
    /// </summary>
    static readonly Dictionary<Type, Component> parts = new Dictionary<Type, Component>();
    /// <summary>
    /// Fill calls queued by Make and run by Drain, which builds the hierarchy level by level.
    /// </summary>
    static readonly Queue<Action> pending = new Queue<Action>();

    // Array and list sizes the code expects (Store.cs: 3 tabs; DisplayStoreRow: 4 items a row; Environment: 4 skins).
    static readonly Dictionary<string, int> counts = new Dictionary<string, int> { { "tabs", 3 }, { "mItem", 4 }, { "skins", 4 }, { "sectors", 8 } };

    // Fields typed Node (or Button) that hold a more particular part in the scene; buttons made for handlers, by "Owner.name".
    static readonly Dictionary<string, Type> kinds = new Dictionary<string, Type> {
        { "Menu.score", typeof(Telretor.Application.Misc.DisplayScore) },
        { "Counter.currency", typeof(Telretor.Application.Misc.DisplayCurrency) },
        { "More.application", typeof(Telretor.Application.Misc.DisplayApplication) },
        { "Menu.facebook", typeof(Telretor.Application.Misc.Buttons.Social) },
        { "Menu.twitter", typeof(Telretor.Application.Misc.Buttons.Social) },
        { "Menu.instagram", typeof(Telretor.Application.Misc.Buttons.Social) },
        { "Menu.wheel", typeof(Telretor.Application.Misc.Buttons.Wheel) },
        { "Menu.present", typeof(Telretor.Application.Misc.Buttons.Present) },
        { "Shop.element1", typeof(Telretor.Application.Misc.DisplayShopElement) },
        { "Shop.element2", typeof(Telretor.Application.Misc.DisplayShopElement) },
        { "Shop.element3", typeof(Telretor.Application.Misc.DisplayShopElement) },
        { "Shop.element4", typeof(Telretor.Application.Misc.DisplayShopElement) },
        { "Shop.element5", typeof(Telretor.Application.Misc.DisplayShopElement) },
    };

    // Nodes the code creates and destroys itself (autocreate off), as "Owner.field" or "Owner.*".
    static readonly HashSet<string> managed = new HashSet<string> {
        "Wheel.action1", "Wheel.action2", "Wheel.counter", "Wheel.wheel", "Wheel.stateEnable", "Wheel.stateDisable",
        "More.rate", "More.vibration", "Switch.text1", "Switch.text2", "Present.text1", "Present.text2",
        "Social.background", "Menu.update", "Process.process", "DisplayStoreElement.*", "DisplaySongElement.*", "DisplayStoreRow.*",
        "DisplaySkinElement.plate", "UnlockRandom.*", "UnlockSkin.*", "Revive.*", "Promotion.*", "Pause.*", "Shop.*",
        "CurrencyPromotion.*", "CurrencyMission.*", "CurrencyPresent.*", "UnlockIndex.*", "Finish.*", "Game.*", "Capture.*",
    };

    // Nodes whose code writes to a text under them (Screens/Wheel.cs counter, Popups/UnlockRandom.cs element3).
    static readonly Dictionary<string, (Type, string)> labelled = new Dictionary<string, (Type, string)> {
        { "Wheel.counter", (typeof(Telretor.Entities.Text), "^1:^2") }, { "UnlockRandom.element3", (typeof(Telretor.Application.Entities.Text), "^1") },
    };

    // Fields the code fills at run time: no scene object of their own.
    static readonly HashSet<string> runtime = new HashSet<string> { "Character.currentPlate", "Character.collider" };

    // Templates of texts filled with more than one value.
    static readonly Dictionary<string, string> templates = new Dictionary<string, string> {
        { "DisplayStoreSeparator.count", "^1/^2" }, { "Present.text1", "^1:^2" }, { "Revive.complete", "^1%" },
        { "Switch.text1", "ON" }, { "Switch.text2", "OFF" },
    };

    // Handlers whose button has another name.
    static readonly Dictionary<string, string> aliases = new Dictionary<string, string> {
        { "Pause.OnClose", "resume" }, { "Game.OnPauseButton", "pause" }, { "Finish.OnContinue", "action" },
    };

    // Lifecycle methods the code calls itself.
    static readonly HashSet<string> called = new HashSet<string> {
        "OnShow", "OnHide", "OnUpdateData", "OnContent", "OnPause", "OnResume", "OnLose", "OnTimeStart", "OnReset",
    };

    /// <summary>
    /// The order matters. Everything is filled and drained first; World and Store build on what
    /// exists; Bind adds buttons, and the second Drain fills them; Values sets inspector data. Only
    /// then is the root activated.
    /// </summary>
    public static Controller Build(string data, bool offline = false, string server = null)
    {
        Engine.Clear();
        parts.Clear();
        pending.Clear();
        data = Path.GetFullPath(data);
        Directory.CreateDirectory(data);
        Application.persistentDataPath = data;
        Application.temporaryCachePath = Path.Combine(data, "cache");
        Directory.CreateDirectory(Application.temporaryCachePath);
        Application.dataPath = AppContext.BaseDirectory;
        Application.streamingAssetsPath = Path.Combine(AppContext.BaseDirectory, "StreamingAssets");
        Application.internetReachability = offline ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
        // Without a server argument, served files come from "server" under the data directory.
        WWW.serverRoot = Path.GetFullPath(server ?? Path.Combine(data, "server"));
        Screen.width = 1080;
        Screen.height = 1920;
        PlayerPrefs.Reload();

        // Built inactive, as a scene is loaded: every field is set before the first Awake.
        var root = new GameObject("controller");
        root.SetActive(false);
        var settings = root.AddComponent<Telretor.Settings>();
        // Registering Settings here means every field typed Settings gets this same component.
        parts[typeof(Telretor.Settings)] = settings;
        controller = root.AddComponent<Controller>();
        prefabs = Child("prefabs", root, false);
        // Inactive, so templates and pool prefabs under it never wake up or show.
        prefabs.SetActive(false);

        Fill(controller, root, false, 0);
        Drain();
        World();
        Store();
        foreach (var c in root.GetComponentsInChildren<Component>(true)) Bind(c);
        // NewButton inside Bind queues a Fill for each new button, which this second Drain runs.
        Drain();
        Values(settings);
        root.SetActive(true);
        return controller;
    }

    // ---------- the generic builder ----------

    static IEnumerable<FieldInfo> Fields(Type t)
    {
        // Walks up the base types while they belong to the game. It keeps the fields Unity's
        // serializer would: public or [SerializeField], not readonly, not [NonSerialized], not
        // [HideInInspector].
        for (; t != null && t.Assembly == game; t = t.BaseType)
            foreach (var f in t.GetFields(Any))
                if ((f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsDefined(typeof(HideInInspector)))
                    yield return f;
    }

    static Type Element(Type t) =>
        t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

    // Whether a field of this type holds scene objects (components, or serialized structs of them).
    static bool Holds(Type t, int depth = 0)
    {
        // The depth cap stops the search on types that contain themselves. A string never counts
        // as a scene object.
        if (depth > 4 || t == typeof(string)) return false;
        if (typeof(Component).IsAssignableFrom(t)) return true;
        var e = Element(t);
        if (e != null) return Holds(e, depth + 1);
        // A serializable game type counts only if at least one of its fields holds scene objects.
        // For example, a struct of Buttons counts, and a struct of ints does not.
        return t.Assembly == game && t.IsDefined(typeof(SerializableAttribute)) && Fields(t).Any(f => Holds(f.FieldType, depth + 1));
    }

    static object Fill(object owner, GameObject go, bool ui, int depth, string name = null)
    {
        foreach (var f in Fields(owner.GetType()))
        {
            var t = f.FieldType;
            // Every field typed as a Controller gets the single controller being built.
            if (typeof(Telretor.Controllers.Controller).IsAssignableFrom(t)) { f.SetValue(owner, controller); continue; }
            // Fields that hold no scene objects, lie more than 12 levels deep or are listed in
            // runtime get no objects of their own.
            if (!Holds(t) || depth > 12 || runtime.Contains((name ?? owner.GetType().Name) + "." + f.Name))
            {
                // As Unity's serializer does: serialized classes and lists are never null.
                if (f.GetValue(owner) == null && (Element(t) != null || t.Assembly == game && t.IsClass && t.IsDefined(typeof(SerializableAttribute))))
                    f.SetValue(owner, t.IsArray ? Array.CreateInstance(t.GetElementType(), 0) : Activator.CreateInstance(t));
                continue;
            }
            // A field that already holds a live Unity object, such as one filled earlier, is left
            // alone.
            if (f.GetValue(owner) is Object o && o) continue;
            // The controller's screens, popups, counter and controllers fields start UI branches.
            // The flag passes down to everything under them.
            bool childUi = ui || (depth == 0 && (f.Name == "screens" || f.Name == "popups" || f.Name == "counter" || f.Name == "controllers"));
            // For plain structs the owner name is passed down unchanged, so their contents are
            // keyed by the enclosing component's type.
            f.SetValue(owner, Make(f.Name, t, go, childUi, depth, name ?? owner.GetType().Name));
        }
        return owner;
    }

    static void Drain()
    {
        while (pending.Count > 0) pending.Dequeue()();
    }

    static object Make(string name, Type t, GameObject parent, bool ui, int depth, string owner)
    {
        if (typeof(Component).IsAssignableFrom(t))
        {
            // Standalone objects, such as prefabs and label texts, pass a null owner and always
            // get a new component.
            if (owner != null && parts.TryGetValue(t, out var part)) return part;
            if (owner != null && kinds.TryGetValue(owner + "." + name, out var kind) && t.IsAssignableFrom(kind)) t = kind;
            var go = Child(name, parent, ui);
            var c = Add(go, t, ui);
            // Missing audio: each sound effect gets a blank placeholder clip; the song's source gets its clip when a song loads.
            if (c is AudioSource source && owner + "." + name != "ControllerSongs.audioSource") source.clip = AudioClip.Create(name, 44100, 1, 44100, false);
            // Audio.Node puts itself under its `parent` when it starts: the node that holds it.
            if (c is Telretor.Audio.Node audioNode)
                for (var up = parent.transform; up != null && !audioNode.parent; up = up.parent) audioNode.parent = up.GetComponent<Node>();
            if (c is Node n)
            {
                // Screens, popups, Notification types and managed fields are created by the game
                // code itself, so they get autocreate off.
                n.autocreate = !(c is Telretor.Screens.Screen || c is Telretor.Popups.Popup || t.Name == "Notification"
                    || owner != null && (managed.Contains(owner + "." + name) || managed.Contains(owner + ".*")));
                if (c is Telretor.Entities.Text text)
                {
                    text.parameter = owner != null && templates.TryGetValue(owner + "." + name, out var p) ? p : "^1";
                    if (!text.parameter.Contains('^') && go.GetComponent<TMP_Text>() is TMP_Text label) label.text = text.parameter;
                }
            }
            if (owner != null && labelled.TryGetValue(owner + "." + name, out var inner))
                ((Telretor.Entities.Text)Make("text", inner.Item1, go, ui, depth + 1, null)).parameter = inner.Item2;
            // Only shallow game components are registered, so deep copies of a type don't replace
            // the controller's own part.
            if (depth <= 1 && t.Assembly == game) parts[t] = c;
            // Breadth first, so that the controller's parts exist before anything deeper refers to them.
            if (t.Assembly == game) pending.Enqueue(() => Fill(c, go, ui, depth + 1));
            return c;
        }
        var e = Element(t);
        if (e != null)
        {
            // Items are named "0", "1", ... and placed under a holder object named after the
            // field. A zero count makes neither.
            int count = counts.TryGetValue(name, out var k) ? k : 0;
            var holder = count > 0 ? Child(name, parent, ui) : null;
            var items = Enumerable.Range(0, count).Select(i => Make(i.ToString(), e, holder, ui, depth, owner)).ToArray();
            if (t.IsArray) { var a = Array.CreateInstance(e, count); for (int i = 0; i < count; i++) a.SetValue(items[i], i); return a; }
            var list = (IList)Activator.CreateInstance(t);
            foreach (var i in items) list.Add(i);
            return list;
        }
        // A plain serializable class or struct is filled under its own child object. For a struct,
        // the filled boxed copy is what gets stored.
        return Fill(Activator.CreateInstance(t), Child(name, parent, ui), ui, depth + 1, owner);
    }

    static GameObject Child(string name, GameObject parent, bool ui)
    {
        var go = new GameObject(name);
        // Added before anything else, so UI objects have a RectTransform as their transform.
        if (ui) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    static Component Add(GameObject go, Type t, bool ui)
    {
        if (typeof(Node).IsAssignableFrom(t))
        {
            bool text = typeof(Telretor.Entities.Text).IsAssignableFrom(t);
            // UI nodes get a CanvasGroup and either a TMP text or an Image. Non-UI texts get a
            // TextMesh, and every non-text node gets a mesh filter and renderer.
            if (ui) { go.AddComponent<CanvasGroup>(); if (text) go.AddComponent<TextMeshProUGUI>(); else go.AddComponent<UIImage>(); }
            if (text && !ui) go.AddComponent<TextMesh>();
            if (!text) { go.AddComponent<MeshFilter>(); go.AddComponent<MeshRenderer>(); }
        }
        if (t == typeof(MainCamera)) { go.AddComponent<Camera>(); go.AddComponent<MF.GradientBackground>(); }
        // Reuses a component that is already on the object, such as one added above, instead of
        // adding a second.
        return go.GetComponent(t) ?? go.AddComponent(t);
    }

    // ---------- buttons bound in the scene ----------

    static void Listen(Telretor.Entities.Button button, Action action)
    {
        // Reads the button's private pointerClick event, creates it if it is null, appends the
        // listener and writes it back.
        var f = typeof(Telretor.Entities.Button).GetField("pointerClick", BindingFlags.Instance | BindingFlags.NonPublic);
        var e = (UnityEvent)f.GetValue(button) ?? new UnityEvent();
        e.AddListener(() => action());
        f.SetValue(button, e);
    }

    static Telretor.Entities.Button NewButton(string name, GameObject parent, string owner)
    {
        // Depth 3 keeps the button out of parts. Setting autocreate afterwards overrides the
        // managed rule, so buttons for owners like "Shop.*" still appear.
        var button = (Telretor.Entities.Button)Make(name, typeof(Telretor.Entities.Button), parent, true, 3, owner);
        button.autocreate = true;
        return button;
    }

    /// <summary>
    /// Reuses an existing "buttons" child, so all buttons made for one owner share a single holder.
    /// </summary>
    static GameObject Holder(Component c) => c.transform.Find("buttons")?.gameObject ?? Child("buttons", c.gameObject, true);

    static void Bind(Component c)
    {
        // The gift button sits on the menu and handles its own click.
        if (c is Telretor.Application.Screens.Menu) NewButton("present", Holder(c), "Menu");
        if (c is Telretor.Application.Misc.DisplayCurrency currency)
        {
            // The currency display gets a Button on its own object, so tapping it calls OnClick.
            var b = (Telretor.Entities.Button)currency.gameObject.AddComponent(typeof(Telretor.Entities.Button));
            Listen(b, currency.OnClick);
        }
        if (c is Telretor.Application.Screens.Store store)
            for (int i = 0; i < store.tabs.Length; i++) { int k = i; Listen(store.tabs[i].button, () => store.OnSelectTab(k)); }
        if (!(c is Telretor.Screens.Screen || c is Telretor.Popups.Popup) || c.GetType().Assembly != game) return;

        var buttons = new Dictionary<string, Telretor.Entities.Button>();
        var holder = c.GetType().GetField("buttons");
        if (holder != null)
            foreach (var f in holder.FieldType.GetFields())
                if (f.GetValue(holder.GetValue(c)) is Telretor.Entities.Button b) buttons[f.Name.ToLowerInvariant()] = b;

        foreach (var m in c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
        {
            // Keeps public, void, non-accessor methods whose names start with "On", that are
            // declared in the game and not listed in called, and whose parameters are all
            // optional. Inherited public handlers count too, and protected ones are skipped.
            if (!m.Name.StartsWith("On") || m.DeclaringType.Assembly != game || called.Contains(m.Name) || m.ReturnType != typeof(void)
                || m.IsSpecialName || !m.GetParameters().All(p => p.IsOptional)) continue;
            var key = aliases.TryGetValue(c.GetType().Name + "." + m.Name, out var a) ? a : m.Name.Substring(2).ToLowerInvariant();
            if (!buttons.TryGetValue(key, out var button))
            {
                button = buttons[key] = NewButton(key, Holder(c), c.GetType().Name);
            }
            // Each parameter gets its declared default value when the listener invokes the method.
            var args = m.GetParameters().Select(p => p.DefaultValue).ToArray();
            var method = m;
            Listen(button, () => method.Invoke(c, args));
        }
    }

    // The store's lists make their rows from two prefabs, named as Store.cs asks for them.
    static void Store()
    {
        // Made at depth 2 with no owner, so they are not shared through parts. They sit under the
        // inactive prefabs object.
        var row = (Node)Make("reference.store.row", typeof(Telretor.Application.Misc.DisplayStoreRow), prefabs, true, 2, null);
        var separator = (Node)Make("reference.store.separator", typeof(Telretor.Application.Misc.DisplayStoreSeparator), prefabs, true, 2, null);
        Drain();
        foreach (var n in new[] { row, separator })
        {
            n.autocreate = false;
            // Autocreate is off so copies start hidden, and each gets the item component the list
            // view expects.
            n.gameObject.AddComponent<LoopListViewItem2>();
        }
        foreach (var tab in controller.screens.store.tabs)
        {
            tab.listview.prefabs = new List<GameObject> { row.gameObject, separator.gameObject };
            // Each tab's list view is moved under its tab's section, keeping its local transform.
            tab.listview.transform.SetParent(tab.section.transform, false);
        }
    }

    // ---------- the world: ball, plates, pools ----------

    static void World()
    {
        var character = controller.character;
        var go = character.gameObject;
        go.AddComponent<Rigidbody>().useGravity = false;
        var sphere = go.AddComponent<SphereCollider>();
        sphere.radius = 0.5f;
        // Character.collider is a runtime field that Fill skipped, so the sphere made here fills
        // it.
        character.collider = sphere;
        character.transform.position = new Vector3(0, 3, 0);
        controller.cameras.share.gameObject.AddComponent<Camera>();

        foreach (var f in typeof(Elements).GetFields())
            if (f.GetValue(controller.elements) is Pool pool) pool.prefab = Prefab(f.Name);
    }

    static Type PrefabType(string pool)
    {
        switch (pool)
        {
            case "plate": return typeof(Plate);
            case "coin": return typeof(Coin);
            case "point": case "color": return typeof(Point);
            case "obstacle": return typeof(Obstacle);
            case "characterDecoration1": return typeof(CharacterDecoration1);
            case "characterDecoration2": return typeof(CharacterDecoration2);
            case "characterDecoration3": return typeof(CharacterDecoration3);
            case "wheelParticle": return typeof(WheelParticle);
            case "plateDecoration": return typeof(Telretor.Entities.Text);
            case "plateDecoration1": return typeof(PlateDecoration4);
            // Any pool name not listed here gets a PlateDecoration.
            default: return typeof(PlateDecoration);
        }
    }

    static Node Prefab(string pool)
    {
        // Only the wheel particle is built as UI.
        var node = (Node)Make(pool, PrefabType(pool), prefabs, pool == "wheelParticle", 2, null);
        Drain();
        node.autocreate = false;
        var go = node.gameObject;
        switch (pool)
        {
            case "plate":
                {
                    var plate = (Plate)node;
                    // The plate visual is moved under the shape. The shape's box is 0.2 high and
                    // centred at -0.1, so it spans -0.2 to 0 and its top face is at the shape's
                    // origin.
                    plate.plate.transform.SetParent(plate.shape.transform, false);
                    plate.shape.gameObject.tag = "PLATE";
                    var box = plate.shape.gameObject.AddComponent<BoxCollider>();
                    box.size = new Vector3(1, 0.2f, 1);
                    box.center = new Vector3(0, -0.1f, 0);
                    break;
                }
            case "coin": Trigger(go, "COIN", new Vector3(0.6f, 0.6f, 0.6f), Vector3.zero); break;
            case "point": Trigger(go, "POINT", new Vector3(0.8f, 0.6f, 0.8f), Vector3.zero); break;
            case "color": Trigger(go, "COLOR", new Vector3(0.8f, 0.6f, 0.8f), Vector3.zero); break;
            // Centred at 0.3 with height 0.6, the obstacle box spans 0 to 0.6, sitting on the
            // surface.
            case "obstacle": Trigger(go, "SPIKE", new Vector3(0.5f, 0.6f, 0.5f), new Vector3(0, 0.3f, 0)); break;
        }
        return node;
    }

    static void Trigger(GameObject go, string tag, Vector3 size, Vector3 center)
    {
        // Sets the tag and adds a trigger box, so pickups and obstacles register contacts without
        // physical collision.
        go.tag = tag;
        var box = go.AddComponent<BoxCollider>();
        box.isTrigger = true;
        box.size = size;
        box.center = center;
    }

    // ---------- inspector values ----------

    static void Values(Telretor.Settings settings)
    {
        settings.ironID = "telretor";
        settings.songConfig = "song_config";
        settings.designResolutionWidth = 1080;
        settings.storeLink = "https://play.google.com/store/apps/details?id=" + Application.identifier;
        settings.applicationLogsDisabled = true;
        settings.controller = controller;
        settings.purchaseItemDataAndroid = new[] { "$1.99", "$0.99", "$2.99", "$4.99", "$9.99", "" }
            .Select(p => new Telretor.Settings.PurchaseItemData { priceString = p }).ToArray();
        settings.ad.interstitial = new Telretor.Platform.Ad.InterstitialSettings
        {
            display = Telretor.Platform.Ad.InterstitialDisplaySettings.STATIC, fetch = Telretor.Platform.Ad.FetchSettings.FETCH_STATIC,
            frequency = 3, delayBeforeFirst = 30, delayInterval = 30, delayLastRewardedVideo = 30,
        };
        settings.ad.incentivized.display = settings.ad.video.display = settings.ad.promotion.display = Telretor.Platform.Ad.DisplaySettings.DISPLAY;
        settings.ad.incentivized.fetch = settings.ad.video.fetch = Telretor.Platform.Ad.FetchSettings.FETCH_DYNAMIC;
        settings.ad.banner.display = Telretor.Platform.Ad.BannerDisplaySettings.STATIC;
        settings.ad.square = new Telretor.Platform.Ad.SquareSettings { display = Telretor.Platform.Ad.DisplaySettings.DISPLAY, frequency = 3 };

        var challenges = controller.controllers.challenges;
        challenges.settings.maxStage = 50;
        challenges.settings.distance = new Vector3(1.5f, 0, 2);
        challenges.settings.space = new Vector3(3, 0, 2);
        controller.generator.distance = 40;
        controller.generator.components.plate.active = true;

        var skins = controller.environment.settings.skins;
        // The 4 skins from counts each get 8 plates, no unlocks, three effect colours, four colour
        // schemes at hues 0, 0.25, 0.5 and 0.75, and an empty mesh.
        for (int i = 0; i < skins.Length; i++)
        {
            skins[i].plates = 8;
            skins[i].plateUnlocks = new List<int>();
            skins[i].effect = new[] { Color.white, new Color(1, 0.8f, 0.3f), new Color(0.4f, 0.8f, 1) };
            skins[i].colorSchemes = Enumerable.Range(0, 4).Select(k => Scheme(k / 4f)).ToArray();
            skins[i].meshFilter.sharedMesh = new Mesh();
        }

        foreach (var social in controller.GetComponentsInChildren<Telretor.Application.Misc.Buttons.Social>(true))
            social.index = "social." + social.gameObject.name;
        var shop = controller.popups.shop;
        var products = new[] { shop.element1, shop.element2, shop.element3, shop.element4, shop.element5 };
        // The first four elements get indices 0 to 3 and the fifth gets 5, so index 4 is not used.
        for (int i = 0; i < products.Length; i++) ((Telretor.Application.Misc.DisplayShopElement)products[i]).index = i < 4 ? i : 5;
        var sectors = controller.screens.wheel.wheel.sectors;
        var prizes = new[] { (Wheel.CURRENCY, 20), (Wheel.BALL, 0), (Wheel.CURRENCY, 50), (Wheel.PLATE, 0), (Wheel.CURRENCY, 100), (Wheel.CURRENCY, 30), (Wheel.BALL, 0), (Wheel.CURRENCY, 200) };
        // Assumes sectors has 8 entries, as set in counts. Each sector takes a type and an amount
        // from the matching prize tuple.
        for (int i = 0; i < sectors.Length; i++) (sectors[i].type, sectors[i].amount) = prizes[i];
        // The share texture is half the 1080 × 1920 screen size set in Build.
        controller.shareRenderTexture = new RenderTexture(540, 960, 24);
    }

    /// <summary>
    /// The ball's hue is the plate's shifted by half a turn: plate hue 0.75 gives (0.75 + 0.5) % 1
    /// = 0.25 for the ball.
    /// </summary>
    static Environment.ColorScheme Scheme(float hue) => new Environment.ColorScheme
    {
        plate = Color.HSVToRGB(hue, 0.6f, 0.9f), ball = Color.HSVToRGB((hue + 0.5f) % 1, 0.6f, 0.9f),
        bgTop = Color.HSVToRGB(hue, 0.3f, 0.8f), bgBottom = Color.HSVToRGB(hue, 0.5f, 0.5f),
    };
}
