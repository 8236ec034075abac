/// <summary>
/// The game state shared between screens. The starting values are a new player's: five guns of
/// each type with gun 1 owned and selected, level 1 of 30, sound on.
/// </summary>
public static class StaticVariables
{
    public static int mi_Guntype = 1;
    public static int mi_Selected_Sniper = 1, mi_Selected_Assault = 1;
    public static int iSoundStatus = 1;
    // One char a gun, '1' unlocked; the refs hold every gun unlocked.
    public static string strUnlockedSnipers = "10000", strUnlockedAssaults = "10000";
    public static string strUnlockedSniperRef = "11111", strUnlockedAssaultRef = "11111";
    public static int mi_TotalCoins = 0;
    public static int mi_CurrentLevel = 1, mi_UnlockedLevels = 1, mi_TotalLevels = 30;
    public static bool mb_ShowLevelsel = false;
    public static string _sSceneToLoad = string.Empty;
}
