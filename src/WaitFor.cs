/*
 * Frames waits the given number of frames; zero or less returns at once.
 */
using System.Collections;

public static class WaitFor 
{
    public static IEnumerator Frames(int frameCount)
    {
        while (frameCount > 0)
        {
            frameCount--;
            yield return null;
        }
    }
}
