using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using GameServer;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The server stand-in, started in-process on a free loopback port, shared by all the tests.
/// </summary>
public sealed class ServerFixture : IDisposable
{
    public readonly WebApplication App = Server.Build(new[] { "--urls", "http://127.0.0.1:0" });
    public readonly GameState State;
    public readonly string Url;

    public ServerFixture()
    {
        App.StartAsync().GetAwaiter().GetResult();
        State = App.Services.GetRequiredService<GameState>();
        Url = App.Urls.First() + "/api/v1/";
    }

    public void Dispose() => App.StopAsync().GetAwaiter().GetResult();
}

[CollectionDefinition("game")]
public class GameCollection : ICollectionFixture<ServerFixture>
{
}

/// <summary>
/// Each test gets a new scene, composed as host/ composes it, and drives it with the player's commands.
/// </summary>
[Collection("game")]
public abstract class GameTest : IDisposable
{
    static int players;
    protected readonly ServerFixture Server;
    protected readonly StringWriter Log = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly string prefs = Path.GetTempFileName();

    protected GameTest(ServerFixture server)
    {
        Server = server;
        Console.SetOut(Log);
        Recompose();
    }

    public void Dispose()
    {
        EngineLoop.Reset();
        Console.SetOut(console);
        File.Delete(prefs);
    }

    /// <summary>
    /// A new start of the game: the game's statics cleared (a new process would have them so), the scene composed again.
    /// </summary>
    protected void Recompose()
    {
        EngineLoop.Reset();
        foreach (FieldInfo field in typeof(LoginHandler).Assembly.GetTypes().SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic)))
        {
            if (!field.IsLiteral && !field.IsInitOnly)
                field.SetValue(null, null);
        }
        cfgConnection.Connection = Server.Url;
        PlayerPrefs.FilePath = prefs;
        Scene.Compose();
        EngineLoop.RunUntilIdle();
    }

    protected static void Do(params string[] lines)
    {
        foreach (string line in lines)
            Commands.Run(line);
    }

    protected static T Get<T>(string path) => Commands.Find(path).GetComponent<T>();
    protected static string Text(string path) => Get<Text>(path)?.text ?? Get<InputField>(path).text;
    protected static bool IsOpen(string path) => Get<Animator>(path).GetBool("Visible");
    protected static string Message => SubWin_MsgBox.Instance.txtMessage.text;
    protected static int ErrorStatus => MessageDispatcher.errorMsg == null ? 0 : MessageDispatcher.errorMsg.status_code;

    protected void Change(Action<GameState> change)
    {
        lock (Server.State.Sync)
            change(Server.State);
    }

    /// <summary>
    /// Registers a player through the server's own register call.
    /// </summary>
    protected User Register(string name, string email, string password, int race = 0, int zone = 1)
    {
        using HttpClient http = new HttpClient();
        var form = new Dictionary<string, string> { ["username"] = name, ["email"] = email, ["password"] = password, ["race"] = race.ToString(), ["village_name"] = name + " Köyü", ["map_zone"] = zone.ToString() };
        http.PostAsync(Server.Url + "register", new FormUrlEncodedContent(form)).GetAwaiter().GetResult().EnsureSuccessStatusCode();
        return Server.State.Users.Single(u => u.Email == email);
    }

    /// <summary>
    /// A new player, registered and logged in through the login window.
    /// </summary>
    protected User Play(int race = 0, int zone = 1)
    {
        string name = "player" + ++players + "_" + Guid.NewGuid().ToString("N").Substring(0, 6);
        User user = Register(name, name + "@mail.test", "secret", race, zone);
        LogIn(user);
        return user;
    }

    protected static void LogIn(User user)
    {
        Do("set Login/usernameInput " + user.Email, "set Login/passwordInput secret", "call Login Login");
    }

    protected Village VillageOf(User user) => Server.State.Villages.First(v => v.UserId == user.Id);
    protected MapField FieldOf(Village village) => Server.State.FieldById(village.MapDataId);

    /// <summary>
    /// The path of the map field at those coordinates in the sectors shown.
    /// </summary>
    protected static string FieldPath(int x, int y)
    {
        Transform[] sectors = Enumerable.Range(0, Commands.Find("World").transform.childCount).Select(Commands.Find("World").transform.GetChild).ToArray();
        for (int i = 0; i < sectors.Length; i++)
        {
            Sector sector = sectors[i].GetComponent<Sector>();
            if (x >= sector.GetX() && x < sector.GetX() + 18 && y <= sector.GetY() && y > sector.GetY() - 15)
                return "World/" + i + "/" + ((sector.GetY() - y) * 18 + x - sector.GetX());
        }
        throw new ArgumentException("no field shown at " + x + "|" + y);
    }
}
