/*
 * Calls SetActive only when activeSelf differs from the requested state; the Component overload
 * forwards to its GameObject.
 */
using UnityEngine;

public static class GameObjectExtension
{
    public static void SetActiveFast(this GameObject o, bool s)
    {
        if (o.activeSelf != s)
            o.SetActive(s);
    }

    public static void SetActiveFast(this Component c, bool s)
    {
        c.gameObject.SetActiveFast(s);
    }
}
