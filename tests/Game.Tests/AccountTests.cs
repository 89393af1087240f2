/*
 * Tests the account side of the game against the in-process server shared through ServerFixture:
 * registration checks, log-in by button, by the Return key and by stored credentials, log-out, the
 * profile and store values, sound settings, and log-in with some components destroyed. Each test
 * drives the freshly composed scene with Do's command lines, then reads the UI through Text,
 * Message and IsOpen and the server's GameState directly, so a UI step and its effect on the
 * server are checked together. Recompose restarts the game with its statics cleared but with the
 * same prefs file and server, which is how the remember-me and sound tests check what survives a
 * start.
 */
using System.IO;
using System.Linq;
using GameServer;
using UnityEngine;
using Xunit;

public class AccountTests : GameTest
{
    public AccountTests(ServerFixture server) : base(server)
    {
    }

    [Fact]
    public void Register_SaysWhichFieldIsWrong_ThenRegistersAndClearsTheFields()
    {
        // With every field empty, the username check is the one that answers, so it runs before
        // the email check.
        Do("call Login/btnRegister Open", "call SubWinRegister RegisterStep1");
        Assert.Equal("Kullanıcı Adı Boş Bırakılamaz!", Message);
        // With only the username filled, the next check reached is the email.
        Do("set SubWinRegister/txtUsername veli", "call SubWinRegister RegisterStep1");
        Assert.Equal("Email Boş Bırakılamaz!", Message);
        // Mismatched passwords (pw1 against pw2) end the attempt with the mismatch message, and
        // the server gets no user with that email.
        Do("set SubWinRegister/txtEmail veli@mail.test", "set SubWinRegister/txtPassword pw1", "set SubWinRegister/txtPasswordAgain pw2", "call SubWinRegister RegisterStep1");
        Assert.Equal("Parololar Uyuşmuyor Kayıt Başarısız", Message);
        Assert.DoesNotContain(Server.State.Users, u => u.Email == "veli@mail.test");

        // Reopening the window keeps the username, email and first password typed before, so only
        // the second password needs setting; the fields are cleared only after a successful
        // registration.
        Do("call Login/btnRegister Open", "set SubWinRegister/txtPasswordAgain pw1", "call SubWinRegister RegisterStep1");
        Assert.True(IsOpen("SubWinSelectRace"));
        // Registration goes on through two more windows: race 2 is picked here, then section 3,
        // and the success message only shows after the section.
        Do("call SubWinRegister SelectRace 2");
        Assert.True(IsOpen("SubWinSelectSection"));
        Do("call SubWinRegister SelectSection 3");

        Assert.Equal("Kayıt Başarılı", Message);
        Assert.Equal("", Text("SubWinRegister/txtUsername"));
        Assert.Equal("", Text("SubWinRegister/txtPasswordAgain"));
        User user = Server.State.Users.Single(u => u.Email == "veli@mail.test");
        Assert.Equal(2, user.Race);
        MapField field = Server.State.MapFields.Single(f => f.Id == VillageOf(user).MapDataId);
        // Section 3 puts the new village on a map field with both coordinates below 50, checked
        // through the field the village points to.
        Assert.True(field.X < 50 && field.Y < 50);
    }

    [Fact]
    public void LogIn_LoadsKeysProfileVillagesAndTroopCosts_AndOpensTheMainWindow()
    {
        // Play registers a fresh user with race 1 and logs in through the login window, so
        // everything below was loaded by that one log-in.
        User user = Play(race: 1);

        Assert.True(LoginHandler.Logged);
        // The client keeps the API key the server issued to this user for its later requests.
        Assert.Equal(user.ApiKey, LoginHandler.Instance.loginData.api_key);
        Assert.True(Commands.Find("Main").activeSelf);
        Assert.False(Commands.Find("Login").activeSelf);
        Assert.Equal(user.Rock.ToString(), Text("Main/Resources/txtRock"));
        Assert.Equal(VillageOf(user).Worker.ToString(), Text("Main/txtWorkerCount"));
        // Race 1 shows the Ottoman main sprite in the first slot.
        Assert.Equal("OttomanMain", Get<UnityEngine.UI.Image>("Main/Slot0").sprite.name);
        Assert.Contains("Audio: plays GameMusic", Log.ToString());
    }

    [Fact]
    public void LogIn_WithAWrongPassword_IsRefusedAndLogged()
    {
        // The account exists with password "secret", and the log-in is then tried with "nope".
        User user = Register("wrongpw", "wrongpw@mail.test", "secret");
        Do("set Login/usernameInput " + user.Email, "set Login/passwordInput nope", "call Login/btnLogin Click");

        Assert.False(LoginHandler.Logged);
        Assert.True(Commands.Find("Login").activeSelf);
        // The server refuses with 401, and the client records it in MessageDispatcher.errorMsg,
        // which ErrorStatus reads.
        Assert.Equal(401, ErrorStatus);
        Assert.Contains("Error: {\"message\"", Log.ToString());
        // The click sound plays even when the log-in is refused.
        Assert.Contains("Audio: plays once Click", Log.ToString());
    }

    [Fact]
    public void EndEdit_LogsInOnlyWithReturnDown()
    {
        User user = Register("endedit", "endedit@mail.test", "secret");
        // EndEdit without the Return key down does not log in, so leaving the field any other way
        // does nothing.
        Do("set Login/usernameInput " + user.Email, "set Login/passwordInput secret", "call Login EndEdit");
        Assert.False(LoginHandler.Logged);

        // With Return held down for the next call, the same EndEdit logs in.
        Do("key Return", "call Login EndEdit");
        Assert.True(LoginHandler.Logged);
    }

    [Fact]
    public void RememberMe_KeepsTheFieldsForTheNextStart_UntilItIsTurnedOff()
    {
        // Toggled with the box on stores the fields, but the password text must not appear
        // anywhere in the prefs file.
        Do("set Login/usernameInput kept@mail.test", "set Login/passwordInput keptpw", "set Login/RememberMe true", "call Login/RememberMe Toggled");
        Assert.DoesNotContain("keptpw", File.ReadAllText(PlayerPrefs.FilePath));
        // Recompose restarts with the same prefs file, so a restored username and a ticked box
        // show the values outlived the start.
        Recompose();
        Assert.Equal("kept@mail.test", Text("Login/usernameInput"));
        Assert.True(Get<UnityEngine.UI.Toggle>("Login/RememberMe").isOn);

        // Turning the box off makes the next start show an empty password and the box unticked.
        Do("set Login/RememberMe false", "call Login/RememberMe Toggled");
        Recompose();
        Assert.Equal("", Text("Login/passwordInput"));
        Assert.False(Get<UnityEngine.UI.Toggle>("Login/RememberMe").isOn);
    }

    [Fact]
    public void ConnectionAndRequestClass_LogInWithTheirCredentialsOnStart()
    {
        // These two fixed emails are the accounts the ConnectionAndRequestClass components log in
        // with at start; the server outlives each test, so they are registered only when the first
        // one is missing.
        if (!Server.State.Users.Any(u => u.Email == "player@mail.example"))
        {
            Register("fixed1", "player@mail.example", "PASSWORD_PLACEHOLDER");
            Register("fixed2", "player@demo.example", "PASSWORD_PLACEHOLDER");
        }
        // The restart runs those start-up log-ins.
        Recompose();

        User demo = Server.State.Users.Single(u => u.Email == "player@demo.example");
        Assert.Contains("Api Key: " + demo.ApiKey, Log.ToString());
        Assert.Contains(Server.State.Users.Single(u => u.Email == "player@mail.example").ApiKey, Log.ToString());
        // One log line, once trimmed, is exactly "200", the status of a start-up request.
        Assert.Contains("200", Log.ToString().Split('\n').Select(l => l.Trim()));

        // The parser has to find api_key even when it comes after api_secret in the body, and it
        // logs the key it found.
        Get<RequestClass>("RequestClass")._vLoginParser("{ \"api_secret\": \"s\", \"api_key\": \"reordered\" }");
        Assert.Contains("Api Key: reordered", Log.ToString());
    }

    [Fact]
    public void LogOut_PlaysLoginMusic_ForgetsTheKeys_AndOpensLogin()
    {
        Play();
        Do("call Main/Logout DoLogout");

        Assert.False(LoginHandler.Logged);
        // Logging out leaves the key as an empty string, not null.
        Assert.Equal("", LoginHandler.Instance.loginData.api_key);
        Assert.True(Commands.Find("Login").activeSelf);
        Assert.False(Commands.Find("Main").activeSelf);
        Assert.Contains("Audio: plays LoginMusic", Log.ToString());
    }

    [Fact]
    public void Profile_ShowsInTheProfileWindowAndTheStore()
    {
        User user = Play(race: 2);
        Do("call Main/btnProfile Open");
        Assert.True(IsOpen("SubWinProfil"));
        Assert.Equal(user.Email, Text("SubWinProfil/valueEmail"));
        Assert.Equal(user.Username, Text("SubWinProfil/valueNameSurname"));
        Assert.Equal("2", Text("SubWinProfil/valueRace"));
        // A user in no clan shows clan rank 0.
        Assert.Equal("0", Text("SubWinProfil/valueClanRank"));

        Do("call SubWinPUS Open");
        // The store shows the diamonds known at log-in, 0 for a new user.
        Assert.Equal("0", Text("SubWinPUS/txtDiamonds"));
        // Change edits the server state under its Sync lock; the client only shows 30 after
        // UpdateProfile fetches the profile again and the store is reopened.
        Change(s => user.Diamond = 30);
        Do("call ProfileHandler UpdateProfile", "call SubWinPUS Open");
        Assert.Equal("30", Text("SubWinPUS/txtDiamonds"));
    }

    [Fact]
    public void LogIn_CallsNoDestroyedComponent()
    {
        // The references are taken before the objects are destroyed, so the test can still read
        // that log-in never wrote to them.
        UI_Resources bar = Get<UI_Resources>("Main/Resources");
        UI_Build_Button barracks = Get<UI_Build_Button>("SubWinBuild/Barracks");
        foreach (string path in new[] { "Main/Resources", "SubWinBuild/Barracks", "VillageHandler", "SoldierHandler", "ClanHandler", "SoundHandler" })
            Object.Destroy(Commands.Find(path));
        Play();

        // The destroyed resource bar and build button keep their empty values, and no destroyed
        // component was asked to start a coroutine or play a sound.
        Assert.Equal("", bar.txtRock.text);
        Assert.Null(barracks.imgBuilding.sprite);
        Assert.DoesNotContain("Coroutine couldn't be started", Log.ToString());
        Assert.DoesNotContain("Can not play", Log.ToString());
    }

    [Fact]
    public void Sound_StartsMuted_TogglesAndKeepsTheVolume()
    {
        AudioSource music = Get<AudioSource>("SoundHandler");
        // A fresh prefs file starts the music muted.
        Assert.Equal(0, music.volume);
        Do("call SoundHandler ToggleSound");
        // Toggling on sets the volume to 0.1 and switches the icon to the Sound sprite.
        Assert.Equal(0.1f, music.volume);
        Assert.Equal("Sound", Get<UnityEngine.UI.Image>("Main/SoundToggle").sprite.name);

        // The prefs file is kept across the restart, so the sound is still on; toggling again
        // mutes it and shows the Muted sprite.
        Recompose();
        Assert.True(Get<SoundHandler>("SoundHandler").SoundOn);
        Do("call SoundHandler ToggleSound");
        Assert.Equal(0, Get<AudioSource>("SoundHandler").volume);
        Assert.Equal("Muted", Get<UnityEngine.UI.Image>("Main/SoundToggle").sprite.name);
    }
}
