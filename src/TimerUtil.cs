/*
 * A coroutine helper that waits the given seconds, then runs the action once.
 */
using System.Collections;
using UnityEngine;

public static class TimerUtil
{
    public static IEnumerator DelaySeconds(System.Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
