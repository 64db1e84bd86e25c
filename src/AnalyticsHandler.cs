/// <summary>
/// Counters sent with the analytics events.
/// </summary>
public static class AnalyticsHandler
{
    public static int moneySpentForWave;
    public static int moneyEarnedForWave;
    public static int upgradeMenuOpen;
    public static int boosterMenuOpen;
    public static int countTouchPerWave;
    public static int[] countActivateBoosters = new int[3];
}
