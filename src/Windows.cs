/// <summary>
/// Top-level window identifiers; WindowOpener passes their integer values to WindowManager.Open.
/// </summary>
public enum Windows
{
    None=0,
    Win_Main=1,
    Win_Map=2,
    Win_Login=3
}
