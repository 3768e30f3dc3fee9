// Stand-in for the Vibration plugin (Vibration.Vibrate with a duration): records the call, vibrates nothing.
public static class Vibration
{
    public static int vibrations;
    public static long lastMilliseconds;

    public static void Vibrate(long milliseconds)
    {
        vibrations++;
        lastMilliseconds = milliseconds;
    }
}
