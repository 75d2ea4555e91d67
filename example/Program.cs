// The example host: it plays the engine's and the scene's part. It builds the one scene, wired as the
// Unity scene would be, sends the engine's messages and reads commands from standard input.
using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UPersian.Components;

public static class Program
{
    /// <summary>
    /// Set from the second argument before the scene is built; BuildScene copies it into the
    /// account window, which posts its sign-in and save forms there.
    /// </summary>
    public static string ServerUrl;

    public static void Main(string[] args)
    {
        // Setting FilePath loads the saved prefs, so it must come before Load, whose Awake calls
        // read them; for example CarShowroom's saved coins replace the default 30.
        PlayerPrefs.FilePath = args[0];
        ServerUrl = args[1];
        if (args.Length > 2 && args[2] == "offline")
        {
            // Any third argument other than offline leaves reachability unchanged.
            Application.internetReachability = NetworkReachability.NotReachable;
        }
        Load();
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            try
            {
                Run(line);
            }
            catch (Exception e)
            {
                // Reflection wraps an exception thrown inside an invoked method in an outer
                // exception, so the inner one is printed when present; the loop then reads the
                // next line.
                Console.WriteLine("error: " + (e.InnerException ?? e).Message);
            }
        }
    }

    // Loads the scene: every object but those kept by DontDestroyOnLoad is replaced.
    public static void Load()
    {
        // Objects marked KeptOnLoad survive; the list is copied before destroying so Scene is not
        // enumerated while it changes.
        foreach (GameObject old in GameObject.Scene.Where(o => !o.KeptOnLoad).ToArray())
        {
            UnityEngine.Object.Destroy(old);
        }
        // Skip(kept) picks out just what BuildScene added as long as the survivors stay first in
        // Scene and new objects are appended; with 3 kept and 60 built, loaded holds the 60.
        int kept = GameObject.Scene.Count;
        BuildScene();
        GameObject[] loaded = GameObject.Scene.Skip(kept).ToArray();
        // Each message goes to every new active object before the next message starts, so all
        // Awake calls finish before any OnEnable and all OnEnable before any Start; survivors get
        // none of them. activeSelf is checked again per message, so an object switched on during
        // Awake still gets OnEnable and Start.
        foreach (string message in new[] { "Awake", "OnEnable", "Start" })
        {
            foreach (GameObject gameObject in loaded.Where(o => o.activeSelf))
            {
                gameObject.SendMessage(message);
            }
        }
    }

    public static void Frame(float seconds)
    {
        Time.deltaTime = seconds;
        // The active list is taken again for OnGUI, so an object switched on during Update draws
        // in the same frame.
        foreach (string message in new[] { "Update", "OnGUI" })
        {
            foreach (GameObject gameObject in GameObject.Scene.Where(o => o.activeSelf).ToArray())
            {
                gameObject.SendMessage(message);
            }
        }
        // Click, scroll and touch input are reset after each frame, so the input a command sets is
        // seen by exactly one frame.
        GUI.PendingClick = null;
        Input.mouseScrollDelta = new Vector2(0f, 0f);
        Input.touches = new Touch[0];
    }

    public static GameObject Find(string name)
    {
        // With duplicate names the first object in Scene wins; a missing name throws, which Main
        // prints as an error.
        return GameObject.Scene.FirstOrDefault(o => o.name == name) ?? throw new ArgumentException("no object " + name);
    }

    public static void Run(string line)
    {
        // Runs of spaces count as one separator, and a blank line does nothing.
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0)
        {
            return;
        }
        switch (words[0])
        {
            case "frame":
                // frame 10 0.5 runs ten frames of half a second each; frame alone runs one frame
                // of 1/60 s.
                int count = words.Length > 1 ? int.Parse(words[1]) : 1;
                float seconds = words.Length > 2 ? Number(words[2]) : 1f / 60f;
                for (int i = 0; i < count; i++)
                {
                    Frame(seconds);
                }
                return;
            case "click":
                GUI.PendingClick = new Vector2(Number(words[1]), Number(words[2]));
                return;
            case "scroll":
                Input.mouseScrollDelta = new Vector2(0f, Number(words[1]));
                return;
            case "touch":
                Input.touchSupported = true;
                // Two fingers, each given as x y dx dy: words 1 to 4 and words 5 to 8.
                Input.touches = new[] { Finger(words, 1), Finger(words, 5) };
                return;
            case "show":
                Show(Find(words[1]));
                return;
            case "load":
                Load();
                return;
            case "message":
                NetworkWriter writer = new NetworkWriter();
                // The text is the remaining words rejoined with single spaces; the message is
                // written, read back, and printed as its hex bytes followed by the decoded code
                // and text.
                new NetworkMessages.SessionMessage { MessageCode = short.Parse(words[1]), MessageText = string.Join(" ", words.Skip(2)) }.Serialize(writer);
                NetworkMessages.SessionMessage received = new NetworkMessages.SessionMessage();
                received.Deserialize(new NetworkReader(writer.ToArray()));
                Console.WriteLine(Format(writer.ToArray()) + " -> " + received.MessageCode + " " + received.MessageText);
                return;
        }
        // Any other command has the form object.member; the object name ends at the first dot, and
        // a word without a dot fails with an error.
        int dot = words[0].IndexOf('.');
        GameObject target = Find(words[0].Substring(0, dot));
        string member = words[0].Substring(dot + 1);
        if (words.Length > 1 && words[1] == "=")
        {
            // The value is everything after the first = in the raw line, trimmed, so it may
            // contain spaces.
            Set(target, member, line.Substring(line.IndexOf('=') + 1).Trim());
        }
        else
        {
            // For example Showroom.DecreaseCoin 5 calls DecreaseCoin with 5.
            Call(target, member, words.Skip(1).ToArray());
        }
    }

    static float Number(string word)
    {
        // Invariant culture makes 0.5 parse the same whatever the machine's locale.
        return float.Parse(word, CultureInfo.InvariantCulture);
    }

    static Touch Finger(string[] words, int at)
    {
        return new Touch { position = new Vector2(Number(words[at]), Number(words[at + 1])), deltaPosition = new Vector2(Number(words[at + 2]), Number(words[at + 3])) };
    }

    // As C# would: an overload without params first, then one that takes no string where the argument converts.
    static void Call(GameObject target, string name, string[] args)
    {
        // Components are searched in order, then the GameObject itself, and the first method whose
        // parameters accept the arguments is called. Among methods of the same name, those without
        // params go first, then those with fewer string parameters: with Foo(int) and Foo(string),
        // 5 calls Foo(int) and abc falls through to Foo(string).
        foreach (object receiver in target.GetComponents<Component>().Append<object>(target))
        {
            foreach (MethodInfo method in receiver.GetType().GetMethods().Where(m => m.Name == name).OrderBy(IsParams).ThenBy(m => m.GetParameters().Count(p => p.ParameterType == typeof(string))))
            {
                // Only a FormatException rejects an overload; any other conversion error, such as
                // an unknown object name, ends the command.
                if (TryConvert(method, args, out object[] values))
                {
                    // Static methods are invoked without a receiver, and a non-void result is
                    // printed through Format.
                    object result = method.Invoke(method.IsStatic ? null : receiver, values);
                    if (method.ReturnType != typeof(void))
                    {
                        Console.WriteLine(Format(result));
                    }
                    return;
                }
            }
        }
        throw new ArgumentException("no method " + name + " takes these arguments");
    }

    static bool IsParams(MethodInfo method)
    {
        ParameterInfo[] parameters = method.GetParameters();
        // A params array is marked by ParamArrayAttribute on the last parameter.
        return parameters.Length > 0 && parameters[parameters.Length - 1].IsDefined(typeof(ParamArrayAttribute));
    }

    static bool TryConvert(MethodInfo method, string[] args, out object[] values)
    {
        ParameterInfo[] parameters = method.GetParameters();
        values = new object[parameters.Length];
        bool expand = IsParams(method);
        // A params method needs at least its fixed parameters, and any other method needs the
        // exact count. For M(int a, params int[] rest), 1 2 3 passes 1 and [2, 3], and 1 alone
        // passes an empty array.
        if (expand ? args.Length < parameters.Length - 1 : args.Length != parameters.Length)
        {
            return false;
        }
        try
        {
            for (int i = 0; i < parameters.Length; i++)
            {
                Type type = parameters[i].ParameterType;
                if (expand && i == parameters.Length - 1)
                {
                    Array rest = Array.CreateInstance(type.GetElementType(), args.Length - i);
                    for (int j = 0; j < rest.Length; j++)
                    {
                        rest.SetValue(Convert(args[i + j], type.GetElementType()), j);
                    }
                    values[i] = rest;
                }
                else
                {
                    values[i] = Convert(args[i], type);
                }
            }
            return true;
        }
        catch (FormatException)
        {
            return false;
        }
    }

    static object Convert(string value, Type type)
    {
        if (type == typeof(byte[]))
        {
            // Byte arrays are written as 0x followed by hex digits, so 0x0aff gives 10, 255, the
            // same form Format prints. A missing prefix, or odd or bad digits, throws
            // FormatException and rejects the overload.
            return value.StartsWith("0x") ? System.Convert.FromHexString(value.Substring(2)) : throw new FormatException();
        }
        if (type == typeof(GameObject))
        {
            return Find(value);
        }
        if (typeof(Component).IsAssignableFrom(type))
        {
            // A component argument is the named object's first component of that type; if it has
            // none, this throws.
            return Find(value).GetComponents<Component>().First(type.IsInstanceOfType);
        }
        // Everything else goes through ChangeType with invariant culture, so abc for an int
        // parameter throws FormatException.
        return System.Convert.ChangeType(value, type, CultureInfo.InvariantCulture);
    }

    static void Set(GameObject target, string name, string value)
    {
        foreach (Component component in target.GetComponents<Component>())
        {
            // On each component a public field is tried before a property, and a property without
            // a public setter is passed over; unlike Call, the GameObject itself is not searched.
            FieldInfo field = component.GetType().GetField(name);
            PropertyInfo property = component.GetType().GetProperty(name);
            if (field != null)
            {
                field.SetValue(component, Convert(value, field.FieldType));
                return;
            }
            if (property?.GetSetMethod() != null)
            {
                property.SetValue(component, Convert(value, property.PropertyType));
                return;
            }
        }
        throw new ArgumentException("no member " + name + " to set");
    }

    static void Show(GameObject target)
    {
        Console.WriteLine(target.name + (target.activeSelf ? " active" : " inactive"));
        foreach (Component component in target.GetComponents<Component>())
        {
            // Public fields and readable properties are listed, except those declared on Component
            // and UnityEngine.Object; methods are skipped.
            foreach (MemberInfo member in component.GetType().GetMembers().Where(m => m.DeclaringType != typeof(Component) && m.DeclaringType != typeof(UnityEngine.Object)))
            {
                if (member is FieldInfo field)
                {
                    Console.WriteLine("  " + component.GetType().Name + "." + field.Name + " = " + Format(field.GetValue(component)));
                }
                else if (member is PropertyInfo property && property.GetGetMethod() != null)
                {
                    Console.WriteLine("  " + component.GetType().Name + "." + property.Name + " = " + Format(property.GetValue(component)));
                }
            }
        }
    }

    static string Format(object value)
    {
        // Where Convert accepts a form, the output uses that same form, so a printed byte array
        // can be pasted back as an argument.
        if (value is byte[] bytes)
        {
            return "0x" + System.Convert.ToHexString(bytes).ToLowerInvariant();
        }
        if (value is UnityEngine.Object unityObject)
        {
            return unityObject.name;
        }
        // Strings are excluded because they are enumerable; other collections are formatted item
        // by item, so CarUnlocked prints as [True, False].
        if (value is IEnumerable list && !(value is string))
        {
            return "[" + string.Join(", ", list.Cast<object>().Select(Format)) + "]";
        }
        return value == null ? "null" : System.Convert.ToString(value, CultureInfo.InvariantCulture);
    }

    /// <summary>
    /// The parent is set before the active state, and an object created inactive gets none of the
    /// messages that Load and Frame send.
    /// </summary>
    static GameObject Create(string name, Transform parent = null, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        gameObject.transform.SetParent(parent);
        gameObject.SetActive(active);
        return gameObject;
    }

    static T Add<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Create(name, parent).AddComponent<T>();
    }

    // What the scene sets in a component's private [SerializeField] fields.
    static void Serialize(object component, string field, object value)
    {
        // GetField with NonPublic finds private fields declared on the component's own type but
        // not on its base classes; an unknown name gives null and throws.
        component.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, value);
    }

    /// <summary>
    /// Objects are created in the order they later receive messages, and commands and Find look
    /// them up by these names.
    /// </summary>
    static void BuildScene()
    {
        GameObject mainCamera = Create("MainCamera");
        mainCamera.AddComponent<Camera>();
        mainCamera.AddComponent<CameraZoom>();

        CarShowroom showroom = Add<CarShowroom>("Showroom");
        showroom.CarUnlocked = new[] { true, false };
        // This is only a default: CarShowroom's Awake replaces it with a saved Coins pref when one
        // exists.
        showroom.Coins = 30;
        Add<CarSelector>("CarSelector");
        CarSelector2 hubcapShop = Add<CarSelector2>("HubcapShop");
        Add<Button>("PlayButton").gameObject.AddComponent<CarStateView>();
        Add<CarStateView>("LockIcon");

        Add<LobbyNetworkManager>("NetworkManager");
        // The player prefab is created inactive, so it never gets Awake, Update or any other
        // message.
        Add<NetworkMenu>("NetworkMenu").PlayerPrefab = Create("Player", null, false);

        QuestionPanel questionPanel = Add<QuestionPanel>("QuestionPanel");
        Serialize(questionPanel, "question", Add<RtlText>("QuestionText", questionPanel.transform));
        Transform buttons = Create("QuestionButtons", questionPanel.transform).transform;
        for (int i = 0; i < 3; i++)
        {
            Add<RtlText>("QuestionButton" + i, buttons);
        }
        Serialize(questionPanel, "buttons", buttons);

        Add<PlayerPrefsGate>("HelpGate", Create("HelpPanel").transform);

        // There is one plate per car, two here; each plate's name feeds its pref keys, so Plate0
        // saves under Plate00 and Plate01.
        PlateDisplay[] plates = new PlateDisplay[showroom.CarUnlocked.Length];
        for (int car = 0; car < plates.Length; car++)
        {
            plates[car] = Add<PlateDisplay>("Plate" + car);
            plates[car].PlateTexts = new RtlText[3];
            for (int part = 0; part < 3; part++)
            {
                plates[car].PlateTexts[part] = Add<RtlText>("Plate" + car + "Part" + part, plates[car].transform);
            }
            // Only parts 0 and 2 are driven by PlateValues; the middle part keeps this fixed
            // letter.
            plates[car].PlateTexts[1].text = "ب";
            plates[car].PlateValues = new[] { "12", "345" };
        }
        PelakEditor plateEditor = Add<PelakEditor>("PlateEditor");
        plateEditor.Profile = showroom;
        plateEditor.Pelaks = plates;
        plateEditor.InputFields = new[] { Add<InputField>("PlateInput1"), Add<InputField>("PlateInput2") };

        ShopItemButton shopButton = Add<ShopItemButton>("ShopButton");
        shopButton.BuyButton = shopButton.gameObject.AddComponent<Button>();
        shopButton.MessageText = Add<Text>("ShopPrice");
        shopButton.PlaceholderPanel = Create("ShopPlaceholder");
        shopButton.InitialMessage = "...";
        shopButton.ItemSku = "coins100";
        // The store takes its object name from the button's InventoryObjectName, so the two agree
        // whatever that value is.
        InventoryManager store = Add<InventoryManager>(shopButton.InventoryObjectName);
        store.Skus = new[] { "coins100" };
        store.Prices = new[] { "$0.99" };

        SuspensionController suspension = Add<SuspensionController>("Suspension");
        suspension.Wallet = showroom;
        suspension.FrontWheels = new[] { Add<WheelCollider>("WheelFL"), Add<WheelCollider>("WheelFR") };
        suspension.RearWheels = new[] { Add<WheelCollider>("WheelRL"), Add<WheelCollider>("WheelRR") };
        foreach (WheelCollider wheel in suspension.FrontWheels.Concat(suspension.RearWheels))
        {
            wheel.suspensionDistance = 0.2f;
        }
        suspension.IsFront = true;
        suspension.ValueLabel = Add<RtlText>("SuspensionLabel");
        suspension.ResetTarget = Create("ResetViewButton", null, false);
        Add<Slider>("SuspensionSlider");
        Create("CarModel");

        UsernameWindow account = Add<UsernameWindow>("Account");
        account.check = ServerUrl;
        account.window = Create("SignWindow");
        account.username = Add<InputField>("UsernameInput", account.window.transform);
        account.password = Add<InputField>("PasswordInput", account.window.transform);
        account.errorText = Add<RtlText>("ErrorText", account.window.transform);
        account.usertxt = Add<Text>("UserText", Add<Button>("ProfileButton").transform);
        account.profilename = Add<RtlText>("ProfileName");
        // Both menus start hidden; a successful sign-in shows them through MainMenuLoaded, which
        // uses indices 0 and 1.
        account.menus = new[] { Create("MainMenu", null, false), Create("GarageMenu", null, false) };
        account.changeVehicle = showroom;
        account.modes = Add<UnlockController>("Modes");
        account.loadgamedata = Add<PaintSelectionLoader>("GameData");
        account.steeringwheel = Add<SteeringWheelControl>("SteeringWheel");
        account.hubcapShop = hubcapShop;
        // blocker is private, so it is set through reflection; it starts hidden and is shown
        // during saves that are not silent.
        Serialize(account, "blocker", Create("Blocker", null, false));
    }
}
