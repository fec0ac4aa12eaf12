/*
 * Lists the click QTE kinds, with None first so that a default value means None.
 */
using UnityEngine;

public enum ClickQTEType
{
    None,
    Normal,
    Door,
    PressHead
}
