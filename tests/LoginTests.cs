/*
 * Covers start-up settings, screen-size scaling, LoginScale styles, and each outcome of the login
 * reply: the lobby, a running room, a missing name, or a refusal followed by the Reconnect event.
 * It also covers remembered credentials, the cover, login and room buttons, a forced version
 * update, guest login with the device id, a network failure, and the name and password length
 * rules. Tests type into and click the login panel with Do and script HTTP bodies and op replies
 * with Serve. They assert on panels, labels and the Out log. SignIn does what Harness.Login does
 * without waiting, so each test awaits its own outcome.
 */
using com.spring.paohuzi;
using com.spring.paohuzi.socket;
using UnityEngine;
using Xunit;

public class LoginTests
{
    // Signs in through the login panel's button and answers the Login with reply.
    internal static void SignIn(Harness h, string reply, string button = "loginOnSubmit")
    {
        // SignIn.aspx is answered with token tok1, then the socket Login with the given reply. The
        // script runs on another thread, so this returns before either happens.
        h.Serve("on SignIn.aspx\nhttp {\"ReturnCode\":0,\"Token\":{\"Id\":\"tok1\"}}\non Login\n" + reply + "\n");
        h.Do("type UI Root/LoginPanel/ipInput 127.0.0.1:" + h.server.TcpPort,
             "type UI Root/LoginPanel/userName alice01",
             "type UI Root/LoginPanel/passWord secret1",
             "click UI Root/LoginPanel " + button);
    }

    [Fact]
    public void StartUpSettingsPauseLogAndQuitClosesConnection()
    {
        using var h = new Harness();
        Assert.Equal(30, Application.targetFrameRate);
        Assert.True(Application.runInBackground);
        Assert.Equal(SleepTimeout.NeverSleep, Screen.sleepTimeout);
        // Pausing logs the pause flag at debug level.
        Engine.Pause(true);
        Assert.True(h.Printed("[debug] True"));
        h.Login();
        h.Do("quit");
        // Quitting after login closes the socket connection, which the log shows.
        Assert.True(h.Printed("disconnect Plate"), h.Out);
    }

    // the host's SCREEN_SIZE fits the scene (UI Root, the login background, the seats, the action buttons)
    [Theory]
    [InlineData("512x682", 0.5f, 2f, -512, 200)]
    [InlineData("2048x682", 1f, 1f, -1024, 400)]
    [InlineData("2048x1364", 2f, 1f, -512, 200)]
    public void ScreenSizeFitsTheScene(string size, float root, float bg, float left, float buttons)
    {
        // The harness reads SCREEN_SIZE while it is built, so the variable is cleared right after
        // and later tests do not inherit it.
        System.Environment.SetEnvironmentVariable("SCREEN_SIZE", size);
        using var h = new Harness();
        System.Environment.SetEnvironmentVariable("SCREEN_SIZE", null);
        Assert.Equal(root, h.Find("UI Root").transform.localScale.x, 4);
        Assert.Equal(bg, h.Find("UI Root/startBg").transform.localScale.x, 4);
        // The two frames mirror each other: same distance, opposite sign.
        Assert.Equal(left, h.Find("UI Root/RoomPanel/room/upFrame").transform.localPosition.x, 3);
        Assert.Equal(-left, h.Find("UI Root/RoomPanel/room/downFrame").transform.localPosition.x, 3);
        Assert.Equal(buttons, h.Find("UI Root/RoomPanel/room/operationButton").transform.localPosition.x, 3);
    }

    // Rule: LoginScale's other styles, with a design twice the screen's width
    [Theory]
    [InlineData(LoginScale.ScaleStyle.width, 0.5f, 0.5f, 1f)]
    [InlineData(LoginScale.ScaleStyle.height, 1f, 1f, 1f)]
    [InlineData(LoginScale.ScaleStyle.full, 0.5f, 1f, 1f)]
    [InlineData(LoginScale.ScaleStyle.cut, 1f, 1f, 1f)]
    public void LoginScaleFitsTheDesignToTheScreen(LoginScale.ScaleStyle style, float sx, float sy, float bg)
    {
        using var h = new Harness();
        var root = new GameObject("fit");
        // The root is inactive while lists and styles are set, so fitting runs only when it is
        // activated.
        root.SetActive(false);
        var s = root.AddComponent<LoginScale>();
        GameObject Part(float x)
        {
            var p = new GameObject("part");
            p.transform.parent = root.transform;
            p.transform.localPosition = new Vector3(x, 5, 0);
            return p;
        }
        s.scaleStyle = style;
        s.designWidth = 2048;
        s.bgList = new() { Part(0) };
        s.leftOffsetList = new() { Part(0) };
        s.rightOffsetList = new() { Part(0) };
        s.positionScaleList = new() { Part(100) };
        root.SetActive(true);
        Assert.Equal(sx, root.transform.localScale.x, 4);
        Assert.Equal(sy, root.transform.localScale.y, 4);
        Assert.Equal(bg, s.bgList[0].transform.localScale.x, 4);
        // Offsets are divided by the root's x scale. With the width style, 0.5 gives −1024 and
        // 1024, and the part at 100 lands at 50 / 0.5 = 100 while y stays 5.
        Assert.Equal(-512 / sx, s.leftOffsetList[0].transform.localPosition.x, 3);
        Assert.Equal(512 / sx, s.rightOffsetList[0].transform.localPosition.x, 3);
        Assert.Equal(50 / sx, s.positionScaleList[0].transform.localPosition.x, 3);
        Assert.Equal(5, s.positionScaleList[0].transform.localPosition.y);
    }

    [Fact]
    public void LoginFillsThePlayerAndOpensTheLobby()
    {
        using var h = new Harness();
        h.Login();
        // The token from SignIn.aspx is sent as Password, followed by the two item fields.
        Assert.True(h.Printed("op Login Password=\"tok1\":string ItemId=6:int ItemId2=4:int"));
        Assert.Equal("Alice", h.Get<UILabel>("UI Root/LoginPanel/nickNameLabel").text);
        Assert.Equal("5000", h.Get<UILabel>("UI Root/LoginPanel/moneyLabel").text);
        Assert.True(h.Find("UI Root/GameLobbyPanel").activeSelf);
    }

    // a running room or a missing name
    [Theory]
    [InlineData("GameId=\"r1\"", "UI Root/RoomPanel", "op GetCurrentGame")]
    [InlineData("NickName=\"\"", "UI Root/createPlayerPanel", null)]
    [InlineData("NickName=\"NULL_7\"", "UI Root/createPlayerPanel", null)]
    public void LoginReplyEntersTheRoomOrAsksForAPlayer(string extra, string panel, string sent)
    {
        using var h = new Harness();
        // The extra field follows LoginReply's own fields, and the assertions show it takes
        // effect.
        SignIn(h, Harness.LoginReply + " " + extra);
        Assert.True(h.Until(() => h.Find(panel).activeSelf), h.Out);
        Assert.False(h.Find("UI Root/LoginPanel").activeSelf);
        Assert.False(h.Find("UI Root/GameLobbyPanel").activeSelf);
        if (sent != null) Assert.True(h.Printed(sent), h.Out);
        // None of these paths reaches the lobby, so no GetReward is sent.
        Assert.DoesNotContain("op GetReward", h.Out);
    }

    // a refused Login, then the Reconnect event
    [Fact]
    public void FailedLoginPromptsAndReconnectEventOpensTheRoom()
    {
        using var h = new Harness();
        // A refused Login shows the error's prompt and leaves the login panel on its later view.
        SignIn(h, "reply InvalidOperationParameter");
        Assert.True(h.Printed("prompt 无效的操作参数"), h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Find("UI Root/LoginPanel/loginLater").activeSelf);
        Assert.False(h.Find("UI Root/GameLobbyPanel").activeSelf);
        // A Reconnect event alone opens the room and sends GetCurrentGame, never Join.
        h.Serve("event Reconnect");
        Assert.True(h.Until(() => h.Find("UI Root/RoomPanel").activeSelf), h.Out);
        Assert.False(h.Find("UI Root/LoginPanel").activeSelf);
        Assert.True(h.Printed("op GetCurrentGame"), h.Out);
        Assert.DoesNotContain("op Join", h.Out);
    }

    // saved name, and the password only when kept
    [Theory]
    [InlineData(true, "secret1")]
    [InlineData(false, "")]
    public void SavedNameAndPasswordAreRestoredOnEnable(bool keep, string password)
    {
        using var h = new Harness();
        // The toggle is set before signing in, and the saved password follows it.
        h.Get<UIToggle>("UI Root/LoginPanel/passWordToggle").value = keep;
        SignIn(h, Harness.LoginReply);
        Assert.True(h.Until(() => h.Find("UI Root/GameLobbyPanel").activeSelf), h.Out);
        // The fields are emptied before logout so that their values must come back from what was
        // saved. The name is always restored; the password only when kept.
        h.Do("type UI Root/LoginPanel/userName", "type UI Root/LoginPanel/passWord",
             "click UI Root/GameLobbyPanel/userInfoButton", "click UI Root/UserInofPanel Logout");
        Assert.True(h.Find("UI Root/LoginPanel").activeSelf);
        Assert.Equal("alice01", h.Get<UIInput>("UI Root/LoginPanel/userName").value);
        Assert.Equal(password, h.Get<UIInput>("UI Root/LoginPanel/passWord").value);
        Assert.Equal(password, SaveManager.GetPassWord());
        Assert.Equal(keep, h.Get<UIToggle>("UI Root/LoginPanel/passWordToggle").value);
    }

    // goLogin, goCover, goGameRoom without gold
    [Fact]
    public void CoverLoginAndRoomButtons()
    {
        using var h = new Harness();
        h.Do("click UI Root/LoginPanel goLogin", "click UI Root/LoginPanel/registerButton");
        Assert.True(h.Find("UI Root/LoginPanel/loginLater").activeSelf);
        Assert.False(h.Find("UI Root/LoginPanel/loginBefore").activeSelf);
        Assert.True(h.Find("UI Root/registerPanel").activeSelf);
        h.Do("click UI Root/LoginPanel goCover");
        Assert.False(h.Find("UI Root/registerPanel").activeSelf);
        Assert.False(h.Find("UI Root/LoginPanel/loginLater").activeSelf);
        Assert.True(h.Find("UI Root/LoginPanel/loginBefore").activeSelf);
        // 299 gold is one below the 300 named in the prompt, so the room is refused and ok leads
        // to the shop.
        Game.game.myPlayer.Gold = 299;
        h.Do("click UI Root/LoginPanel goGameRoom");
        Assert.True(h.Printed("prompt 进入房间需要至少300金币，是否前往商城？"));
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Find("UI Root/ShopPanel").activeSelf);
        Assert.False(h.Find("UI Root/RoomPanel").activeSelf);
    }

    // the version check on Start
    [Fact]
    public void NewerVersionForcesTheDownload()
    {
        using var h = new Harness();
        // A version body whose forced code is reached shows the forced-update prompt. Ok opens the
        // download URL and quits.
        h.Serve("on ver.ini\nhttp {\"Channe4\":{\"versionCode\":7,\"url\":\"http://127.0.0.1/app\",\"forcedCode\":7}}");
        Assert.True(h.Printed("prompt 发现新版本，此次更新为强制更新。"), h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Printed("Application.OpenURL http://127.0.0.1/app"));
        Assert.Contains("Application.Quit", h.Out);
    }

    [Theory]
    [InlineData(0, "SignUp.aspx username={0} password={1}")]
    [InlineData(1, "SignIn.aspx openid={0} openkey={1}")]
    public void GuestLoginSignsUpOrInWithTheDeviceId(int taken, string request)
    {
        using var h = new Harness();
        // The device id without hyphens is both the checked user name and the sign-up name. The
        // password is the id from character 25 on.
        string id = SystemInfo.deviceUniqueIdentifier.Replace("-", "");
        // CheckUserName answering 0 leads to SignUp.aspx and 1 to SignIn.aspx. Split(' ')[0] takes
        // the endpoint name for the script to wait on.
        h.Serve("on CheckUserName.aspx\nhttp {\"ReturnCode\":" + taken + "}\non " + request.Split(' ')[0]
            + "\nhttp {\"ReturnCode\":0,\"Token\":{\"Id\":\"tok2\"}}");
        h.Do("type UI Root/LoginPanel/ipInput 127.0.0.1:" + h.server.TcpPort, "click UI Root/LoginPanel loginGuest");
        Assert.True(h.Printed("HTTP CheckUserName.aspx username=" + id), h.Out);
        Assert.True(h.Printed("HTTP " + string.Format(request, id, id.Substring(25))), h.Out);
        Assert.True(h.Printed("op Login Password=\"tok2\""), h.Out);
    }

    // the name check fails on the network
    [Fact]
    public void GuestLoginWithoutTheServerPrompts()
    {
        using var h = new Harness();
        // With the server stopped, the name check fails, a prompt is shown and the wait panel is
        // closed again.
        h.server.Stop();
        h.Do("click UI Root/LoginPanel loginGuest");
        Assert.True(h.Printed("prompt 无法连接到服务器"), h.Out);
        Assert.False(h.Find("UI Root/LoginPanel/waitPanel").activeSelf);
    }

    // Rule: login name and password lengths (TrueLength: Chinese counts 2)
    [Theory]
    [InlineData("abc", "secret1", "用户名不能少于6个字符")]
    [InlineData("用户", "secret1", "用户名不能少于6个字符")]
    [InlineData("abcdefghij123456789", "secret1", "用户名不能超过18个字符")]
    [InlineData("一二三四五六七八九十", "secret1", "用户名不能超过18个字符")]
    [InlineData("alice01", "12345", "密码不能少于6个字符")]
    [InlineData("alice01", "1234567890123456789", "密码不能超过18个字符")]
    [InlineData("用户名", "secret1", null)]
    public void GuestLoginChecksNameAndPasswordLengths(string name, string password, string message)
    {
        using var h = new Harness();
        // TrueLength counts each Chinese character as 2. "用户" is 4 (too short) and "用户名" is 6
        // (accepted). Ten Chinese characters are 20 and "abcdefghij123456789" is 19 (both over
        // 18); passwords of 5 and 19 fail the same way.
        h.Do("type UI Root/LoginPanel/userName " + name, "type UI Root/LoginPanel/passWord " + password,
             "click UI Root/LoginPanel loginGuest");
        if (message == null)
        {
            Assert.True(h.Printed("HTTP SignIn.aspx openid=" + name + " openkey=" + password), h.Out);
            Assert.DoesNotContain("prompt", h.Out);
        }
        else
        {
            Assert.True(h.Printed("prompt " + message), h.Out);
            // Five frames give a refused request time to show; no SignIn.aspx request may appear.
            h.Frames(5);
            Assert.DoesNotContain("HTTP SignIn.aspx", h.Out);
        }
    }
}
