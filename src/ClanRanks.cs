/// <summary>
/// Clan ranks as the server numbers them (1 is a plain member).
/// </summary>
public enum ClanRanks
{
    Admin = 2,
    Leader = 3
}
