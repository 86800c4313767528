// Test harness: a fresh engine and host scene, the stand-in server on free loopback ports, and the console captured.
using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using com.spring.paohuzi.socket;
using Server;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class Harness : IDisposable
{
    public readonly StandInServer server;
    readonly StringBuilder log = new StringBuilder();
    readonly TextWriter savedOut = Console.Out;

    public Harness()
    {
        Console.SetOut(TextWriter.Synchronized(new StringWriter(log)));
        PhotonClient.disConnect();
        Engine.Reset();
        PlayerPrefs.DeleteAll();
        server = new StandInServer(0, 0, Console.Out);
        server.Start();
        Environment.SetEnvironmentVariable("WWW_BASE", "http://127.0.0.1:" + server.HttpPort);
        Commands.realTime = false;
        Scene.Build();
        // Game outlives the engine reset: clear a room id and wait out a press an earlier test left.
        Game.game.myPlayer.RoomId = null;
        Game.game.isReconnect = false;
        while (!Game.game.registerBtn()) Frames(1);
        Frames(31);
    }

    // Everything printed so far: the game's log, prompts, the server's lines.
    public string Out { get { lock (log) return log.ToString(); } }

    public void Do(params string[] commands)
    {
        foreach (string c in commands) Commands.Execute(c);
    }

    public GameObject Find(string path) => Commands.Find(path);

    public T Get<T>(string path) where T : Component => Find(path).GetComponent<T>();

    public void Frames(int n)
    {
        for (int i = 0; i < n; i++) Engine.RunFrame();
    }

    // The operator's script, run on its own thread ("on" lines wait for the client).
    public Task Serve(string script) => Task.Run(() => server.Run(new StringReader(script)));

    // Runs frames (with time for the network) until cond holds; false after about five seconds.
    public bool Until(Func<bool> cond)
    {
        for (int i = 0; i < 500; i++)
        {
            if (cond()) return true;
            Engine.RunFrame();
            Thread.Sleep(10);
        }
        return cond();
    }

    public bool Printed(string text) => Until(() => Out.Contains(text));

    public const string LoginReply = "reply 0 ActorNr=7 NickName=\"Alice\" Money=5000L Avatar=1b Sex=0 Vip=1 Grade=3 Win=3 Fail=1 RewardMoney=\"100,200,300,400,500,600,700\" MEMBER=\"100,200,300\"";

    // Signs in through the login panel and answers the Login with LoginReply (plus extra parameters).
    public void Login(string extra = "")
    {
        Serve("on SignIn.aspx\nhttp {\"ReturnCode\":0,\"Token\":{\"Id\":\"tok1\"}}\non Login\n" + LoginReply + " " + extra + "\n");
        Do("type UI Root/LoginPanel/ipInput 127.0.0.1:" + server.TcpPort,
           "type UI Root/LoginPanel/userName alice01",
           "type UI Root/LoginPanel/passWord secret1",
           "click UI Root/LoginPanel loginOnSubmit");
        Assert.True(Until(() => Game.game.myPlayer.NickName == "Alice" && !Find("UI Root/LoginPanel").activeSelf), Out);
    }

    public void Dispose()
    {
        server.Stop();
        PhotonClient.disConnect();
        Console.SetOut(savedOut);
    }
}
