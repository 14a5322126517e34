/*
 * Runs each command of the example against its scene and checks both what the text screen prints
 * and the state left behind. Every test gets a new instance. Its constructor points PlayerPrefs at
 * a new temporary file, captures standard output, rebuilds the scene, logs in as player 1 and runs
 * the starting frames. Requests reach the in-process server because the static constructor makes
 * its port the default HTTP proxy. Press clears the captured output first, so each result holds
 * only that command's frames.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The scene is the example's own; the server stand-in runs in this process, with fresh players for each test.
public class GameTests : IDisposable
{
    /// <summary>
    /// This is static, so the port is found once and every test's listener reuses it after the
    /// previous one is closed in Dispose.
    /// </summary>
    static readonly int port = FreePort();
    readonly HttpListener server = GameServer.Start(port, "players.json");
    readonly StringWriter screen = new StringWriter();
    static readonly string[] cleared = { "", "", "" };

    /// <summary>
    /// A static constructor runs before the first instance, so the proxy is in place before any
    /// request is made.
    /// </summary>
    static GameTests() => HttpClient.DefaultProxy = new WebProxy("http://127.0.0.1:" + port);

    public GameTests()
    {
        // A random file keeps saved prefs, such as the language or password, from carrying over
        // between tests or runs.
        PlayerPrefs.path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        Console.SetOut(screen);
        Program.Build();
        Program.Login(1);
        // This runs until the start-up coroutines finish, so their output is over before a test
        // clears the screen.
        Engine.Run();
    }

    public void Dispose() => server.Close();

    /// <summary>
    /// Binding port 0 lets the system choose an unused port. The probe is stopped at once so the
    /// server can take that port.
    /// </summary>
    static int FreePort()
    {
        TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int free = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        return free;
    }

    string Press(params string[] command)
    {
        screen.GetStringBuilder().Clear();
        Engine.Run(() => Program.Press(command));
        return screen.ToString();
    }

    static GameObject[] Panels => GameManger.Instace.Panels;
    static string[] Fields => Program.Password.UpdatePasswords.Select(f => f.text).ToArray();
    static Parsing Game => Parsing.Instace;

    [Fact]
    public void ChangePasswordIsKeptByTheServer()
    {
        // After a success the server holds newpass1, so the second attempt with secret1 must be
        // rejected.
        Assert.Contains("\"Password Successfully Updated\" green", Press("changepwd", "secret1", "newpass1", "newpass1"));
        Assert.Equal("newpass1", PlayerPrefs.GetString("PlayerPassword"));
        Assert.False(Panels[11].activeSelf || Panels[12].activeSelf);

        Assert.Contains("\"Invalid Password..!!\" red", Press("changepwd", "secret1", "other12", "other12"));
        Assert.Equal(cleared, Fields);
    }

    [Fact]
    public void PasswordFieldsAreCheckedFirst()
    {
        Assert.Contains("\"Enter Old Passoword..!!\" red", Press("changepwd", "", "newpass1", "newpass1"));
        // A three-letter new password triggers the weak-password message.
        Assert.Contains("\"New Password is to Weak..!!\"", Press("changepwd", "secret1", "abc", "abc"));
        Assert.Equal(cleared, Fields);
        Assert.Contains("\"Password Not Match..!!\"", Press("changepwd", "secret1", "newpass1", "newpass2"));
        Assert.Equal(cleared, Fields);
        Program.Login(0);
        // With ID 0 the command prints no notification at all.
        Assert.DoesNotContain("Message", Press("changepwd", "secret1", "newpass1", "newpass1"));
    }

    [Fact]
    public void AccountShowsSpinsAndBalance()
    {
        string seen = Press("account", "0");
        // Both changes appear at 0.0s, before the first frame advances the clock. MainScreen
        // prints before AccountScreen because the screen follows creation order.
        Assert.Contains("MainScreen hidden\n[0.0s] AccountScreen shown", seen);
        Assert.Contains("TotalSpins: \"2\" white\n[0.1s] TotalCoins: \"150\" white\n[0.1s] WheelCoins: \"150\"", seen);
        // The screen prints a line only on change. Clearing the label drops it from the screen, so
        // reload must write 150 again for the line to appear.
        Game.Txt_TotalCoins.text = "";
        Assert.Contains("TotalCoins: \"150\"", Press("reload"));
    }

    [Fact]
    public void AccountBranches()
    {
        // Player 2 with argument 1 takes the other account branch and ends with a wheel balance of
        // 0.
        Program.Login(2);
        Press("account", "1");
        Assert.True(Game.MyAccount.activeSelf && !Game.MoreWindow.activeSelf && !Game.Playit.activeSelf);
        Assert.Equal("0", FortuneWheelManager.Instace.CurrentCoinsText.text);

        // The server answers "false" for an ID it does not know, and the panels stay as they were.
        Program.Login(99);
        Assert.Contains("\"Something Went Wrong..!!\" red", Press("account", "0"));
        Assert.True(Panels[0].activeSelf && !Panels[2].activeSelf);
    }

    [Fact]
    public void HistoryListsTheRecordsOnce()
    {
        Press("history");
        // Pressing twice checks that the list is rebuilt, not appended to: it still has 2 rows.
        Press("history");
        Transform rows = Game.Parent;
        Assert.Equal(2, rows.childCount);
        // i / 3 picks the row and i % 3 the field. For example, i = 5 gives row 1, child 2, which
        // is Number.
        Text[] texts = Enumerable.Range(0, 6).Select(i => rows.GetChild(i / 3).GetChild(i % 3).GetComponent<Text>()).ToArray();
        Assert.Equal(new[] { "2026-12-02 18:40", "150", "1", "2026-12-01 09:15", "100", "2" }, texts.Select(t => t.text));
        Assert.Equal("#FFED00", texts[5].color.ToString());
        // The row backgrounds alternate: alpha 0 for the first row and 1 for the second.
        Assert.Equal(new[] { 0f, 1f }, new[] { 0, 1 }.Select(i => rows.GetChild(i).GetComponent<Image>().color.a));
    }

    [Fact]
    public void LanguageSwitchesAndIsRestored()
    {
        Assert.Contains("AccountLabel: \"मेरा खाता\"", Press("lang", "Hindi"));
        Assert.All(Resources.FindObjectsOfTypeAll<hindiGlyph>(), g => Assert.Same(LanguageManager.instance.HindiFont, g.GetComponent<Text>().font));
        // Rebuilding keeps the prefs file, so the Hindi choice comes back. The button states and
        // labels show it at 0.0s.
        Program.Build();
        Assert.Contains("EnglishButton: enabled\n[0.0s] HindiButton: disabled\n[0.0s] SpinLabel: \"स्पिन\"", Press("reload"));
        Assert.Contains("SpinLabel: \"Spin\"", Press("lang", "English"));
        Assert.False(LanguageManager.instance.btns[0].interactable);
    }

    [Fact]
    public void NotificationsShowInTurnForTheirTime()
    {
        screen.GetStringBuilder().Clear();
        Engine.Run(() =>
        {
            GenerateNotifcation.instance.GenerateNotification("first", 1f, Color.red);
            GenerateNotifcation.instance.GenerateNotification("skipped", 1f, Color.red, 2);
            GenerateNotifcation.instance.GenerateNotification("second", 2f, Color.green);
        });
        // The first message shows for 1 s from 0.0s and the second for 2 s from 1.0s. The holder
        // hides at 3.0s. The one passed 2 never appears.
        Assert.Equal("[0.0s] Notifications shown\n[0.0s] Message: \"first\" red\n[1.0s] Message: \"second\" green\n[3.0s] Notifications hidden\n", screen.ToString());
    }

    [Fact]
    public void InternetCheckNeedsTheServer()
    {
        Assert.True(GameManger.Instace.CheckForInternetConnection());
        // With the listener stopped, the internet check fails, and both the password change and
        // the history show the error without opening anything.
        server.Stop();
        Assert.Contains("\"Check Your Internet Connection..!!\" red", Press("changepwd", "secret1", "newpass1", "newpass1"));
        Assert.Equal(cleared, Fields);
        Assert.Contains("\"Check Your internet Connection..!!\" red", Press("history"));
        Assert.False(Game.HistoryWindow.activeSelf);
    }

    [Fact]
    public void ShareHandsTheTextToThePlugin()
    {
        // Press joins the words, and the share plugin prints them.
        Assert.Contains("Share sheet: screenshot with \"hello world\"", Press("share", "hello", "world"));
    }
}
