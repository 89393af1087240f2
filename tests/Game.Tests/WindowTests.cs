/*
 * Tests how the client's windows switch and how the screen keeps its data fresh, using the same
 * command strings and server access as the other game tests. The switch button flips between the
 * map and the village screen and relabels itself, and sub-windows replace each other except for
 * the message box. The last test checks timed and pause/resume reloads of the profile and
 * construction status.
 */
using GameServer;
using Xunit;

public class WindowTests : GameTest
{
    public WindowTests(ServerFixture server) : base(server)
    {
    }

    [Fact]
    public void SwitchButtonAndWindowOpener_ShowOneWindowAtATime()
    {
        Do("call WindowManager Open 1", "call SwitchButton Click");
        Assert.True(Commands.Find("Map").activeSelf);
        Assert.False(Commands.Find("Main").activeSelf);
        // The button shows the label of the screen it would switch back to.
        Assert.Equal("KÖY", Text("SwitchButton/Text"));

        Do("call SwitchButton Click");
        Assert.True(Commands.Find("Main").activeSelf);
        Assert.Equal("HARİTA", Text("SwitchButton/Text"));

        Do("call WindowManager Open 2", "call Map/btnVillage Open");
        Assert.True(Commands.Find("Main").activeSelf);
        Assert.False(Commands.Find("Map").activeSelf);
    }

    [Fact]
    public void SubWindows_OneAtATime_TheMessageBoxOverThem_CloseClearsTheFocus()
    {
        Do("call WindowManager Open 1", "call Main/btnMarket Click");
        Assert.True(IsOpen("WinMarket"));
        // An open sub-window brings up the Focus object.
        Assert.True(Commands.Find("Focus").activeSelf);
        Do("call Main/btnProfile Click");
        Assert.True(IsOpen("SubWinProfil"));
        Assert.False(IsOpen("WinMarket"));

        Do("call SubWindowManager Open 11");
        Assert.True(IsOpen("SubWin_MsgBox"));
        Do("call SubWindowManager CloseActiveWindow");
        Assert.False(IsOpen("SubWinProfil"));
        // Closing the active window leaves the message box open and removes the focus.
        Assert.True(IsOpen("SubWin_MsgBox"));
        Assert.False(Commands.Find("Focus").activeSelf);

        Do("call Main/btnMarket Click", "call WinMarket Hide");
        Assert.False(IsOpen("WinMarket"));
        // Hide closes the market but, unlike CloseActiveWindow, leaves the focus active.
        Assert.True(Commands.Find("Focus").activeSelf);
    }

    [Fact]
    public void Refresher_ReloadsTheProfileOnlyWhileLoggedIn_GameManagerOnResume()
    {
        // Before any login, a 31 second wait produces no error status.
        Do("wait 31");
        Assert.Equal(0, ErrorStatus);

        User user = Play();
        Change(s => user.Gold = 777);
        Do("wait 31");
        Assert.Equal("777", Text("Main/Resources/txtGold"));

        Change(s =>
        {
            user.Gold = 555;
            s.Constructions.Add(new Construction { Id = GameState.NextId(s.Constructions, c => c.Id), VillageId = VillageOf(user).Id, Position = 3, Type = 3, Level = 1, Finish = s.Now().AddSeconds(30) });
        });
        // Pausing and resuming reloads both the gold and the construction added above, without any
        // wait.
        Do("pause", "resume");
        Assert.Equal("555", Text("Main/Resources/txtGold"));
        Assert.Equal("Farm", Text("Main/BuildingStatus/Box/txtBuilding"));
    }
}
