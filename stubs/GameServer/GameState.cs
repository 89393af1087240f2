// Stands in for the game's server: the in-memory state (also the --seed format) and the game's rules.
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace GameServer;

// Resource arrays are in the contract's order: 0 rock, 1 wood, 2 grain, 3 iron, 4 gold (5 horse).
public class User
{
    public int Id;
    public string Username, Email, PasswordHash, ApiKey, ApiSecret;
    public int Race, ClanId, ClanRank, Attack, Defence, Exp, Diamond;
    public int Rock, Wood, Grain, Iron, Gold, Horse;
    public DateTime CreatedAt, LastCollect;
    public DateTime? PremiumUntil;

    public ref int Res(int i)
    {
        switch (i) { case 0: return ref Rock; case 1: return ref Wood; case 2: return ref Grain; case 3: return ref Iron; case 4: return ref Gold; default: return ref Horse; }
    }
}

public class Village
{
    public int Id, UserId, MapDataId, Worker;
    public string Name;
    public int[] Soldiers = new int[10];                         // s0..s9
    public int[] Buildings = { 4, -1, -1, -1, -1, -1, -1, -1, -1, -1, -1 }; // type per slot 0-10, -1 empty
    public int[] Levels = new int[11];                           // level per slot, 0 empty
    public DateTime CreatedAt;

    public int Level(int type)
    {
        for (int i = 0; i < 11; i++) if (Buildings[i] == type && Levels[i] > 0) return Levels[i];
        return 0;
    }
}

public class MapField { public int Id, X, Y, Type, Level; }
public class Construction { public int Id, VillageId, Position, Type, Level; public DateTime Finish; }
public class FieldWorker { public int Id, VillageId, MapDataId, Total; }
public class Support { public int Id, GiveVillageId, TakeVillageId; public int[] Soldiers = new int[10]; }
public class Battle { public int Id, AttackingVillageId, DefendingVillageId; public int[] Soldiers = new int[10]; public DateTime Finish; }
public class Report
{
    public int Id, AttackingVillageId, DefendingVillageId, AttackerRace, DefenderRace;
    public int[] AttackerSoldiers = new int[10], AttackerDead = new int[10], DefenderSoldiers = new int[10], DefenderDead = new int[10];
    public DateTime CreatedAt;
}
public class Clan { public int Id; public string Name, ShortName, Description = ""; }
public class Invitation { public int Id, ClanId, UserId; public DateTime CreatedAt; }
public class ChatMessage { public int Id, SId, RId; public string Message; public bool Read; public DateTime CreatedAt; }

// The game's rules, one table or constant each.
public static class Rules
{
    static int[][] T(string rows) => rows.Split(';').Select(r => r.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Select(int.Parse).ToArray()).ToArray();

    // A new user: these resources [rock, wood, grain, iron, gold, horse], 0 diamonds, a village with Main
    // level 1 in slot 0 and 20 idle workers. A later village (village/build) starts with 10 workers.
    public static readonly int[] StartResources = { 1000, 1000, 1000, 500, 500, 0 };
    public const int FirstVillageWorkers = 20, NewVillageWorkers = 10;

    // The next village costs N x [1000, 1000, 1000, 500, 500], N = villages the user has.
    public static int[] NextVillageCost(int owned) => new[] { 1000, 1000, 1000, 500, 500 }.Select(c => c * owned).ToArray();

    // Buildings by type (0-13): level L costs L x this base [rock, wood, grain, iron, gold], takes 5 s x L to
    // build, and needs the prerequisite [type, level] (for every level). Highest level 20. One building of a
    // type per village; the Wall (12) only in slot 10 and slot 10 only for the Wall.
    // Rows in type order: Archery, Barracks, Blacksmith, Farm, Main, Market, School, Shelter, Siegeworks, Stables, Stonecutter, Temple, Wall, Woodcutter.
    public static readonly int[][] BuildBase = T("80,120,40,40,20; 100,100,50,50,20; 120,80,40,100,30; 40,60,10,10,5; 150,150,100,50,50; 80,80,40,40,60; " +
        "150,150,100,80,100; 60,80,20,10,5; 150,200,60,120,50; 100,120,80,60,40; 30,60,10,10,5; 200,150,80,50,120; 200,50,20,60,20; 60,30,10,10,5");
    public static readonly int[][] Prereq = T("1,1; 4,1; 1,2; ; ; 4,2; 4,3; ; 2,1; 1,1; ; 6,1; 4,1; ");
    public const int SecondsPerLevel = 5, MaxLevel = 20;

    // Soldiers by type (0-9): [attack, defence, speed, capacity], cost each [rock, wood, grain, iron, gold, horse],
    // and the building type the village needs (level >= 1) to train it.
    public static readonly int[][] SoldierStats = T("10,15,7,10; 20,25,6,15; 35,30,5,20; 30,10,6,10; 50,20,12,40; 70,40,10,30; 80,10,3,0; 100,20,2,0; 15,60,5,5; 5,5,4,0");
    public static readonly int[][] SoldierCost = T("10,20,10,5,0,0; 20,30,20,20,5,0; 20,20,30,40,10,0; 10,40,20,10,5,0; 20,20,40,30,20,1; 30,20,50,50,30,1; " +
        "80,120,40,60,20,0; 120,100,50,80,30,0; 20,20,30,10,40,0; 200,200,200,200,200,1");
    public static readonly int[] SoldierBuilding = { 4, 1, 2, 0, 9, 9, 8, 8, 11, 6 }; // Main, Barracks, Blacksmith, Archery, Stables x2, Siegeworks x2, Temple, School

    public static List<int> Buildable(Village v) => Enumerable.Range(0, 10).Where(t => v.Level(SoldierBuilding[t]) > 0).ToList();

    // Market: 1 gold buys 10 rock, 10 wood, 10 grain or 5 iron (type 0-3); a horse costs 20 gold.
    public static readonly int[] GoldRate = { 10, 10, 10, 5 };
    public const int HorsePrice = 20;

    // Diamonds: store/speed_resource costs 10 and gives 1000 of that resource (id 0-4), 50 horses (5) or
    // 10 workers in the user's oldest village (6); store/upgrade_premium costs 100 for 30 more days of premium.
    public const int SpeedPrice = 10, PremiumPrice = 100, PremiumDays = 30;
    public static readonly int[] SpeedAmount = { 1000, 1000, 1000, 1000, 1000, 50, 10 };

    // Hourly production of a village, credited for each whole hour since the user's last_collect:
    // rock 10 + 20 x Stonecutter, wood 10 + 20 x Woodcutter, grain 10 + 20 x Farm - 1 per own soldier,
    // iron 5 + 10 x Blacksmith, gold 10 x (Main + Market) levels; each worker on a resource field adds
    // 5 + the field's level of its resource; horses 2 x Stables; workers Main + 2 x Shelter.
    // Field types 1 Farm, 2 Gold, 3 Iron, 4 Rock, 5 Wood give resource index:
    public static readonly int[] FieldResource = { -1, 2, 4, 3, 0, 1 };

    // A village field is shielded for 72 hours after its user registered.
    public const int ShieldHours = 72;
}

public class GameState
{
    public List<User> Users = new();
    public List<Village> Villages = new();
    public List<MapField> MapFields = new();
    public List<Construction> Constructions = new();
    public List<FieldWorker> FieldWorkers = new();
    public List<Support> Supports = new();
    public List<Battle> Battles = new();
    public List<Report> Reports = new();
    public List<Clan> Clans = new();
    public List<Invitation> Invitations = new();
    public List<ChatMessage> Messages = new();

    [JsonIgnore] public readonly object Sync = new();   // held around each request's work; hold it too when changing the state from outside
    // The server's clock (local time); a test may replace it.
    [JsonIgnore] public Func<DateTime> Clock = () => DateTime.Now;

    public const string TimeFormat = "yyyy-MM-dd HH:mm:ss";
    public static string Fmt(DateTime t) => t.ToString(TimeFormat, CultureInfo.InvariantCulture);
    public DateTime Now() { var n = Clock(); return new DateTime(n.Ticks - n.Ticks % TimeSpan.TicksPerSecond, n.Kind); }

    // ---- seed / dump: snake_case names of these fields, times as "yyyy-MM-dd HH:mm:ss" ----
    public static readonly JsonSerializerOptions SeedJson = new()
    {
        IncludeFields = true, PropertyNamingPolicy = JsonNamingPolicy.SnakeCaseLower, WriteIndented = true,
        Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping, Converters = { new TimeConverter() },
    };
    public static GameState FromJson(string json) => Fix(JsonSerializer.Deserialize<GameState>(json, SeedJson) ?? new GameState());
    public static GameState Load(string path) => FromJson(File.ReadAllText(path));

    static int[] L(int[] a, int n, int fill) => Enumerable.Range(0, n).Select(i => a != null && i < a.Length ? a[i] : fill).ToArray();
    static GameState Fix(GameState s)   // lists left out stay empty; village and support arrays padded, keys and times filled in, diamonds and premium cleared
    {
        var now = s.Now();
        foreach (var u in s.Users)
        {
            u.ApiKey = string.IsNullOrEmpty(u.ApiKey) ? NewKey() : u.ApiKey;
            u.ApiSecret = string.IsNullOrEmpty(u.ApiSecret) ? NewSecret() : u.ApiSecret;
            if (u.LastCollect == default) u.LastCollect = now;
            if (u.CreatedAt == default) u.CreatedAt = now;
            u.Diamond = 0;   // billing answers unpaid: a seed gives no diamonds or premium
            u.PremiumUntil = null;
        }
        foreach (var v in s.Villages) { v.Soldiers = L(v.Soldiers, 10, 0); v.Buildings = L(v.Buildings, 11, -1); v.Levels = L(v.Levels, 11, 0); }
        foreach (var x in s.Supports) x.Soldiers = L(x.Soldiers, 10, 0);
        return s;
    }

    // A state with no users and a fixed scatter of resource fields (types 1-5) on the 100 x 100 map.
    public static GameState NewWorld()
    {
        var s = new GameState();
        for (int y = 0; y < 100; y++)
            for (int x = 0; x < 100; x++)
            {
                int h = (x * 73 + y * 151 + x * y * 7) % 97;
                if (h < 12) s.MapFields.Add(new MapField { Id = s.MapFields.Count + 1, X = x, Y = y, Type = 1 + h % 5, Level = 1 + (x * 3 + y * 5) % 10 });
            }
        return s;
    }

    public static string Hash(string password) => Convert.ToHexStringLower(SHA256.HashData(Encoding.UTF8.GetBytes(password ?? "")));
    public static string NewKey() => RandomNumberGenerator.GetHexString(32, true);               // 32 chars
    public static string NewSecret() => Convert.ToBase64String(RandomNumberGenerator.GetBytes(32)); // 44 chars

    public static int NextId<T>(List<T> list, Func<T, int> id) => list.Count == 0 ? 1 : list.Max(id) + 1;

    public User Authenticate(string header)
    {
        if (header == null || !header.StartsWith("Basic ", StringComparison.OrdinalIgnoreCase)) return null;
        string pair;
        try { pair = Encoding.UTF8.GetString(Convert.FromBase64String(header.Substring(6).Trim())); }
        catch (FormatException) { return null; }
        int c = pair.IndexOf(':');
        if (c <= 0) return null;
        string key = pair.Substring(0, c), secret = pair.Substring(c + 1);
        return Users.FirstOrDefault(u => u.ApiKey == key && CryptographicOperations.FixedTimeEquals(
            Encoding.UTF8.GetBytes(u.ApiSecret ?? ""), Encoding.UTF8.GetBytes(secret)));
    }

    public User UserById(int id) => Users.FirstOrDefault(u => u.Id == id);
    public Village VillageById(int id) => Villages.FirstOrDefault(v => v.Id == id);
    public MapField FieldById(int id) => MapFields.FirstOrDefault(f => f.Id == id);
    public MapField FieldAt(int x, int y) => MapFields.FirstOrDefault(f => f.X == x && f.Y == y);
    public List<Village> VillagesOf(User u) => Villages.Where(v => v.UserId == u.Id).OrderBy(v => v.Id).ToList();
    public int ResourceWorkers(Village v) => FieldWorkers.Where(w => w.VillageId == v.Id).Sum(w => w.Total);

    // Zones 1-4 are the quadrants: 1 x 0-49 y 50-99, 2 x 50-99 y 50-99, 3 x 0-49 y 0-49, 4 x 50-99 y 0-49.
    // The first free coordinate (no field, or an Empty one) in rings outward from the zone's centre (25 or 75),
    // each ring scanned y descending, then x ascending.
    public (int x, int y)? FreeSpot(int zone)
    {
        int x0 = zone % 2 == 1 ? 0 : 50, y0 = zone <= 2 ? 50 : 0, cx = x0 + 25, cy = y0 + 25;
        var taken = MapFields.Where(f => f.Type != 0).Select(f => (f.X, f.Y)).ToHashSet();
        for (int r = 0; r <= 25; r++)
            for (int y = cy + r; y >= cy - r; y--)
                for (int x = cx - r; x <= cx + r; x++)
                    if (Math.Max(Math.Abs(x - cx), Math.Abs(y - cy)) == r && x >= x0 && x < x0 + 50 && y >= y0 && y < y0 + 50 && !taken.Contains((x, y)))
                        return (x, y);
        return null;
    }

    // Turns the field at (x, y) into a village field (type 6) and puts a new village of the user there;
    // workers that worked that field go home.
    public Village CreateVillage(User u, int x, int y, string name, int workers)
    {
        var f = FieldAt(x, y);
        if (f == null) MapFields.Add(f = new MapField { Id = NextId(MapFields, m => m.Id), X = x, Y = y });
        foreach (var w in FieldWorkers.Where(w => w.MapDataId == f.Id).ToList())
        {
            if (VillageById(w.VillageId) is Village home) home.Worker += w.Total;
            FieldWorkers.Remove(w);
        }
        f.Type = 6; f.Level = 1;
        var v = new Village { Id = NextId(Villages, m => m.Id), UserId = u.Id, MapDataId = f.Id, Name = name, Worker = workers, CreatedAt = Now() };
        v.Levels[0] = 1;
        Villages.Add(v);
        return v;
    }

    // Hourly rates of a village: [rock, wood, grain, iron, gold], horses, workers (see Rules).
    public (int[] res, int horse, int worker) Rates(Village v)
    {
        var r = new[] { 10 + 20 * v.Level(10), 10 + 20 * v.Level(13), 10 + 20 * v.Level(3) - v.Soldiers.Sum(), 5 + 10 * v.Level(2), 10 * (v.Level(4) + v.Level(5)) };
        foreach (var w in FieldWorkers.Where(w => w.VillageId == v.Id))
            if (FieldById(w.MapDataId) is MapField f && f.Type >= 1 && f.Type <= 5) r[Rules.FieldResource[f.Type]] += w.Total * (5 + f.Level);
        return (r, 2 * v.Level(9), v.Level(4) + 2 * v.Level(7));
    }

    // Brings the state up to now: finished constructions go into their slots, and each whole hour since a user's
    // last_collect is credited. Battles are not fought here: one past its finish is simply no longer listed.
    public void Settle()
    {
        var now = Now();
        foreach (var c in Constructions.Where(c => c.Finish <= now).OrderBy(c => c.Finish).ToList())
        {
            if (VillageById(c.VillageId) is Village v && c.Position is >= 0 and <= 10) (v.Buildings[c.Position], v.Levels[c.Position]) = (c.Type, c.Level);
            Constructions.Remove(c);
        }
        foreach (var u in Users)
        {
            int hours = (int)Math.Floor((now - u.LastCollect).TotalHours);
            if (hours < 1) continue;
            foreach (var v in VillagesOf(u))
            {
                var (res, horse, worker) = Rates(v);
                for (int i = 0; i < 5; i++) u.Res(i) = (int)Math.Clamp((long)u.Res(i) + (long)res[i] * hours, 0, int.MaxValue);
                u.Horse = (int)Math.Min(int.MaxValue, (long)u.Horse + (long)horse * hours);
                v.Worker = (int)Math.Min(int.MaxValue, (long)v.Worker + (long)worker * hours);
            }
            u.LastCollect = u.LastCollect.AddHours(hours);
        }
    }
}

// Seed times are "yyyy-MM-dd HH:mm:ss" (other forms DateTime.Parse reads are accepted).
public class TimeConverter : JsonConverter<DateTime>
{
    public override DateTime Read(ref Utf8JsonReader r, Type t, JsonSerializerOptions o) => DateTime.Parse(r.GetString(), CultureInfo.InvariantCulture);
    public override void Write(Utf8JsonWriter w, DateTime v, JsonSerializerOptions o) => w.WriteStringValue(GameState.Fmt(v));
}
