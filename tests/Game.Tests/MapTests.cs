/*
 * Tests the world map and the windows that open from it: sending troops, the attack and defence
 * lists with their timers, battle reports, sectors and their fields, workers on resource fields,
 * player profiles with clan invites, going to coordinates, the edge detector that loads a
 * neighbouring sector, clans and messages. Other registers a second player without logging in,
 * often in the same zone as Play's user so that both villages can be found in the loaded sector;
 * FieldOfPath and FieldPath turn a map coordinate into the scene path of its field under World.
 * Server state is edited through Change, under the GameState's Sync lock, and the tests then make
 * the client load it again before asserting.
 */
using System;
using System.Linq;
using GameServer;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MapTests : GameTest
{
    public MapTests(ServerFixture server) : base(server)
    {
    }

    /// <summary>
    /// Random name and email on every call, because the server and its users are shared by all the
    /// tests; the zone is passed on to registration.
    /// </summary>
    User Other(int zone = 1) => Register("other" + Guid.NewGuid().ToString("N").Substring(0, 8), Guid.NewGuid().ToString("N") + "@mail.test", "secret", zone: zone);

    /// <summary>
    /// Scene path of the field under the user's village; FieldPath throws ArgumentException when no
    /// loaded sector shows that field.
    /// </summary>
    string FieldOfPath(User user) => FieldPath(FieldOf(VillageOf(user)).X, FieldOf(VillageOf(user)).Y);

    MapField ResourceFieldNear(User user)
    {
        MapField home = FieldOf(VillageOf(user));
        // First field of type 1 to 5 that lies less than 8 columns and 7 rows away from the home
        // village; FieldPath throws if it falls outside the loaded sectors.
        return Server.State.MapFields.First(f => f.Type >= 1 && f.Type <= 5 && Math.Abs(f.X - home.X) < 8 && Math.Abs(f.Y - home.Y) < 7);
    }

    [Fact]
    public void SendingTroops_ChecksTheCounts_ThenOpensTheAttackType()
    {
        // Both players are in zone 4, so the target's field can be found in the sector loaded
        // around the player's village.
        User target = Other(zone: 4);
        User user = Play(zone: 4);
        // The server's count of soldier type 0 is set to 5; the send window shows that 5 when it
        // opens.
        Change(s => VillageOf(user).Soldiers[0] = 5);
        Do("call " + FieldOfPath(target) + " Select");
        Assert.True(IsOpen("SubWinPlayerProfile"));
        Assert.Equal(target.Username, Text("SubWinPlayerProfile/txtUsername"));

        Do("call SubWinPlayerProfile SendSoldier");
        Assert.False(IsOpen("SubWinPlayerProfile"));
        Assert.True(IsOpen("SubWinSendTroop"));
        Assert.Equal("5", Text("SubWinSendTroop/Soldier0/soldierCount"));
        // 9 is more than the 5 available, so the count is refused with the wrong-count message and
        // the window stays open.
        Do("set SubWinSendTroop/Soldier0/soldierSent 9", "call SubWinSendTroop SetSoldierCount");
        Assert.Equal("Hatalı Asker Sayısı", Message);
        Assert.True(IsOpen("SubWinSendTroop"));

        Do("set SubWinSendTroop/Soldier0/soldierSent 4", "call SubWinSendTroop SetSoldierCount");
        // The accepted counts are kept as strings per soldier type: 4 of type 0 and 0 of type 1.
        Assert.Equal(new[] { "4", "0" }, AttackHandler.Instance.soldierCounts.Take(2));
        Assert.False(IsOpen("SubWinSendTroop"));
        Assert.True(IsOpen("SubWinAttackType"));
    }

    [Fact]
    public void GoingAndComingAttacks_CountDown_AndReloadAtZero()
    {
        User user = Play();
        User enemy = Other();
        Village mine = VillageOf(user), theirs = VillageOf(enemy);
        // The attack ends 30 s from now and the defence 5 s from now, so their timers start with
        // 00:00:3 and 00:00:0.
        DateTime now = DateTime.Now;
        Change(s =>
        {
            s.Battles.Add(new Battle { Id = GameState.NextId(s.Battles, b => b.Id), AttackingVillageId = mine.Id, DefendingVillageId = theirs.Id, Finish = now.AddSeconds(30) });
            s.Battles.Add(new Battle { Id = GameState.NextId(s.Battles, b => b.Id), AttackingVillageId = theirs.Id, DefendingVillageId = mine.Id, Finish = now.AddSeconds(5) });
        });
        Do("call Main/btnAttacks Click", "call Main/btnDefences Click");
        Assert.Equal(mine.Name, Text("SubWin_AttackList/List/0/txtAttacker"));
        Assert.StartsWith("00:00:3", Text("SubWin_AttackList/List/0/txtFinish"));
        Assert.Equal(theirs.Name, Text("SubWinDefenceList/List/0/txtAttacker"));
        Assert.StartsWith("00:00:0", Text("SubWinDefenceList/List/0/txtFinish"));

        // The server clock jumps 60 s ahead so both battles are over on the server, and the gold
        // is changed so a reload can be seen.
        Change(s => { s.Clock = () => DateTime.Now.AddSeconds(60); user.Gold = 321; });
        try
        {
            // After 12 s the 5 s defence timer has reached zero and reloaded: the defence list is
            // empty and the gold shows 321, while the attack, still about 18 s from zero, stays
            // listed.
            Do("wait 12");
            Assert.Equal(0, Commands.Find("SubWinDefenceList/List").transform.childCount);
            Assert.Equal(1, Commands.Find("SubWin_AttackList/List").transform.childCount);
            Assert.Equal("321", Text("Main/Resources/txtGold"));
            // After 30 more seconds the attack timer also reaches zero, and its reload empties the
            // attack list.
            Do("wait 30");
            Assert.Equal(0, Commands.Find("SubWin_AttackList/List").transform.childCount);
        }
        finally
        {
            // The clock is restored in finally because the same GameState serves every later test.
            Change(s => s.Clock = () => DateTime.Now);
        }
    }

    [Fact]
    public void Reports_AreListed_AndOpenWithASoldierRowPerType()
    {
        User user = Play();
        User enemy = Other();
        // A fixed creation time, so the listed date can be compared with ToShortDateString in the
        // same culture.
        DateTime created = new DateTime(2026, 1, 2, 12, 0, 0);
        Change(s => s.Reports.Add(new Report
        {
            Id = GameState.NextId(s.Reports, r => r.Id), AttackingVillageId = VillageOf(enemy).Id, DefendingVillageId = VillageOf(user).Id, AttackerRace = 2, CreatedAt = created,
            AttackerSoldiers = new[] { 0, 6, 0, 0, 0, 0, 0, 0, 0, 0 }, AttackerDead = new[] { 0, 6, 0, 0, 0, 0, 0, 0, 0, 0 },
            DefenderSoldiers = new[] { 12, 0, 0, 0, 0, 0, 0, 0, 0, 0 }, DefenderDead = new[] { 2, 0, 0, 0, 0, 0, 0, 0, 0, 0 },
        }));
        Do("call Main/btnReports Open");
        Assert.Equal(VillageOf(enemy).Name, Text("SubWinReportList/List/0/txtAttacker"));
        Assert.Equal(created.ToShortDateString(), Text("SubWinReportList/List/0/txtDate"));

        Do("call SubWinReportList/List/0 GetDetail");
        Assert.True(IsOpen("ReportDetail"));
        // One row per soldier type: the report arrays have 10 entries, so 10 rows.
        Assert.Equal(10, Commands.Find("ReportDetail/Attacker").transform.childCount);
        Assert.Equal("6", Text("ReportDetail/Attacker/1/txtDead"));
        // Attacker race 2 picks the Mongol soldier sprites; row 1 uses the type-1 sprite.
        Assert.Equal("MongolSoldier1", Get<Image>("ReportDetail/Attacker/1/imgSoldier").sprite.name);
        Assert.Equal("12", Text("ReportDetail/Defender/0/txtTotal"));
        Assert.Equal("2", Text("ReportDetail/Defender/0/txtDead"));
    }

    [Fact]
    public void Map_ShowsTheSectorAroundTheVillage_WithPlayersShieldsAndLevels()
    {
        User user = Play(race: 1, zone: 3);
        // After log-in only the sector around the village is loaded.
        Assert.Equal(1, Commands.Find("World").transform.childCount);
        // Race 1 gives the Ottoman village sprite, and the own village gets Shield and Circle
        // children.
        Assert.Equal("OttomanVillage0", Get<SpriteRenderer>(FieldOfPath(user)).sprite.name);
        Assert.Equal("Shield", Get<SpriteRenderer>(FieldOfPath(user) + "/Shield(Clone)").sprite.name);
        Assert.Equal("Circle", Get<SpriteRenderer>(FieldOfPath(user) + "/Circle(Clone)").sprite.name);
        // The overlay labels the village with the username followed by "(1)".
        Assert.Contains(user.Username + " (1)", Commands.Find("Overlay").GetComponentsInChildren<Text>().Select(t => t.text));

        MapField field = ResourceFieldNear(user);
        string path = FieldPath(field.X, field.Y);
        // The sprite name is the FieldType name plus a tier from the level: below 5 gives 0, 5 to
        // 7 gives 1, 8 and above gives 2; a level-6 field ends in 1.
        Assert.Equal(Enum.GetName(typeof(Field.FieldType), field.Type) + (field.Level < 5 ? 0 : field.Level < 8 ? 1 : 2), Get<SpriteRenderer>(path).sprite.name);
        Assert.Equal("Level" + field.Level, Get<SpriteRenderer>(path + "/Level(Clone)").sprite.name);

        // Setting the sector to the position it already has lays it out again, and the overlay
        // must still hold only one label for the player.
        Do("call World/0 SetPosition " + Get<Sector>("World/0").GetX() + " " + Get<Sector>("World/0").GetY());
        Assert.Single(Commands.Find("Overlay").GetComponentsInChildren<Text>(), t => t.text == user.Username + " (1)");
    }

    [Fact]
    public void ResourceField_WorkersAreSentAndTakenBack_OnlyInPositiveCounts()
    {
        User user = Play(zone: 3);
        MapField field = ResourceFieldNear(user);
        string path = FieldPath(field.X, field.Y);
        // Clicking a resource field opens its profile with its level and the 20 workers a new
        // village has free.
        Do("call " + path + " OnMouseDown");
        Assert.True(IsOpen("SubWinFieldProfile"));
        Assert.Equal("SEVİYE " + field.Level, Text("SubWinFieldProfile/txtLevel"));
        Assert.Equal("20", Text("SubWinFieldProfile/txtAvaible"));

        // Sending 5 of the 20 closes the window and leaves 15 in the village.
        Do("set SubWinFieldProfile/txtWorkerCount 5", "call SubWinFieldProfile SendWorker");
        Assert.False(IsOpen("SubWinFieldProfile"));
        Assert.Equal("15", Text("Main/txtWorkerCount"));
        // Taking 2 back leaves 3 on the field and 17 in the village.
        Do("call " + path + " OnMouseDown", "set SubWinFieldProfile/txtWorkerCount 2", "call SubWinFieldProfile BackWorker");
        Assert.Equal(3, Server.State.FieldWorkers.Single(w => w.VillageId == VillageOf(user).Id).Total);
        Assert.Equal(17, VillageOf(user).Worker);

        // A count of 0 is refused: the window stays open and the village keeps 17.
        Do("call " + path + " OnMouseDown", "set SubWinFieldProfile/txtWorkerCount 0", "call SubWinFieldProfile SendWorker");
        Assert.True(IsOpen("SubWinFieldProfile"));
        Assert.Equal(17, VillageOf(user).Worker);
    }

    [Fact]
    public void PlayerProfile_OffersTheInviteToAdminsAndLeaders_NotOnTheirOwnVillage()
    {
        User target = Other(zone: 4);
        User user = Play(zone: 4);
        Do("call " + FieldOfPath(target) + " Select");
        // A player in no clan gets no invite button.
        Assert.False(Commands.Find("SubWinPlayerProfile/btnInvite").activeSelf);

        Change(s =>
        {
            // The user becomes admin of a new clan on the server; UpdateProfile fetches the new
            // rank before the field is selected again.
            s.Clans.Add(new Clan { Id = GameState.NextId(s.Clans, c => c.Id), Name = "Clan" + user.Id, ShortName = "C" + user.Id });
            user.ClanId = s.Clans.Last().Id;
            user.ClanRank = (int)ClanRanks.Admin;
        });
        Do("call ProfileHandler UpdateProfile", "call " + FieldOfPath(target) + " Select");
        Assert.True(Commands.Find("SubWinPlayerProfile/btnInvite").activeSelf);
        Do("call SubWinPlayerProfile SendClanInvite");
        Assert.Contains(Server.State.Invitations, i => i.UserId == target.Id && i.ClanId == user.ClanId);

        // On the player's own village the invite button stays hidden even for an admin.
        Do("call " + FieldOfPath(user) + " Select");
        Assert.False(Commands.Find("SubWinPlayerProfile/btnInvite").activeSelf);
    }

    [Fact]
    public void GotoXY_RefusesEmptyCoordinates_AndLaysTheMapOutThere()
    {
        Play();
        // Opening window 21 shows SubWin_GotoXY; Goto with empty coordinates gives the coordinate
        // error and closes the window.
        Do("call SubWindowManager Open 21", "call SubWin_GotoXY Goto");
        Assert.Equal("Koordinat Değeri Hatalı", Message);
        Assert.False(IsOpen("SubWin_GotoXY"));

        Do("call SubWindowManager Open 21", "set SubWin_GotoXY/txtX 30", "set SubWin_GotoXY/txtY 40", "call SubWin_GotoXY Goto");
        Sector sector = Get<Sector>("World/0");
        Assert.Equal(1, Commands.Find("World").transform.childCount);
        // The sector is laid out around the target: 22 = 30 − 8 and 47 = 40 + 7, so it spans x 22
        // to 39 and y 47 down to 33 in FieldPath's 18 by 15 layout.
        Assert.Equal((22, 47), (sector.GetX(), sector.GetY()));
        // Field 269 is the last of the 270: row 14, column 17, so (22 + 17, 47 − 14) = (39, 33).
        Assert.Equal((39, 33), (Get<Field>("World/0/269").GetX(), Get<Field>("World/0/269").GetY()));
        // The camera is centred on the requested coordinates.
        Assert.Equal(new Vector2(30, 40), (Vector2)Camera.main.transform.position);
    }

    [Fact]
    public void Detector_AsksForTheSectorBeyondTheEdge_OnlyWhileNoneIsThere()
    {
        Play();
        // By the same offsets the sector has its origin at (42, 57), so it spans x 42 to 59.
        Do("call WorldMapHandler GotoPos 50 50");
        // With the camera at x 59.5, near the right edge, the detector asks for the neighbouring
        // sector within the 0.1 s wait.
        Camera.main.transform.position = new Vector3(59.5f, 50, -10);
        Do("wait 0.1");
        Assert.Equal(2, Commands.Find("World").transform.childCount);
        // The new sector starts at x 60, right after 59, on the same row origin 57.
        Assert.Equal((60, 57), (Get<Sector>("World/1").GetX(), Get<Sector>("World/1").GetY()));

        // Leaving the edge and coming back must not load another sector, because the one beyond
        // the edge is already there.
        Camera.main.transform.position = new Vector3(50, 50, -10);
        Do("wait 0.1");
        Camera.main.transform.position = new Vector3(59.5f, 50, -10);
        Do("wait 0.1");
        Assert.Equal(2, Commands.Find("World").transform.childCount);
    }

    [Fact]
    public void Clan_InvitationRefused_ClanCreatedShownAndLeft()
    {
        // The user is registered but not logged in while the clan and invitation are set up, so
        // the log-in loads them.
        User user = Other();
        Change(s =>
        {
            s.Clans.Add(new Clan { Id = GameState.NextId(s.Clans, c => c.Id), Name = "Old" + user.Id, ShortName = "O" + user.Id });
            s.Invitations.Add(new Invitation { Id = GameState.NextId(s.Invitations, i => i.Id), ClanId = s.Clans.Last().Id, UserId = user.Id });
        });
        LogIn(user);
        Do("call Main/btnClan Click", "call SubWin_Clan/btnInvitations Click");
        Assert.True(IsOpen("SubWin_Invite"));
        Assert.Equal("Old" + user.Id + " (O" + user.Id + ")", Text("SubWin_Invite/Invitations/0/txtClan"));
        // Refusing removes the row and the invitation on the server.
        Do("call SubWin_Invite/Invitations/0 Refuse");
        Assert.Equal(0, Commands.Find("SubWin_Invite/Invitations").transform.childCount);
        Assert.DoesNotContain(Server.State.Invitations, i => i.UserId == user.Id);

        // Creating a clan makes the user its leader; the clan window then shows the name with the
        // short name in brackets and no space, unlike the invite list.
        Do("call Main/btnClan Click", "call SubWin_Clan/btnCreateClan Click", "set SubWin_CreateClan/txtClanName Hawks" + user.Id, "set SubWin_CreateClan/txtClanshort H" + user.Id,
            "set SubWin_CreateClan/txtClanDesc Birlik", "call SubWin_CreateClan CreateClan", "call Main/btnClan Click");
        Assert.Equal((int)ClanRanks.Leader, user.ClanRank);
        Assert.Equal("Hawks" + user.Id + "(H" + user.Id + ")", Text("SubWin_Clan/txtClanName"));
        Assert.Equal("Birlik", Text("SubWin_Clan/txtClanDescription"));
        Assert.True(Get<Button>("SubWin_Clan/btnKick").interactable);
        Assert.Equal(user.Username, Text("SubWin_Clan/Members/0/Name"));
        // The leader's own member row has no kick button, though the window's kick button is
        // usable.
        Assert.False(Commands.Find("SubWin_Clan/Members/0/btnKick").activeSelf);

        // Exit opens a leave panel, and confirming through ClanLeavePrompt's Kick takes the user
        // out: clan id 0, window closed, name and member list empty.
        Do("call SubWin_Clan/btnExit Click");
        Assert.True(Commands.Find("SubWin_Clan/LeavePanel").activeSelf);
        Do("call SubWin_Clan/ClanLeavePrompt Kick");
        Assert.Equal(0, user.ClanId);
        Assert.False(IsOpen("SubWin_Clan"));
        Assert.Equal("", ClanHandler.Instance.GetClanName());
        Assert.Equal(0, Commands.Find("SubWin_Clan/Members").transform.childCount);
    }

    [Fact]
    public void Clan_InvitationAccepted_ThenTheLeaderKicksTheMember()
    {
        User member = Other();
        User leader = Play();
        Change(s =>
        {
            s.Clans.Add(new Clan { Id = GameState.NextId(s.Clans, c => c.Id), Name = "Wolves" + leader.Id, ShortName = "W" + leader.Id });
            leader.ClanId = s.Clans.Last().Id;
            leader.ClanRank = (int)ClanRanks.Leader;
        });
        // The search item is given the member's name and id, then sends the invite, after which
        // the item is gone and Find throws ArgumentException.
        Do("call SubWin_Invite/UserSearchItem SetUser " + member.Username + " " + member.Id, "call SubWin_Invite/UserSearchItem Invite");
        Assert.Throws<ArgumentException>(() => Commands.Find("SubWin_Invite/UserSearchItem"));

        Do("call Main/Logout DoLogout");
        // Logged in as the member, the invitation is the first row of the invite window.
        LogIn(member);
        Do("call SubWin_Invite/Invitations/0 Accept");
        Assert.Equal(leader.ClanId, member.ClanId);

        Do("call Main/Logout DoLogout");
        LogIn(leader);
        // The leader is member row 0 and the new member row 1.
        Assert.Equal(member.Username, Text("SubWin_Clan/Members/1/Name"));
        Do("call SubWin_Clan/Members/1 KickFromClan");
        // The confirmation puts the username in upper case before the fixed question.
        Assert.Equal(member.Username.ToUpper() + " BİRLİKTEN ÇIKARILACAK ONAYLIYOR MUSUNUZ?", Text("SubWin_Clan/ClanPrompt/msg"));
        Do("call SubWin_Clan/ClanPrompt Kick");
        // Confirming takes the member out and leaves only the leader listed.
        Assert.Equal(0, member.ClanId);
        Assert.Equal(1, Commands.Find("SubWin_Clan/Members").transform.childCount);
    }

    [Fact]
    public void Messages_AreListedReadAndAnswered_EntryOnReturnOnly()
    {
        User other = Other();
        User user = Play();
        // A message from the other player to the user is put on the server before the list is
        // opened.
        Change(s => s.Messages.Add(new ChatMessage { Id = GameState.NextId(s.Messages, m => m.Id), SId = other.Id, RId = user.Id, Message = "Merhaba!", CreatedAt = DateTime.Now }));
        Do("call Main/btnMessages Click");
        // The sender is shown with a count in brackets, 1 here.
        Assert.Equal(other.Username + " (1)", Text("SubWinMessages/List/0/txtSender"));

        Do("call SubWinMessages/List/0 ReadMessage");
        Assert.True(IsOpen("SubWinMessage"));
        // A message from someone else uses the OtherMessage prefab and an own message the
        // MyMessage prefab.
        Assert.Equal("OtherMessage(Clone)", Commands.Find("SubWinMessage/List/0").name);
        Assert.Equal("Merhaba!", Text("SubWinMessage/List/0/contentText"));

        Do("set SubWinMessage/txtEntry selam", "call SubWinMessage SendEntry");
        Assert.Equal("MyMessage(Clone)", Commands.Find("SubWinMessage/List/1").name);
        Assert.Equal("selam", Text("SubWinMessage/List/1/contentText"));

        // OnEnd without Return down sends nothing, so the list still has two rows.
        Do("set SubWinMessage/txtEntry ikinci", "call SubWinMessage/txtEntry OnEnd");
        Assert.Equal(2, Commands.Find("SubWinMessage/List").transform.childCount);
        // With Return down, OnEnd sends the text, clears the entry and the server stores the
        // message.
        Do("key Return", "call SubWinMessage/txtEntry OnEnd");
        Assert.Equal("", Text("SubWinMessage/txtEntry"));
        Assert.Equal("ikinci", Text("SubWinMessage/List/2/contentText"));
        Assert.Contains(Server.State.Messages, m => m.SId == user.Id && m.RId == other.Id && m.Message == "ikinci");
    }
}
