/*
 * Extends ToObjectInfo with two boolean flags and nothing else.
 */
using UnityEngine;
using UnityEngine.UI;

public class SpitballMidMsgInfo : ToObjectInfo
{
    public bool firstSpitball;
    public bool secondSpitball;
}
