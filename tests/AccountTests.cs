/*
 * xUnit tests of the account screens, driven through a Harness that each test builds and disposes.
 * A test scripts the server with Serve, where each "on <request>" line is followed by a "reply"
 * for a socket operation or an "http" JSON body for a web page. It then acts with Do commands
 * ("click <path> [method]", "type <path> <text>") or by calling LoginPanel and UserClient
 * directly. It checks the logged requests and prompts in h.Out with Printed, and checks panel
 * state with Find and Get. HTTP answers arrive on a background task, so callback results are
 * polled with Until.
 */
using System;
using System.Collections;
using System.Linq;
using com.spring.paohuzi;
using com.spring.paohuzi.socket;
using UnityEngine;
using Xunit;

public class AccountTests
{
    /// <summary>
    /// Shop items 3 and 4 cost 1000 and 9000 gold, and item 2 is already owned. The 9000 price is
    /// the one the unaffordable-head case expects, since it is above the signed-in user's 5000
    /// gold. The 1000 price is the one the purchase test confirms for ShopId 3.
    /// </summary>
    const string Heads = "on GetShop\nreply 0 ShopProperties=[{ShopId: 3, Price: 1000, Description: \"头像\"}, {ShopId: 4, Price: 9000, Description: \"头像\"}]\n"
        + "on GetItems\nreply 0 UserItemProperties=[{ShopId: 2, Count: 1}]\n";

    // Signed in (VIP 1, 5000 gold, avatar 1, owning shop item 2), with the avatar chooser open.
    static Harness HeadPanel()
    {
        var h = new Harness();
        h.Login();
        h.Serve(Heads);
        // Makes sure the GetItems request went out and was answered before the profile and avatar
        // panels are opened.
        Assert.True(h.Printed("[debug] op GetItems 0"), h.Out);
        h.Do("click UI Root/GameLobbyPanel/userInfoButton", "click UI Root/UserInofPanel/headButton");
        return h;
    }

    [Fact]
    public void QQSignInSendsAppIdAndKey()
    {
        // sign-in here goes over HTTP, so the token reaches the callback only after the background
        // request finishes and has to be polled; appid=2 comes from the code under test, not from
        // the test's arguments.
        using var h = new Harness();
        string token = null;
        h.Serve("on SignIn.aspx\nhttp {\"ReturnCode\":0,\"Token\":{\"Id\":\"qq1\"}}");
        h.Get<LoginPanel>("UI Root/LoginPanel").login(AccountType.QQ, "key9", "open1", "okey1", t => token = t);
        Assert.True(h.Until(() => token == "qq1"), h.Out);
        Assert.Contains("HTTP SignIn.aspx appid=2 appkey=key9 openid=open1 openkey=okey1", h.Out);
    }

    [Fact]
    public void RegisterChecksFieldsThenSignsUpAndLogsIn()
    {
        // a CheckUserName ReturnCode of 0 means the name is free and lights spriteName, while 1
        // means it is taken, as the field-check theory shows; the IP input points login at the
        // test server's TCP port, and the logged Login shows the SignUp token tok3 being sent as
        // the password.
        using var h = new Harness();
        h.Serve("on CheckUserName.aspx\nhttp {\"ReturnCode\":0}\non SignUp.aspx\nhttp {\"ReturnCode\":0,\"Token\":{\"Id\":\"tok3\"}}");
        h.Do("type UI Root/LoginPanel/ipInput 127.0.0.1:" + h.server.TcpPort, "click UI Root/LoginPanel/registerButton",
             "type UI Root/registerPanel/userName bob001");
        Assert.True(h.Until(() => h.Find("UI Root/registerPanel/spriteName").activeSelf), h.Out);
        h.Do("type UI Root/registerPanel/passWord pass12");
        Assert.True(h.Find("UI Root/registerPanel/spritePass").activeSelf);
        h.Do("click UI Root/registerPanel submit");
        Assert.True(h.Printed("HTTP SignUp.aspx username=bob001 password=pass12"), h.Out);
        Assert.True(h.Printed("op Login Password=\"tok3\""), h.Out);
        Assert.False(h.Find("UI Root/registerPanel").activeSelf);
    }

    // Rule: register field checks on leaving each field
    [Theory]
    [InlineData("userName", "abc", "用户名不能少于6个字符")]
    [InlineData("userName", "一二三四五六七八九十", "用户名不能超过18个字符")]
    [InlineData("userName", "bob_001", "用户名只能由字母、数字和汉字组成")]
    [InlineData("userName", "张三abc", "该用户名已被注册")]
    [InlineData("passWord", "12345", "密码不能少于6个字符")]
    [InlineData("passWord", "1234567890123456789", "密码不能超过18个字符")]
    [InlineData("passWord", "pass_12", "密码只能由字母和数字组成")]
    public void RegisterChecksEachFieldOnLeaving(string field, string value, string message)
    {
        // each value breaks exactly one rule. "abc" and "12345" are under 6, and the 19-digit
        // password is over 18. "bob_001" and "pass_12" are long enough but contain an underscore.
        // "一二三四五六七八九十" is only 10 chars yet must measure over 18, so the length check does not
        // count plain chars. "张三abc" passes every local check and reaches the server, which
        // answers 1 (taken). Neither check sprite may light up after a failure.
        using var h = new Harness();
        h.Serve("on CheckUserName.aspx\nhttp {\"ReturnCode\":1}");
        h.Do("click UI Root/LoginPanel/registerButton", "type UI Root/registerPanel/" + field + " " + value);
        Assert.True(h.Printed("prompt " + message), h.Out);
        Assert.False(h.Find("UI Root/registerPanel/spriteName").activeSelf);
        Assert.False(h.Find("UI Root/registerPanel/spritePass").activeSelf);
    }

    // change or reset the password, then offer it to the login panel
    [Theory]
    [InlineData("sendRevise", "ChangePassword.aspx Username=alice01 Password=secret1 NewPassword=newpass2", "修改密码成功", "newpass2")]
    [InlineData("sendRest", "RestPhone.aspx Username=alice01 Phone=13812345678 Code=1234 Password=secret1", "重置密码成功", "secret1")]
    public void PasswordChangeOrResetIsOfferedToLogin(string send, string request, string prompt, string saved)
    {
        // the page to script is the request's first word, e.g. ChangePassword.aspx. CheckUserName
        // answers 1 because this panel works on an existing account.
        using var h = new Harness();
        h.Serve("on CheckUserName.aspx\nhttp {\"ReturnCode\":1}\non " + request.Split(' ')[0] + "\nhttp {\"ReturnCode\":0}");
        h.Do("click UI Root/LoginPanel/accountButton", "type UI Root/UserIdManager/userName alice01");
        // the name is typed first, and the test waits for this log line before filling the other
        // fields.
        Assert.True(h.Printed("======33"), h.Out);
        h.Do("type UI Root/UserIdManager/passWord secret1", "type UI Root/UserIdManager/mailPhone 13812345678",
             "type UI Root/UserIdManager/code 1234", "type UI Root/UserIdManager/newPassWord newpass2",
             "click UI Root/UserIdManager " + send);
        Assert.True(h.Printed("HTTP " + request), h.Out);
        Assert.True(h.Printed("prompt " + prompt), h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.Equal("alice01", h.Get<UIInput>("UI Root/LoginPanel/userName").value);
        // a change offers the new password to the login panel, while a reset offers the typed
        // Password field, which RestPhone sends as the password to set.
        Assert.Equal(saved, h.Get<UIInput>("UI Root/LoginPanel/passWord").value);
        Assert.False(h.Find("UI Root/UserIdManager").activeSelf);
    }

    // Rule: each UserIdManager send fixes one failing step (name, password, mail/phone, code), then sends
    [Fact]
    public void UserIdManagerFixesOneStepPerSend()
    {
        // per send, only the first failing check prompts, in NGUI red colour tags. The assertion
        // inside the loop proves the next step's prompt has not shown yet. After the four fixes,
        // AddEmail has still not been sent; only the fifth send carries all four values.
        using var h = new Harness();
        h.Serve("on CheckUserName.aspx\nhttp {\"ReturnCode\":1}\non AddEmail.aspx\nhttp {\"ReturnCode\":0}");
        string[] prompts = { "用户名不能少于6个字符", "密码不能少于6个字符", "请输入正确的邮箱地址或者手机号码。", "请输入验证码" };
        string[] typed = { "userName alice01", "passWord secret1", "mailPhone a@b.com", "code 1234" };
        h.Do("click UI Root/LoginPanel/accountButton");
        for (int i = 0; i < 4; i++)
        {
            h.Do("click UI Root/UserIdManager sendBinding");
            Assert.True(h.Printed("prompt [ff0000]" + prompts[i] + "[-]"), h.Out);
            if (i < 3) Assert.DoesNotContain(prompts[i + 1], h.Out);
            h.Do("type UI Root/UserIdManager/" + typed[i]);
            // the first fix, the user name, is followed by this log line before the loop goes on.
            if (i == 0) Assert.True(h.Printed("======33"), h.Out);
        }
        Assert.DoesNotContain("AddEmail", h.Out);
        h.Do("click UI Root/UserIdManager sendBinding");
        Assert.True(h.Printed("HTTP AddEmail.aspx Username=alice01 Password=secret1 Email=a@b.com Code=1234"), h.Out);
        Assert.True(h.Printed("prompt 恭喜您绑定成功"), h.Out);
        Assert.False(h.Find("UI Root/UserIdManager").activeSelf);
    }

    [Fact]
    public void ForumPostsAndReadsThreads()
    {
        // both forum pages carry the fixed ServerId=15; the post's callback gets the ReturnCode
        // and the read's callback gets the raw JSON text.
        using var h = new Harness();
        var panel = h.Get<LoginPanel>("UI Root/LoginPanel");
        int code = -1;
        string threads = null;
        h.Serve("on NewThread.aspx\nhttp {\"ReturnCode\":0}\non MyThread.aspx\nhttp [{\"Subject\":\"Hi\"}]");
        panel.sendForum("alice01", "secret1", "Hi", "Hello all", c => code = c);
        Assert.True(h.Until(() => code == 0), h.Out);
        Assert.Contains("HTTP NewThread.aspx ServerId=15 Username=alice01 Password=secret1 Subject=Hi Message=Hello all", h.Out);
        panel.getForum("alice01", t => threads = t);
        Assert.True(h.Until(() => threads == "[{\"Subject\":\"Hi\"}]"), h.Out);
        Assert.Contains("HTTP MyThread.aspx ServerId=15 Username=alice01", h.Out);
    }

    [Fact]
    public void ProfileShowsFiguresSendsEditsAndLogsOut()
    {
        using var h = new Harness();
        // the Sex and Count values given at login pick which figure button is lit when the profile
        // opens.
        h.Login("Sex=1 Count=2");
        h.Do("click UI Root/GameLobbyPanel/userInfoButton");
        Assert.True(h.Find("UI Root/UserInofPanel/Button2_0").activeSelf && !h.Find("UI Root/UserInofPanel/Button0_0").activeSelf);
        // closing and reopening the profile without edits must send no SetUser.
        h.Do("click UI Root/UserInofPanel/closeButton", "click UI Root/GameLobbyPanel/userInfoButton");
        Assert.DoesNotContain("op SetUser", h.Out);
        Assert.Equal("Alice", h.Get<UILabel>("UI Root/UserInofPanel/nickNameLabel").text);
        Assert.Equal("5000", h.Get<UILabel>("UI Root/UserInofPanel/moneyLabel").text);
        Assert.Equal("3", h.Get<UILabel>("UI Root/UserInofPanel/gradeLabel").text);
        Assert.Equal("75%", h.Get<UILabel>("UI Root/UserInofPanel/winningLabel").text);
        Assert.Equal("vip_1", h.Get<UISprite>("UI Root/UserInofPanel/VipSprite").spriteName);
        // each edit is sent with its own code byte on close: 2 for sex and 5 for Count.
        h.Do("click UI Root/UserInofPanel setSex0", "click UI Root/UserInofPanel chooseLanguage2", "click UI Root/UserInofPanel/closeButton");
        Assert.True(h.Printed("op SetUser Code=2b:byte Sex=0:int"), h.Out);
        Assert.True(h.Printed("op SetUser Code=5b:byte Count=1:int"), h.Out);
        // logout asks for confirmation first, so LogOut is sent only after the prompt's ok, which
        // returns to the login screen with the lobby and profile hidden.
        h.Do("click UI Root/GameLobbyPanel/userInfoButton", "click UI Root/UserInofPanel evenLogout");
        Assert.True(h.Printed("prompt 确定要注销当前账号吗？"));
        Assert.DoesNotContain("op LogOut", h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Printed("op LogOut"), h.Out);
        Assert.True(h.Find("UI Root/LoginPanel/loginBefore").activeInHierarchy);
        Assert.False(h.Find("UI Root/GameLobbyPanel").activeSelf);
        Assert.False(h.Find("UI Root/UserInofPanel").activeSelf);
    }

    // an owned head is set; a VIP head above the level or an unaffordable one prompts
    [Theory]
    [InlineData("commonGrid/item0", "op SetUser Code=0b:byte Avatar=\"0\":string")]
    [InlineData("vipGrid/item1", "prompt 您的VIP等级不足，无法使用该头像，是否前往商城？")]
    [InlineData("commonGrid/item2", "prompt 商品价格为：9000金币，您的金币不足，是否前往商城？")]
    public void ChoosingAHeadSetsItOrPrompts(string item, string expected)
    {
        // the chooser closes only when a SetUser is sent. When a prompt is expected instead (VIP
        // level too low for a user at VIP 1, or 9000 gold against 5000), it stays open.
        using var h = HeadPanel();
        h.Do("click UI Root/UserInofPanel/ChooseHeadPanel/" + item + " chooseLeft", "click UI Root/UserInofPanel/ChooseHeadPanel sendSetHead");
        Assert.True(h.Printed(expected), h.Out);
        Assert.Equal(expected.StartsWith("op"), !h.Find("UI Root/UserInofPanel/ChooseHeadPanel").activeSelf);
    }

    // an unowned head is bought, then set
    [Fact]
    public void BuyingAHeadSetsItAndRefreshesItems()
    {
        // chooseRight on commonGrid/item1 maps to ShopId 3 at 1000 gold. After ok, the head is
        // bought and set, and GetItems is requested again, making 2 counting the one from
        // HeadPanel.
        using var h = HeadPanel();
        h.Serve("on BuyShop\nreply 0");
        h.Do("click UI Root/UserInofPanel/ChooseHeadPanel/commonGrid/item1 chooseRight", "click UI Root/UserInofPanel/ChooseHeadPanel sendSetHead");
        Assert.True(h.Printed("prompt 是否购买该头像？需要\n1000金币"), h.Out);
        h.Do("click UI Root/promptPanel ok");
        Assert.True(h.Printed("op BuyShop ShopId=3:int"), h.Out);
        Assert.True(h.Printed("op SetUser Code=0b:byte Avatar=\"3\":string"), h.Out);
        Assert.True(h.Until(() => h.Out.Split('\n').Count(l => l == "op GetItems") == 2), h.Out);
        Assert.False(h.Find("UI Root/UserInofPanel/ChooseHeadPanel").activeSelf);
        // With the chooser closed, a shop purchase sets no head.
        h.Serve("on BuyShop\nreply 0");
        // a purchase from the shop panel still refreshes the items (3 GetItems), but with the
        // chooser closed the only SetUser remains the one from the head purchase.
        h.Do("click UI Root/GameLobbyPanel goShop", "click UI Root/ShopPanel/grid/item3 buyShop", "click UI Root/promptPanel ok");
        Assert.True(h.Until(() => h.Out.Split('\n').Count(l => l == "op GetItems") == 3), h.Out);
        Assert.Single(h.Out.Split('\n'), l => l.StartsWith("op SetUser"));
    }

    [Fact]
    public void RequestsWithoutAScreenReachTheServer()
    {
        // these static UserClient calls need no open panel. The nickname edit also carries the
        // logged-in Sex 1 and Avatar "1", and byte arrays are logged as byte[1, 2].
        using var h = new Harness();
        h.Login();
        UserClient.eidtNickName("Bob", 1);
        UserClient.eidtArea("Hunan");
        UserClient.sendToken(new Hashtable { { "token", "dev1" } });
        UserClient.SendMail("hello", "d1");
        UserClient.GetNickName();
        UserClient.createOrder(1, 2);
        UserClient.verifyReceipt("p1", new byte[] { 1, 2 });
        UserClient.notifyOrder(1, 2, "o1");
        // the failure message puts the missing line ahead of the whole log.
        foreach (string line in new[] {
            "op SetUser Code=4b:byte NickName=\"Bob\":string Sex=1:int Avatar=\"1\":string Area=\"0\":string",
            "op SetUser Area=\"Hunan\":string",
            "op SetProperties Properties={\"token\": \"dev1\"}:Hashtable",
            "op SendMail Text=\"hello\":string Data=\"d1\":string",
            "op GetNickName",
            "op CreateOrder PayId=1:int ProductId=2:int",
            "op VerifyReceipt ItemId=\"p1\":string Data=byte[1, 2]:byte[]",
            "op NotifyOrder PayId=1:int ProductId=2:int OrderId=\"o1\":string" })
            Assert.True(h.Printed(line), line + "\n" + h.Out);
    }

    // the stored receipt is sent again after login
    [Fact]
    public void StoredReceiptIsSentAgainAfterLogin()
    {
        // the receipt is stored before login as Base64, e.g. bytes {7, 8} give "Bwg=", and must
        // come back after login decoded as Data=byte[7, 8] with the stored item id p9.
        using var h = new Harness();
        PlayerPrefs.SetString("key_Bill", Convert.ToBase64String(new byte[] { 7, 8 }));
        PlayerPrefs.SetString("key_Billid", "p9");
        h.Login();
        Assert.True(h.Printed("op VerifyReceipt ItemId=\"p9\":string Data=byte[7, 8]:byte[]"), h.Out);
    }
}
