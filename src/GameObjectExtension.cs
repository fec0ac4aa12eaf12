using UnityEngine;

public static class GameObjectExtension
{
    public static void SetActiveFast(this GameObject o, bool s)
    {
        // Skips the engine call when the state already matches.
        if (o.activeSelf != s)
            o.SetActive(s);
    }
}
