using System.Collections;
using UnityEngine;

public static class TimerUtil
{
    /// <summary>
    /// Coroutine: waits the given seconds, then runs the action once.
    /// </summary>
    public static IEnumerator DelaySeconds(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
