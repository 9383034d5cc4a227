// The start's scene builder: does what Unity's scene files do. It creates each scene's objects from the game's own
// component types and fills their inspector references by reflection, as the scenes and prefabs would.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build is the only entry point, called once per loaded scene. It creates the root objects and
/// records them in singletons. Fill then sets each root's serialized fields through Make, which in
/// turn makes child objects, prefab templates under an inactive holder, arrays and pools. Those go
/// back through Add and Fill one level deeper, until depth 4. All static state besides the lookup
/// tables is replaced at the start of each Build, so nothing made for one scene is reused in the
/// next.
/// </summary>
public static class SceneBuilder
{
    /// <summary>Inspector values that are settings: the time server the host points TimeManager at.</summary>
    public static string TimeServerUrl;

    // Types that make themselves on first use (lazy singletons), or that no scene holds.
    static readonly HashSet<string> SelfMade = new HashSet<string> {
        "IgaworksManager", "CaulyPlugin", "PurpleFriendsPlugin", "IntroPanel", "LoadingPanel", "GoogleDocsLocalization",
    };

    // Scene objects without a static Instance that the Main scene still holds.
    static readonly string[] MainExtras = { "AndroidBackButton", "CameraRatio", "PhysicalDragThreshold", "HUDFPS" };

    // Array sizes the code indexes or the data needs (Type.field); other arrays get DefaultArraySize.
    const int DefaultArraySize = 4;
    /// <summary>
    /// Fill looks these up by "Type.field"; an unlisted array gets DefaultArraySize. For example,
    /// StorePopup.texCoins becomes a Text[8] of eight children named texCoins0 to texCoins7, while
    /// any other component array gets four.
    /// </summary>
    static readonly Dictionary<string, int> ArraySizes = new Dictionary<string, int> {
        { "RabbitSellPopup.txtRabbits", 3 },
        { "RankingPopup.tabs", 3 }, { "SettingsPopup.btnToggles", 3 },
        { "StorePopup.texCoins", 8 }, { "StorePopup.texGems", 8 }, { "StorePopup.texCurrency", 5 }, { "StorePopup.texItems", 6 }, { "StorePopup.tabs", 3 },
        { "LevelUpPopup.texLevel", 10 }, { "QuestPopup.tabs", 2 }, { "QuestPopup.imgNoti", 2 },
        { "FarmPanel.texNumbers", 10 }, { "CarrotFactoryPopup.texJuice", 5 }, { "JuicePanel.items", 5 }, { "IntroPanel.cuts", 3 },
    };

    // Children a Transform field holds that the code finds with GetComponentsInChildren (Type.field -> type, count).
    static readonly Dictionary<string, KeyValuePair<string, int>> Children = new Dictionary<string, KeyValuePair<string, int>> {
        { "AttendancePopup.tmItems", Pair("UIAttendanceItem", 5) },
        { "FarmPanel.tmCarrots", Pair("UICarrotItem", FarmPanel.CARROTS) },
        { "FarmPanel.tmStars", Pair("Image", 5) },
        { "RocketListPanel.tmRockets", Pair("RocketCellView", UserData.ROCKET_COUNT) },
        { "SpacePopup.tmRockets", Pair("UISpaceRocketItem", UserData.ROCKET_COUNT) },
        { "RabbitShopPopup.tmStars", Pair("Image", 5) },
        { "RabbitSellPopup.tmGrid", Pair("UIRabbitSellItem", 6) },
        { "RabbitInfoPopup.tmStars", Pair("Image", 5) },
        { "MatePanel.tmRabbits", Pair("WARabbitMate", 34) },
        { "SelectBackgroundPopup.tmGrid", Pair("UISelectBackgroundItem", 4) },
        { "SelectGamePopup.tmGrid", Pair("UISelectGameItem", 2) },
        { "ExploreItemPopup.tmGrid", Pair("UIExploreItem", 3) },
        { "FoodPlatePanel.foods", Pair("Image", 3) },
        { "SelectGenderPopup.tmGrid", Pair("Toggle", 3) },
        { "CarrotFactoryPopup.tmRecipe", Pair("UIJuicerRecipeItem", 5) },
        { "CarrotAlbumPopup.tmGrid", Pair("UICarrotAlbumItem", 12) },
    };

    // Children an object of a type holds (Type -> type, count).
    static readonly Dictionary<string, KeyValuePair<string, int>> TypeChildren = new Dictionary<string, KeyValuePair<string, int>> {
        { "UIStarGroupItem", Pair("UIStarItem", UIStarGroupItem.STAR_COUNT) },
        { "MenuPanel", Pair("Button", 6) }, // ShowButton(1..5)
        { "LauncherPanel", Pair("UIRocketItem", UserData.ROCKET_COUNT) },
        { "SkyPanel", Pair("UISky", 4) },
        { "HillPanel", Pair("UIHill", 4) },
    };

    // Components an object carries beside its own (Type or Type.field -> types).
    static readonly Dictionary<string, string[]> Extras = new Dictionary<string, string[]> {
        { "GoogleDocsLocalization", new[] { "DontDestroyOnLoad" } }, // lives on through scene loads: Main's texts look it up by name
        { "BackgroundManager", new[] { "SpriteRenderer" } },
        { "HUDPanel", new[] { "CanvasGroup" } },
        { "TutorialPopup", new[] { "Image" } },
        { "UITurtle", new[] { "Animator", "CanvasGroup" } },
        { "UITouchHeart", new[] { "Image" } },
        { "NewPlanetPopup", new[] { "Animator" } },
        { "SharePopup.image", new[] { "AspectRatioFitter" } },
        { "HUDPanel.imgQuest", new[] { "UITweenColor" } },
        { "LevelUpPopup.rtmLevel", new[] { "TweenScale" } },
        { "FieldPanel.txtCoin", new[] { "CanvasGroup" } },
        { "MatePanel.imgMate", new[] { "UISpriteAnimation" } },
        { "AccessoryRoomPanel.tmMenu", new[] { "CanvasGroup" } },
    };

    // What a prefab or pool field's template carries (Type.field -> type); a field typed as a component carries its type.
    static readonly Dictionary<string, string> Prefabs = new Dictionary<string, string> {
        { "CarrotFactoryPopup.poolCarrots", "UICarrotFactoryItem" }, { "CarrotFactoryPopup.poolJuice", "UIJuice" },
        { "DevPopup.prefab", "UIDevItem" }, { "LoadDocsPopup.prefab", "UIDevItem" },
        { "FarmPanel.poolPoint", "UIPlusCount" }, { "FarmPanel.poolCombo", "UICombo" },
        { "FarmPanel.poolMinusSec", "Image" }, { "FarmPanel.poolComboBreak", "Image" },
        { "FarmResultPopup.pool", "UIFarmResultItem" }, { "FriendListPopup.pool", "UIFriendItem" },
        { "GroceryPanel.pool", "UIGroceryItem" }, { "LevelUpPopup.pool", "UILevelUpItem" },
        { "MatePanel.poolBirth", "WARabbitBirth" }, { "MatePanel.poolHeart", "UITouchHeart" },
        { "MatePanel.poolMate", "WARabbitMate" }, { "MatePopup.prefabs", "Text" },
        { "RabbitAlbumPopup.pool", "UIRabbitAlbumItem" }, { "RabbitAlbumPopup.poolCollection", "UIRabbitCollectionItem" },
        { "RabbitPopup.pool", "UIRabbitItem" }, { "RabbitShopPopup.pool", "UIRabbitMixItem" },
        { "RoomInteriorPanel.pool#0", "UIInteriorItem" },
        { "RoomInteriorPanel.pool#1", "UIRabbitItem" }, { "RoomPanel.prefabBaby", "Image" },
        { "SpacePopup.prefab", "UIStarGroupItem" },
    };

    // A scroll view's content, as the scene wires it (Type.field holding the ScrollRect's object -> Type.field of the content).
    static readonly Dictionary<string, string> Contents = new Dictionary<string, string> {
        { "QuestPopup.scroll", "tmGrid" },
    };

    // Tab toggles as the scene wires them: one toggle group, each toggle's change calls the handler with its index
    // (Type.field of the Toggle[] -> handler, the tab on at start).
    static readonly Dictionary<string, KeyValuePair<string, int>> Tabs = new Dictionary<string, KeyValuePair<string, int>> {
        { "QuestPopup.tabs", Pair("OnBtnTab", 0) }, { "StorePopup.tabs", Pair("OnBtnTab", 1) },
    };

    // Plain inspector values the code depends on (Type.field -> value); made by each Build, as the time server is a setting.
    static Dictionary<string, object> values;

    /// <summary>
    /// Holds only the scene's root components, by exact type. Make hands out the existing root for
    /// any field of that type instead of building a new child, so every reference to, say, a
    /// panel's Instance type points at one object.
    /// </summary>
    static Dictionary<Type, Component> singletons;
    /// <summary>
    /// Created lazily by Template on the first prefab of a Build and cleared at each Build, so each
    /// scene gets its own "Prefabs" holder.
    /// </summary>
    static Transform prefabRoot;
    /// <summary>
    /// The assembly holding the game's types. Find searches it first, and Add only fills the
    /// inspector fields of components whose type comes from it.
    /// </summary>
    static Assembly game;

    static KeyValuePair<string, int> Pair(string type, int count) { return new KeyValuePair<string, int>(type, count); }

    /// <summary>Engine.SceneBuilder: makes the named scene's objects.</summary>
    public static void Build(string scene)
    {
        // Fill, Make and Template all read these statics, so they are reset before anything is
        // made. values is rebuilt here so that TimeManager gets the TimeServerUrl set at the time
        // of this Build.
        game = typeof(UserData).Assembly;
        singletons = new Dictionary<Type, Component>();
        values = new Dictionary<string, object> {
            { "GoogleDocsLocalization.languages", new List<string> { "Korean", "English" } },
            { "TimeManager.timeServer", TimeServerUrl },
        };
        prefabRoot = null;
        List<Type> roots = new List<Type>();
        // The Loading scene holds exactly three roots. Any scene name other than Loading and Main
        // leaves roots empty, so no camera or object is made.
        if (scene == "Loading")
        {
            roots.Add(typeof(IntroPanel));
            roots.Add(typeof(LoadingPanel));
            roots.Add(typeof(GoogleDocsLocalization));
        }
        else if (scene == "Main")
        {
            // MainRoots yields types ordered by name, so the Main scene is created in the same
            // order on every start.
            roots.AddRange(MainRoots());
        }
        // Other scenes (the mini-games) hold no code here.
        if (roots.Count > 0)
            new GameObject("Main Camera").AddComponent<Camera>();
        // Two passes: every root is created and entered in singletons before any is filled. A
        // field on one root that refers to another root type then gets that root, whichever of the
        // two comes first in the list.
        List<Component> made = new List<Component>();
        foreach (Type t in roots)
        {
            GameObject go = new GameObject(t == typeof(GoogleDocsLocalization) ? "Localization" : t.Name);
            // Extras listed for the root type are added before the root component itself, at depth
            // 0.
            foreach (string extra in ExtrasOf(t.Name))
                Add(go, Find(extra), null, 0);
            Component c = go.AddComponent(t);
            singletons[t] = c;
            made.Add(c);
            // Every popup root gets an empty child object named "Box".
            if (typeof(BasePopup).IsAssignableFrom(t))
                new GameObject("Box").transform.SetParent(go.transform, false);
        }
        foreach (Component c in made)
        {
            // Roots are filled at depth 0; the children their type holds are added at depth 1.
            Fill(c, 0);
            KeyValuePair<string, int> kids;
            if (TypeChildren.TryGetValue(c.GetType().Name, out kids))
                AddChildren(c.transform, kids, 1);
        }
    }

    /// <summary>
    /// Adds a component as a scene holds it: with the components its object carries beside it (by its type, or by the
    /// field that holds it), its inspector fields filled and the children its type holds.
    /// </summary>
    static Component Add(GameObject go, Type t, string key, int depth)
    {
        // Extras come from both the type and the field key. Already present components are
        // skipped, so a type listed in both places, or already on the object, is added only once.
        foreach (string extra in ExtrasOf(t.Name).Concat(key != null ? ExtrasOf(key) : new string[0]))
            if (go.GetComponent(Find(extra)) == null)
                Add(go, Find(extra), null, depth);
        // Reuses a component already on the object. Transform always is, so Add with Transform
        // returns the existing one.
        Component c = go.GetComponent(t) ?? go.AddComponent(t);
        // Only the game's own components are filled. Engine types such as Text or Image keep the
        // values they were created with.
        if (t.Assembly == game)
            Fill(c, depth + 1);
        KeyValuePair<string, int> kids;
        if (TypeChildren.TryGetValue(t.Name, out kids))
            AddChildren(c.transform, kids, depth + 1);
        return c;
    }

    /// <summary>
    /// Main's roots are the concrete, non-generic MonoBehaviour types not in SelfMade that have any
    /// of four marks. These are a public static Instance property or field declared on the type
    /// itself, a generic base whose name starts with SSingleton, being a BasePopup, or a MainExtras
    /// entry.
    /// </summary>
    static IEnumerable<Type> MainRoots()
    {
        // Ordinal ordering by name makes the creation order independent of the order GetTypes
        // returns.
        foreach (Type t in game.GetTypes().OrderBy(x => x.Name, StringComparer.Ordinal))
        {
            if (t.IsAbstract || t.IsGenericType || !typeof(MonoBehaviour).IsAssignableFrom(t) || SelfMade.Contains(t.Name))
                continue;
            bool instance = t.GetProperty("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly) != null
                || t.GetField("Instance", BindingFlags.Public | BindingFlags.Static | BindingFlags.DeclaredOnly) != null;
            // A closed generic base is named like "SSingleton`1", so the prefix test matches any
            // SSingleton base.
            bool singleton = t.BaseType != null && t.BaseType.IsGenericType && t.BaseType.Name.StartsWith("SSingleton");
            if (instance || singleton || typeof(BasePopup).IsAssignableFrom(t) || MainExtras.Contains(t.Name))
                yield return t;
        }
    }

    /// <summary>
    /// Looks first by full name in the game assembly, then by simple name there (any type), then in
    /// every loaded assembly by simple name, restricted to Component types. For example, "Image"
    /// resolves to UnityEngine.UI's Image unless the game declares a type named Image. A name found
    /// nowhere throws.
    /// </summary>
    static Type Find(string name)
    {
        Type t = game.GetType(name) ?? game.GetTypes().FirstOrDefault(x => x.Name == name);
        if (t != null)
            return t;
        foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
        {
            t = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
            if (t != null)
                return t;
        }
        throw new ArgumentException("no component type " + name);
    }

    /// <summary>
    /// An unlisted key has no extras and yields an empty array, so callers can loop without a null
    /// check.
    /// </summary>
    static string[] ExtrasOf(string key)
    {
        string[] extras;
        return Extras.TryGetValue(key, out extras) ? extras : new string[0];
    }

    /// <summary>The fields the inspector shows: public ones and [SerializeField] ones, base classes included.</summary>
    public static IEnumerable<FieldInfo> SerializedFields(Type type)
    {
        // Walks up from the given type and stops at MonoBehaviour or object, so fields declared by
        // the engine's own base classes are never listed.
        for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(object); t = t.BaseType)
        {
            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // Skips [NonSerialized] and readonly fields, and fields of any delegate type such
                // as Action. Const and static fields are already excluded by the Instance binding
                // flag.
                if (f.IsNotSerialized || f.IsInitOnly || typeof(Delegate).IsAssignableFrom(f.FieldType))
                    continue;
                if (f.IsPublic || f.GetCustomAttribute<SerializeField>() != null)
                    yield return f;
            }
        }
    }

    static void Fill(Component c, int depth)
    {
        // The depth cap stops recursion through nested component fields, for example a type
        // holding a field of its own type. At depth 5 the component's fields keep their defaults.
        // Roots start at 0, each Add fills at depth + 1, and so at most five nested levels are
        // filled.
        if (depth > 4)
            return;
        Type type = c.GetType();
        foreach (FieldInfo f in SerializedFields(type))
        {
            string key = type.Name + "." + f.Name;
            object value;
            // A listed plain value wins over anything Make would build. This is how
            // TimeManager.timeServer receives the host's URL.
            if (values.TryGetValue(key, out value))
            {
                f.SetValue(c, value);
                continue;
            }
            int size;
            if (!ArraySizes.TryGetValue(key, out size))
                size = DefaultArraySize;
            // A null result leaves the field at whatever its declaration set. This covers plain
            // types, lists and abstract component types.
            object made = Make(c, f.Name, f.FieldType, key, size, depth);
            if (made != null)
                f.SetValue(c, made);
        }
        // Runs after the field loop because it reads the filled fields. For QuestPopup, the
        // ScrollRect on the object held in scroll gets the transform of tmGrid as its content.
        foreach (KeyValuePair<string, string> wire in Contents.Where(w => w.Key.StartsWith(type.Name + ".")))
            ((Component)type.GetField(wire.Key.Substring(type.Name.Length + 1)).GetValue(c)).GetComponent<ScrollRect>().content
                = (RectTransform)((Component)type.GetField(wire.Value).GetValue(c)).transform;
        // The handler must be an instance method with one int parameter, named in Tabs. All the
        // tabs share one ToggleGroup on the owner's object.
        foreach (KeyValuePair<string, KeyValuePair<string, int>> tab in Tabs.Where(w => w.Key.StartsWith(type.Name + ".")))
        {
            Toggle[] toggles = (Toggle[])type.GetField(tab.Key.Substring(type.Name.Length + 1)).GetValue(c);
            Action<int> handler = (Action<int>)Delegate.CreateDelegate(typeof(Action<int>), c, tab.Value.Key);
            ToggleGroup group = c.gameObject.AddComponent<ToggleGroup>();
            for (int i = 0; i < toggles.Length; i++)
            {
                // A for loop's variable is one variable for the whole loop. Without this copy,
                // every listener would call the handler with the final count, for example 3 for
                // StorePopup.
                int index = i;
                // isOn is set before the listener is added, so setting the starting tab does not
                // call the handler. StorePopup starts with tab 1 on, QuestPopup with tab 0.
                toggles[i].isOn = i == tab.Value.Value;
                toggles[i].group = group;
                toggles[i].onValueChanged.AddListener(on => handler(index));
            }
        }
    }

    /// <summary>
    /// Cases are tried in order: arrays, assets, FastPool, GameObject, non-components, roots,
    /// prefabs, then plain child components.
    /// </summary>
    static object Make(Component owner, string name, Type ft, string key, int size, int depth)
    {
        if (ft.IsArray)
        {
            Type et = ft.GetElementType();
            // Only arrays of engine objects or pools are made. Others return null and keep their
            // declared value.
            if (!IsMade(et))
                return null;
            Array array = Array.CreateInstance(et, size);
            for (int i = 0; i < size; i++)
                array.SetValue(Make(owner, name + i, et, Prefabs.ContainsKey(key + "#" + i) ? key + "#" + i : key, 0, depth), i);
            return array;
        }
        // Assets are loaded from Resources by the field's name, or by name + index for array
        // elements.
        if (ft == typeof(Sprite) || ft == typeof(AudioClip) || ft == typeof(Texture2D) || ft == typeof(Texture))
            return Resources.Load(name, ft);
        // A pool gets its own template under the Prefabs holder. Its type comes only from a
        // Prefabs entry, otherwise the template is a bare object.
        if (ft.Name == "FastPool")
            return MakePool(ft, Template(key, null, depth));
        // A field counts as a prefab if its name starts with "prefab" in any case, if it is listed
        // in Prefabs, or if it is named exactly "cell".
        bool prefab = name.StartsWith("prefab", StringComparison.OrdinalIgnoreCase) || Prefabs.ContainsKey(key) || name == "cell";
        KeyValuePair<string, int> kids;
        if (ft == typeof(GameObject))
        {
            if (prefab)
                return Template(key, null, depth).gameObject;
            // A non-prefab GameObject field becomes a new active child named after the field, with
            // any children listed for its key.
            Transform transform = Child(owner, name);
            if (Children.TryGetValue(key, out kids))
                AddChildren(transform, kids, depth + 1);
            return transform.gameObject;
        }
        if (!typeof(Component).IsAssignableFrom(ft))
            return null;
        Component single;
        // The root check comes before the prefab check, so a field typed as a root type gets that
        // root even when its name says prefab.
        if (singletons.TryGetValue(ft, out single))
            return single;
        if (prefab)
            return Template(key, ft, depth);
        Transform child = Child(owner, name);
        // Transform fields get a bare child plus the children and extras listed for the field key.
        // Every other component type goes through Add, which applies the key's extras itself.
        if (ft == typeof(Transform) || ft == typeof(RectTransform))
        {
            if (Children.TryGetValue(key, out kids))
                AddChildren(child, kids, depth + 1);
            foreach (string extra in ExtrasOf(key))
                Add(child.gameObject, Find(extra), null, depth);
            return child;
        }
        // An abstract field type cannot be added as a component, so it is left unset.
        return ft.IsAbstract ? null : Add(child.gameObject, ft, key, depth);
    }

    static bool IsMade(Type t)
    {
        return typeof(UnityEngine.Object).IsAssignableFrom(t) || t.Name == "FastPool";
    }

    static Transform Child(Component owner, string name)
    {
        // SetParent with false keeps the new object's local position and scale as created, instead
        // of preserving its world position.
        GameObject go = new GameObject(name);
        go.transform.SetParent(owner.transform, false);
        return go.transform;
    }

    static void AddChildren(Transform parent, KeyValuePair<string, int> kids, int depth)
    {
        // Children are named after the type with an index. MenuPanel, for example, gets Button0
        // through Button5, each added and, for game types, filled.
        Type t = Find(kids.Key);
        for (int i = 0; i < kids.Value; i++)
        {
            GameObject go = new GameObject(kids.Key + i);
            go.transform.SetParent(parent, false);
            Add(go, t, null, depth);
        }
    }

    /// <summary>A prefab: an object kept under an inactive holder, so it never runs, that the code clones.</summary>
    static Component Template(string key, Type type, int depth)
    {
        // GameHost.Target skips the root named "Prefabs" when it searches inactive objects, so
        // templates are never the object a command reaches.
        if (prefabRoot == null)
        {
            GameObject holder = new GameObject("Prefabs");
            holder.SetActive(false);
            prefabRoot = holder.transform;
        }
        string carried;
        // A Prefabs entry overrides the type passed in. FarmPanel.poolPoint, for example, gets a
        // UIPlusCount template.
        if (Prefabs.TryGetValue(key, out carried))
            type = Find(carried);
        GameObject go = new GameObject(type != null ? type.Name : key);
        go.transform.SetParent(prefabRoot, false);
        // With no type, or only a Transform type, the template is a bare object and its transform
        // is returned.
        if (type == null || type == typeof(Transform) || type == typeof(RectTransform))
            return go.transform;
        return Add(go, type, null, depth);
    }

    static object MakePool(Type poolType, Component template)
    {
        // The pool is made with its parameterless constructor. Its first public GameObject field
        // is set to the template; First throws if the pool type has no such field.
        object pool = Activator.CreateInstance(poolType);
        FieldInfo source = poolType.GetFields().First(f => f.FieldType == typeof(GameObject));
        source.SetValue(pool, template.gameObject);
        return pool;
    }
}
