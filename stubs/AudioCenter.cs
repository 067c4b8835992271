// Stand-in for AudioCenter, a third-party Unity asset that plays sounds through Android's native
// sound player: it can't be had here, so it prints the sound's id and volume instead.
using System;
using System.Globalization;

public static class AudioCenter
{
    public static void playSound(int id, float volume)
    {
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "AudioCenter.playSound {0} {1}", id, volume));
    }
}
