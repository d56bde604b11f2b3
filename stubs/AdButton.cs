// Stand-in for the ad service: it is started, and no ad is shown here.
public static class AdButton
{
    public static bool initialized;
    public static void AdInitialize() { initialized = true; }
}
