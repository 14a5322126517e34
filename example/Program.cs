// The start, doing the host's part: builds the scene, logs in as the login screen would, presses the command's button.
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Build has to run before Press. Press reaches GameManger.Instace, and that is set only in Awake,
/// so Engine.Run must have awoken the scene first.
/// </summary>
public static class Program
{
    /// <summary>
    /// Build sets this and Share. Press then drives these components directly.
    /// </summary>
    public static ChangePassowrd Password;
    public static Sharing Share;

    static void Main(string[] args)
    {
        Build();
        // Login runs before Engine.Run, so the saved ID and email are already in the prefs when
        // the components are awoken and started.
        Login(1);
        // Press runs after Awake, Start and the first frame, with the command line as given, e.g.
        // changepwd old new new.
        Engine.Run(() => Press(args));
    }

    public static void Login(int id)
    {
        PlayerPrefs.SetInt("ID", id);
        PlayerPrefs.SetString("SpinPlayerEmail", $"player{id}@example.com");
    }

    public static void Press(params string[] args)
    {
        // An empty args array throws here. An unknown command does nothing.
        switch (args[0])
        {
            case "changepwd":
                // Panel 11 is the ChangePasswordWindow and is built hidden. Showing it makes the
                // three fields under it count as active, so the screen prints them.
                GameManger.Instace.Panels[11].SetActive(true);
                // Arguments 1 to 3 fill the old, new and confirm fields in that order. Fewer than
                // four arguments throws.
                for (int i = 0; i < 3; i++)
                    Password.UpdatePasswords[i].text = args[i + 1];
                Password.UpdatePassowrd();
                break;
            // A non-numeric second argument throws FormatException.
            case "account": Parsing.Instace.RetriveCoins(int.Parse(args[1])); break;
            case "reload": Parsing.Instace.ReloadGame(); break;
            case "history": Parsing.Instace.RetriveList(); break;
            case "lang": LanguageManager.instance.SetLanguager(args[1]); break;
            // All arguments after the command are joined with spaces, so share hello world passes
            // "hello world".
            case "share": Share.Shareit(string.Join(" ", args.Skip(1))); break;
        }
    }

    public static void Build()
    {
        Engine.NewScene();
        // The templates are made under this inactive holder. Engine.Run only awakes, and the
        // screen only prints, objects that are active in the hierarchy.
        GameObject prefabs = Make("Prefabs", null, false);
        GameObject host = Make("GameManager");
        GameManger manager = host.AddComponent<GameManger>();
        // Creates 15 panels. Only index 0 starts active. Indexes named in the switch get those
        // names (11 gives ChangePasswordWindow); the rest get names like Panel3.
        manager.Panels = Enumerable.Range(0, 15).Select(i => Make(i switch
        {
            0 => "MainScreen", 2 => "AccountScreen", 11 => "ChangePasswordWindow", 12 => "PasswordLoading", 14 => "AccountLoading", _ => "Panel" + i
        }, null, i == 0)).ToArray();

        GenerateNotifcation notifications = host.AddComponent<GenerateNotifcation>();
        GameObject notification = Make("Notification", prefabs);
        Label("Message", notification);
        // These two fields are private, so they are filled through reflection.
        Set(notifications, "notificationHolder", Make("Notifications", null, false).transform);
        Set(notifications, "notificationPrefab", notification);

        Parsing parsing = host.AddComponent<Parsing>();
        parsing.Txt_TotalSpint = Label("TotalSpins");
        parsing.Txt_TotalCoins = Label("TotalCoins");
        parsing.Txt_Email = Label("Email");
        parsing.Playit = Make("Playit");
        parsing.MoreWindow = Make("MoreWindow");
        parsing.MyAccount = Make("MyAccount", null, false);
        parsing.HistoryWindow = Make("HistoryWindow", null, false);
        // The cast holds because every GameObject here is made with a RectTransform.
        parsing.Parent = (RectTransform)Make("HistoryList", parsing.HistoryWindow).transform;
        parsing.Textnifo = Make("HistoryRow", prefabs);
        // A row gets an Image and three Text children in the order Time, Coins, Number. The tests
        // read a row's children by that index.
        parsing.Textnifo.AddComponent<Image>();
        foreach (string field in new[] { "Time", "Coins", "Number" })
            Label(field, parsing.Textnifo);

        Password = host.AddComponent<ChangePassowrd>();
        // The field order matches Press's argument order: old, new, confirm.
        Password.UpdatePasswords = new[] { "OldPassword", "NewPassword", "ConfirmPassword" }
            .Select(n => Make(n, manager.Panels[11]).AddComponent<InputField>()).ToArray();

        host.AddComponent<FortuneWheelManager>().CurrentCoinsText = Label("WheelCoins");
        host.AddComponent<NetworkCheck>();
        Share = host.AddComponent<Sharing>();
        host.AddComponent<Test>();

        LanguageManager language = host.AddComponent<LanguageManager>();
        // These are two distinct Font objects, so a label's font can be checked by reference.
        language.HindiFont = new Font { name = "Hindi" };
        language.EngFont = new Font { name = "English" };
        // Index 0 is the English button and index 1 the Hindi one.
        language.btns = new[] { Make("EnglishButton").AddComponent<Button>(), Make("HindiButton").AddComponent<Button>() };
        // Each entry gives the label's name, its English text and its Hindi text.
        foreach (string[] words in new[] { new[] { "SpinLabel", "Spin", "स्पिन" }, new[] { "AccountLabel", "My Account", "मेरा खाता" }, new[] { "HistoryLabel", "History", "इतिहास" } })
        {
            hindiGlyph glyph = Label(words[0]).gameObject.AddComponent<hindiGlyph>();
            glyph.English = words[1];
            glyph.Hindi = words[2];
        }
    }

    static GameObject Make(string name, GameObject parent = null, bool active = true)
    {
        GameObject obj = new GameObject(name);
        // With a null parent the object stays at the root.
        obj.transform.SetParent(parent?.transform, false);
        obj.SetActive(active);
        return obj;
    }

    static Text Label(string name, GameObject parent = null) => Make(name, parent).AddComponent<Text>();

    // Unity sets the [SerializeField] private fields from the scene.
    static void Set(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);
}
