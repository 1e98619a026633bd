using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// In the global namespace, as behaviours that do not import CybeVo call these too.
/// </summary>
public static class BehaviourExtensions
{
    /// <summary>
    /// Fills a null (or destroyed) field with the component of that type on the same object.
    /// </summary>
    public static void InitializeComponentVar<T>(this Component component, ref T field) where T : Component
    {
        if (field == null)
            field = component.GetComponent<T>();
    }

    /// <summary>
    /// Runs the action after the given seconds on this behaviour's coroutines; stopping the
    /// returned Coroutine cancels it.
    /// </summary>
    public static Coroutine ExecuteOnTimer(this MonoBehaviour behaviour, float seconds, Action action)
    {
        return behaviour.StartCoroutine(Timer(seconds, action));
    }

    private static IEnumerator Timer(float seconds, Action action)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }
}
