/*
 * Base for pages that are shown and hidden by toggling their GameObject; Show keeps the optional
 * string dictionary, which stays null when none is passed.
 */
using System.Collections.Generic;
using UnityEngine;

public class BaseNormalUI : MonoBehaviour
{
    public Dictionary<string, string> dict;

    public virtual void Show(Dictionary<string, string> dict = null)
    {
        gameObject.SetActiveFast(true);
        this.dict = dict;
    }

    public virtual void Hide()
    {
        gameObject.SetActiveFast(false);
    }
}
