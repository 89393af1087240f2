// Stands in for the game's server: every endpoint of the contract, each read from or written to GameState.
namespace GameServer;

// Status codes: 400 bad input, 401 no auth, 402 diamonds/billing, 403 not yours or not allowed, 404 none such,
// 409 refused by the state (taken, lacking resources/workers, prerequisite missing, construction running).
public static class Endpoints
{
    const int Max = int.MaxValue;
    static ApiError E(int status, string message) => new(status, message);
    static object Ok(string message) => new { message };
    static object Ref(GameState s, int id) => new { id, name = s.VillageById(id)?.Name ?? "" };
    static object Pos(GameState s, int fieldId) => s.FieldById(fieldId) is var f ? new { id = fieldId, x = f?.X ?? 0, y = f?.Y ?? 0 } : null;
    static object Time(Req r) => new { date = GameState.Fmt(r.Now) };
    static string Fmt(DateTime t) => GameState.Fmt(t);
    static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
    static int Id<T>(List<T> list, Func<T, int> id) => GameState.NextId(list, id);

    // The caller's own village of that id: 404 when there is none, 403 when it is someone else's.
    static Village Own(Req r, string field) => Owned(r, r.Int(field));
    static Village Owned(Req r, int id) => r.S.VillageById(id) is not Village v ? throw E(404, "no such village") : v.UserId == r.User.Id ? v : throw E(403, "not your village");

    // Takes count x cost ([rock, wood, grain, iron, gold(, horse)]) from the user, or refuses.
    static void Pay(User u, int[] cost, long count = 1)
    {
        for (int i = 0; i < cost.Length; i++) if (u.Res(i) < cost[i] * count) throw E(409, "not enough resources");
        for (int i = 0; i < cost.Length; i++) u.Res(i) -= (int)(cost[i] * count);
    }
    static void Diamonds(User u, int price) => u.Diamond -= u.Diamond >= price ? price : throw E(402, $"not enough diamonds: {price} needed, {u.Diamond} held");
    static void Add(User u, int i, long n) => u.Res(i) = (int)Math.Min(Max, u.Res(i) + n);

    static Dictionary<string, object> VillageJson(GameState s, Village v)
    {
        var d = new Dictionary<string, object> { ["id"] = v.Id, ["user_id"] = v.UserId, ["map_data_id"] = v.MapDataId, ["name"] = v.Name, ["worker"] = v.Worker, ["resource_workers"] = s.ResourceWorkers(v) };
        for (int i = 0; i < 10; i++) d["s" + i] = v.Soldiers[i];
        for (int i = 0; i < 11; i++) d["p" + i] = v.Levels[i] > 0 ? v.Buildings[i].ToString() : "";
        for (int i = 0; i < 11; i++) d["l" + i] = v.Levels[i] > 0 ? v.Levels[i].ToString() : "";
        d["map_data"] = Pos(s, v.MapDataId);
        return d;
    }

    static object BuildReq(int type, int level) =>
        new { structures = Rules.Prereq[type], time = Rules.SecondsPerLevel * level, resources = Rules.BuildBase[type].Select(c => c * level).ToArray() };

    // Shared by build and upgrade: no construction running in the village, not past the top level, the prerequisite, payment.
    static object Construct(Req r, Village v, int position, int type, int level)
    {
        if (r.S.Constructions.Any(c => c.VillageId == v.Id)) throw E(409, "a construction is already running in this village");
        if (level > Rules.MaxLevel) throw E(409, "already at the highest level");
        var pre = Rules.Prereq[type];
        if (pre.Length == 2 && v.Level(pre[0]) < pre[1]) throw E(409, $"needs building type {pre[0]} at level {pre[1]}");
        Pay(r.User, Rules.BuildBase[type], level);
        var c = new Construction { Id = Id(r.S.Constructions, x => x.Id), VillageId = v.Id, Position = position, Type = type, Level = level, Finish = r.Now.AddSeconds(Rules.SecondsPerLevel * level) };
        r.S.Constructions.Add(c);
        return new { message = "construction started", finish = Fmt(c.Finish) };
    }

    static object SupportJson(GameState s, Support x)
    {
        var d = new Dictionary<string, object> { ["give_village"] = Ref(s, x.GiveVillageId), ["take_village"] = Ref(s, x.TakeVillageId) };
        for (int i = 0; i < 10; i++) d["s" + i] = x.Soldiers[i];
        return d;
    }

    // Ends the supports between the two villages (the caller owns the taker's or the giver's): the soldiers go back to the giver.
    static object EndSupport(Req r, bool callerIsTaker)
    {
        int give = r.Int("give_village_id"), take = r.Int("take_village_id");
        Owned(r, callerIsTaker ? take : give);
        var list = r.S.Supports.Where(x => x.GiveVillageId == give && x.TakeVillageId == take).ToList();
        if (list.Count == 0) throw E(404, "no such support");
        foreach (var x in list)
        {
            if (r.S.VillageById(give) is Village g) for (int i = 0; i < 10; i++) g.Soldiers[i] += x.Soldiers[i];
            r.S.Supports.Remove(x);
        }
        return Ok("the soldiers went back");
    }

    static object Battles(Req r, bool going)
    {
        var v = Own(r, "village_id");
        var list = r.S.Battles.Where(b => (going ? b.AttackingVillageId : b.DefendingVillageId) == v.Id && b.Finish > r.Now).OrderBy(b => b.Finish);
        return new { build_battles = list.Select(b => new { id = b.Id, attacking_village = Ref(r.S, b.AttackingVillageId), defending_village = Ref(r.S, b.DefendingVillageId), finish = Fmt(b.Finish) }).ToList(), time = Time(r) };
    }

    // detail is filled for a village field (type 6), zeros and "" otherwise; village_circle = 1 + Main level / 10.
    static object FieldJson(GameState s, MapField f, DateTime now)
    {
        var v = f.Type == 6 ? s.Villages.FirstOrDefault(x => x.MapDataId == f.Id) : null;
        var u = v == null ? null : s.UserById(v.UserId);
        return new
        {
            id = f.Id, type = f.Type, x = f.X, y = f.Y, level = f.Level,
            detail = new
            {
                village_id = v?.Id ?? 0, user_id = u?.Id ?? 0, user_race = u?.Race ?? 0, village_circle = v == null ? 0f : 1f + 0.1f * v.Level(4),
                village_count = u == null ? 0 : s.Villages.Count(x => x.UserId == u.Id), village_shield = u != null && now < u.CreatedAt.AddHours(Rules.ShieldHours),
                village_name = v?.Name ?? "", user_name = u?.Username ?? "",
            },
        };
    }

    public static void Map(WebApplication app)
    {
        // ---- account ----
        app.Post("register", r =>
        {
            string username = r.Text("username"), email = r.Text("email"), password = r.Str("password"), name = r.Text("village_name");
            if (string.IsNullOrEmpty(password)) throw E(400, "password is required");
            int race = r.Int("race", 0, 2), zone = r.Int("map_zone", 1, 4);
            if (r.S.Users.Any(u => Same(u.Email, email))) throw E(409, "email is taken");
            if (r.S.Users.Any(u => Same(u.Username, username))) throw E(409, "username is taken");
            var (x, y) = r.S.FreeSpot(zone) ?? throw E(409, "no free field in that zone");
            var user = new User { Id = Id(r.S.Users, u => u.Id), Username = username, Email = email, PasswordHash = GameState.Hash(password), ApiKey = GameState.NewKey(), ApiSecret = GameState.NewSecret(), Race = race, CreatedAt = r.Now, LastCollect = r.Now };
            for (int i = 0; i < 6; i++) user.Res(i) = Rules.StartResources[i];
            r.S.Users.Add(user);
            r.S.CreateVillage(user, x, y, name, Rules.FirstVillageWorkers);
            return Ok("registered");
        }, auth: false);
        app.Post("login", r =>
        {
            string email = r.Str("email")?.Trim(), hash = GameState.Hash(r.Str("password"));
            var u = r.S.Users.FirstOrDefault(x => Same(x.Email, email) && x.PasswordHash == hash) ?? throw E(401, "wrong email or password");
            return "{\"api_key\":\"" + u.ApiKey + "\",\"api_secret\":\"" + u.ApiSecret + "\"}";
        }, auth: false);
        app.Get("user/profile", r => r.User is var u ? new
        {
            id = u.Id, username = u.Username, email = u.Email, race = u.Race, clan_id = u.ClanId, clan_rank = u.ClanRank, attack = u.Attack, defence = u.Defence,
            exp = u.Exp, diamond = u.Diamond, rock = u.Rock, wood = u.Wood, iron = u.Iron, grain = u.Grain, gold = u.Gold, horse = u.Horse,
        } : null);

        // ---- villages and map ----
        app.Get("user/villages", r => new { villages = r.S.VillagesOf(r.User).Select(v => VillageJson(r.S, v)).ToList() });
        app.Get("village/detail/{id}", r => new { village = VillageJson(r.S, Own(r, "id")) });
        app.Get("village/hourly_resources_rate/{id}", r => r.S.Rates(Own(r, "id")) is var (res, horse, worker)
            ? new { horse, worker, resources = new { grain = (float)res[2], gold = (float)res[4], iron = (float)res[3], rock = (float)res[0], wood = (float)res[1] } } : null);
        app.Get("village/requirements", r => new { requirements = Rules.NextVillageCost(r.S.VillagesOf(r.User).Count) });
        app.Post("village/build", r =>
        {
            int x = r.Int("x", 0, 99), y = r.Int("y", 0, 99);
            string name = r.Text("name");
            if (r.S.FieldAt(x, y)?.Type == 6) throw E(409, "that field is a village");
            Pay(r.User, Rules.NextVillageCost(r.S.VillagesOf(r.User).Count));
            return new { message = "village built", village_id = r.S.CreateVillage(r.User, x, y, name, Rules.NewVillageWorkers).Id };
        });
        app.Get("village/search/{name}", r => new
        {
            villages = r.S.Villages.Where(v => (v.Name ?? "").Contains(r.Str("name"), StringComparison.OrdinalIgnoreCase)).OrderBy(v => v.Id)
                .Select(v => new { id = v.Id, name = v.Name, username = r.S.UserById(v.UserId)?.Username ?? "", map_data = Pos(r.S, v.MapDataId) }).ToList(),
        });
        app.Get("village/buildable_soldiers/{id}", r => new { buildable_soldiers = Rules.Buildable(Own(r, "id")) });
        app.Get("mapdata/{x1}/{y1}/{x2}/{y2}", r =>
        {
            int x1 = r.Int("x1"), y1 = r.Int("y1"), x2 = r.Int("x2"), y2 = r.Int("y2");
            var fields = r.S.MapFields.Where(f => f.X >= x1 && f.X <= x2 && f.Y >= y2 && f.Y <= y1).OrderByDescending(f => f.Y).ThenBy(f => f.X);
            return new { map_datas = fields.Select(f => FieldJson(r.S, f, r.Now)).ToList() };
        });

        // ---- soldiers and supports ----
        app.Post("soldier/generate", r =>
        {
            int type = r.Int("soldier_type", 0, 9), total = r.Int("total", 1, Max);
            var v = Own(r, "village_id");
            if (v.Level(Rules.SoldierBuilding[type]) < 1) throw E(409, "this village's buildings don't allow soldier type " + type);
            if (v.Worker < total) throw E(409, "not enough workers");
            Pay(r.User, Rules.SoldierCost[type], total);
            v.Worker -= total;
            v.Soldiers[type] += total;
            return Ok("soldiers trained");
        });
        app.Get("soldier/requirements", r => Enumerable.Range(0, 10).ToDictionary(i => "s" + i, i => Rules.SoldierCost[i]));
        app.Get("soldier/properties", r => new
        {
            soldiers = Rules.SoldierStats.Select((t, i) => new { type = i, attack = t[0], defence = t[1], speed = t[2], capacity = t[3] }).ToList(),
        });
        app.Post("soldier/get_supporting_list", r =>
        {
            int type = r.Int("type", 1, 2);
            var v = Own(r, "village_id");
            return new { supports = r.S.Supports.Where(x => (type == 1 ? x.TakeVillageId : x.GiveVillageId) == v.Id).OrderBy(x => x.Id).Select(x => SupportJson(r.S, x)).ToList() };
        });
        app.Post("soldier/sendback_taked_support", r => EndSupport(r, true));
        app.Post("soldier/back_support", r => EndSupport(r, false));

        // ---- buildings ----
        app.Get("building/requirements/{type}", r => BuildReq(r.Int("type", 0, 13), 1));
        app.Get("building/upgrade_requirements/{village_id}/{position}", r =>
        {
            var v = Own(r, "village_id");
            int p = r.Int("position", 0, 10);
            if (v.Levels[p] == 0) throw E(404, "that slot is empty");
            return v.Levels[p] < Rules.MaxLevel ? BuildReq(v.Buildings[p], v.Levels[p] + 1) : throw E(409, "already at the highest level");
        });
        app.Post("building/build", r =>
        {
            var v = Own(r, "village_id");
            int p = r.Int("position", 0, 10), type = r.Int("type", 0, 13);
            if (v.Levels[p] > 0 || r.S.Constructions.Any(c => c.VillageId == v.Id && c.Position == p)) throw E(409, "that slot is taken");
            if ((type == 12) != (p == 10)) throw E(409, "the wall goes in slot 10, and only the wall");
            if (v.Level(type) > 0 || r.S.Constructions.Any(c => c.VillageId == v.Id && c.Type == type)) throw E(409, "the village already has that building");
            return Construct(r, v, p, type, 1);
        });
        app.Post("building/upgrade", r =>
        {
            var v = Own(r, "village_id");
            int p = r.Int("position", 0, 10);
            return v.Levels[p] > 0 ? Construct(r, v, p, v.Buildings[p], v.Levels[p] + 1) : throw E(404, "that slot is empty");
        });
        app.Get("building/status/{village_id}", r =>
        {
            var v = Own(r, "village_id");
            var list = r.S.Constructions.Where(c => c.VillageId == v.Id).OrderBy(c => c.Finish);
            return new { buildings = list.Select(c => new { position = c.Position, level = c.Level, type = c.Type, finish = Fmt(c.Finish) }).ToList(), time = Time(r) };
        });

        // ---- workers on resource fields ----
        app.Get("resources/workers/{village_id}/{field_id}", r =>
        {
            var v = Own(r, "village_id");
            var f = r.S.FieldById(r.Int("field_id")) ?? throw E(404, "no such field");
            return new { working_workers = r.S.FieldWorkers.Where(w => w.VillageId == v.Id && w.MapDataId == f.Id).Sum(w => w.Total), avaible = v.Worker };
        });
        app.Post("resources/send_worker", r =>
        {
            int total = r.Int("total", 1, Max);
            var v = Own(r, "village_id");
            var f = r.S.FieldById(r.Int("field_id")) ?? throw E(404, "no such field");
            if (f.Type < 1 || f.Type > 5) throw E(409, "not a resource field");
            if (v.Worker < total) throw E(409, "not enough idle workers");
            var w = r.S.FieldWorkers.FirstOrDefault(x => x.VillageId == v.Id && x.MapDataId == f.Id);
            if (w == null) r.S.FieldWorkers.Add(w = new FieldWorker { Id = Id(r.S.FieldWorkers, x => x.Id), VillageId = v.Id, MapDataId = f.Id });
            w.Total += total;
            v.Worker -= total;
            return Ok("workers sent");
        });
        app.Post("resources/back_worker", r =>
        {
            int total = r.Int("total", 1, Max), fieldId = r.Int("field_id");
            var v = Own(r, "village_id");
            var w = r.S.FieldWorkers.FirstOrDefault(x => x.VillageId == v.Id && x.MapDataId == fieldId);
            if (w == null || w.Total < total) throw E(409, "not that many workers there");
            if ((w.Total -= total) == 0) r.S.FieldWorkers.Remove(w);
            v.Worker += total;
            return Ok("workers back");
        });

        // ---- market and store ----
        app.Post("market/trade_gold", r =>
        {
            int gold = r.Int("gold", 1, Max), type = r.Int("type", 0, 3);
            if (r.User.Gold < gold) throw E(409, "not enough gold");
            r.User.Gold -= gold;
            Add(r.User, type, (long)gold * Rules.GoldRate[type]);
            return Ok("traded");
        });
        app.Post("market/trade_horse", r =>
        {
            int horse = r.Int("horse", 1, Max);
            if (r.User.Gold < (long)horse * Rules.HorsePrice) throw E(409, "not enough gold");
            r.User.Gold -= horse * Rules.HorsePrice;
            Add(r.User, 5, horse);
            return Ok("traded");
        });
        app.Get("store/speed_resource/{id}", r =>
        {
            int id = r.Int("id", 0, 6);
            Diamonds(r.User, Rules.SpeedPrice);
            if (id < 6) Add(r.User, id, Rules.SpeedAmount[id]);
            else if (r.S.VillagesOf(r.User).FirstOrDefault() is Village v) v.Worker += Rules.SpeedAmount[6];
            return new { message = "resources added", diamond = r.User.Diamond };
        });
        app.Get("store/upgrade_premium", r =>
        {
            Diamonds(r.User, Rules.PremiumPrice);
            r.User.PremiumUntil = (r.User.PremiumUntil > r.Now ? r.User.PremiumUntil.Value : r.Now).AddDays(Rules.PremiumDays);
            return new { message = "premium until " + Fmt(r.User.PremiumUntil.Value), diamond = r.User.Diamond };
        });
        app.Get("epin/buy_diamond/{epin}", r => throw E(402, "e-pin refused: the stand-in has no billing service"));

        // ---- battles and reports ----
        app.Get("battle/going/{village_id}", r => Battles(r, true));
        app.Get("battle/coming/{village_id}", r => Battles(r, false));
        app.Get("report/list", r =>
        {
            var mine = r.S.VillagesOf(r.User).Select(v => v.Id).ToHashSet();
            var list = r.S.Reports.Where(x => mine.Contains(x.AttackingVillageId) || mine.Contains(x.DefendingVillageId)).OrderByDescending(x => x.CreatedAt).ThenByDescending(x => x.Id);
            return new { reports = list.Select(x => new { id = x.Id, attacking_village = Ref(r.S, x.AttackingVillageId), defending_village = Ref(r.S, x.DefendingVillageId), created_at = Fmt(x.CreatedAt) }).ToList() };
        });
        app.Get("report/detail/{id}", r =>
        {
            int id = r.Int("id");
            var x = r.S.Reports.FirstOrDefault(p => p.Id == id) ?? throw E(404, "no such report");
            if (r.S.VillageById(x.AttackingVillageId)?.UserId != r.User.Id && r.S.VillageById(x.DefendingVillageId)?.UserId != r.User.Id) throw E(403, "not your report");
            return new { id, attacker_race = x.AttackerRace, defender_race = x.DefenderRace, attacker_soldiers = x.AttackerSoldiers, attacker_dead = x.AttackerDead, defender_soldiers = x.DefenderSoldiers, defender_dead = x.DefenderDead };
        });

        // ---- clans: rank 1 member, 2 co-leader, 3 leader ----
        app.Get("clan/detail", r =>
        {
            // In no clan: an empty clan (id 0) with no members.
            var c = r.S.Clans.FirstOrDefault(x => x.Id == r.User.ClanId && r.User.ClanId != 0) ?? new Clan { Name = "", ShortName = "" };
            var members = r.S.Users.Where(u => u.ClanId == c.Id && c.Id != 0).OrderByDescending(u => u.ClanRank).ThenBy(u => u.Id);
            return new
            {
                clan = new { id = c.Id, name = c.Name, short_name = c.ShortName, description = c.Description ?? "" },
                members = members.Select(u => new { id = u.Id, username = u.Username, clan_rank = u.ClanRank }).ToList(),
            };
        });
        app.Post("clan/create", r =>
        {
            string name = r.Text("name"), shortName = r.Text("short_name");
            if (r.User.ClanId != 0) throw E(409, "you are already in a clan");
            if (r.S.Clans.Any(c => Same(c.Name, name) || Same(c.ShortName, shortName))) throw E(409, "that clan name is taken");
            var clan = new Clan { Id = Id(r.S.Clans, c => c.Id), Name = name, ShortName = shortName, Description = r.Str("description")?.Trim() ?? "" };
            r.S.Clans.Add(clan);
            (r.User.ClanId, r.User.ClanRank) = (clan.Id, 3);
            return new { message = "clan created", clan_id = clan.Id };
        });
        app.Post("clan/kick", r =>
        {
            if (r.User.ClanId == 0 || r.User.ClanRank != 3) throw E(403, "only the clan's leader may kick");
            var t = r.S.UserById(r.Int("user_id"));
            if (t == null || t.ClanId != r.User.ClanId) throw E(404, "no such member in your clan");
            if (t == r.User) throw E(400, "the leader cannot kick himself");
            t.ClanId = t.ClanRank = 0;
            return Ok("member kicked");
        });
        app.Post("clan/leave", r =>
        {
            var u = r.User;
            int clanId = u.ClanId != 0 ? u.ClanId : throw E(404, "you are in no clan");
            bool others = r.S.Users.Any(x => x.ClanId == clanId && x != u);
            if (others && u.ClanRank == 3) throw E(409, "a leader cannot leave while members remain");
            u.ClanId = u.ClanRank = 0;
            if (!others) { r.S.Clans.RemoveAll(c => c.Id == clanId); r.S.Invitations.RemoveAll(i => i.ClanId == clanId); }
            return Ok("left the clan");
        });
        app.Get("clan/invitation/list", r => new
        {
            invitations = r.S.Invitations.Where(i => i.UserId == r.User.Id).OrderBy(i => i.Id).Select(i => (i, c: r.S.Clans.FirstOrDefault(c => c.Id == i.ClanId))).Where(p => p.c != null)
                .Select(p => new { id = p.i.Id, clan = new { id = p.c.Id, name = p.c.Name, short_name = p.c.ShortName } }).ToList(),
        });
        app.Post("clan/invitation/send", r =>
        {
            if (r.User.ClanId == 0 || r.User.ClanRank < 2) throw E(403, "only a leader or co-leader may invite");
            var t = r.S.UserById(r.Int("user_id")) ?? throw E(404, "no such user");
            if (t.ClanId != 0) throw E(409, "that user is already in a clan");
            if (r.S.Invitations.Any(i => i.UserId == t.Id && i.ClanId == r.User.ClanId)) throw E(409, "already invited");
            r.S.Invitations.Add(new Invitation { Id = Id(r.S.Invitations, i => i.Id), ClanId = r.User.ClanId, UserId = t.Id, CreatedAt = r.Now });
            return Ok("invitation sent");
        });
        Invitation Invited(Req r) => r.S.Invitations.FirstOrDefault(i => i.UserId == r.User.Id && i.ClanId == r.Int("clan_id")) ?? throw E(404, "no invitation of that clan");
        app.Post("clan/invitation/accept", r =>
        {
            var inv = Invited(r);
            if (r.User.ClanId != 0) throw E(409, "you are already in a clan");
            r.S.Invitations.Remove(inv);
            if (!r.S.Clans.Any(c => c.Id == inv.ClanId)) throw E(404, "that clan is gone");
            (r.User.ClanId, r.User.ClanRank) = (inv.ClanId, 1);
            return Ok("joined the clan");
        });
        app.Post("clan/invitation/reject", r => r.S.Invitations.Remove(Invited(r)) ? Ok("invitation rejected") : null);

        // ---- private messages ----
        app.Get("message/list", r =>
        {
            int me = r.User.Id;
            var talks = r.S.Messages.Where(m => m.SId == me || m.RId == me).GroupBy(m => m.SId == me ? m.RId : m.SId).OrderByDescending(g => g.Max(m => m.Id));
            return new { messages = talks.Select(g => new { user = new { id = g.Key, username = r.S.UserById(g.Key)?.Username ?? "" }, unread = g.Count(m => m.RId == me && !m.Read) }).ToList() };
        });
        app.Get("message/read/{user_id}", r =>
        {
            int me = r.User.Id, other = (r.S.UserById(r.Int("user_id")) ?? throw E(404, "no such user")).Id;
            var talk = r.S.Messages.Where(m => (m.SId == me && m.RId == other) || (m.SId == other && m.RId == me)).OrderBy(m => m.Id).ToList();
            foreach (var m in talk) if (m.RId == me) m.Read = true;
            return new { messages = talk.Select(m => new { id = m.Id, s_id = m.SId, message = m.Message, created_at = Fmt(m.CreatedAt) }).ToList() };
        });
        app.Post("message/send", r =>
        {
            var t = r.S.UserById(r.Int("user_id")) ?? throw E(404, "no such user");
            string text = r.Str("message");
            if (string.IsNullOrWhiteSpace(text)) throw E(400, "message is required");
            if (t == r.User) throw E(400, "cannot message yourself");
            r.S.Messages.Add(new ChatMessage { Id = Id(r.S.Messages, m => m.Id), SId = r.User.Id, RId = t.Id, Message = text, CreatedAt = r.Now });
            return Ok("message sent");
        });
    }
}
