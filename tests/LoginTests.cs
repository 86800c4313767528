using Xunit;

public class LoginTests
{
    [Fact]
    public void LoginFillsThePlayerAndOpensTheLobby()
    {
        using var h = new Harness();
        h.Login();
        Assert.True(h.Printed("op Login Password=\"tok1\":string ItemId=6:int ItemId2=4:int"));
        Assert.Equal("Alice", h.Get<UILabel>("UI Root/LoginPanel/nickNameLabel").text);
        Assert.Equal("5000", h.Get<UILabel>("UI Root/LoginPanel/moneyLabel").text);
        Assert.True(h.Find("UI Root/GameLobbyPanel").activeSelf);
    }
}
