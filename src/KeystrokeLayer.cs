/*
 * Holds one input layer's bindings: callbacks for keyboard keys, mouse buttons, named axes and
 * gamepad controls (down, up and timed press), plus one callback for any key. Separate disable
 * sets switch a key, button, axis or control off without removing its callback, so re-enabling
 * needs no new registration. InterfaceUIManager.SetExitState uses those sets to toggle Escape,
 * mouse button 1 and Action2 on a layer. Registering the same key, button, axis or control again
 * replaces the earlier callback.
 */
using System;
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using InControl;
using TinyMessenger;
using UnityEngine;
using static Util;


public class KeystrokeLayer
{
    public string registerName;

    public bool forceTop = false;
    
    public Dictionary<KeyCode, NoneParamFunction> keystrokeDict = new Dictionary<KeyCode, NoneParamFunction>();
    public Dictionary<Int32, NoneParamFunction> mouseDict = new Dictionary<int, NoneParamFunction>();
    public NoneParamFunction anyKeyCallback = null;
    public Dictionary<String, List<NoneParamFunction>> axisDict = new Dictionary<string, List<NoneParamFunction>>();

    public Dictionary<InputControlType, InputControlParamFunction> handleDownDict =
        new Dictionary<InputControlType, InputControlParamFunction>();

    public Dictionary<InputControlType, InputControlParamFunction> handleUpDict =
        new Dictionary<InputControlType, InputControlParamFunction>();

    public Dictionary<InputControlType, InputControlParamFunction> handlePressDict =
        new Dictionary<InputControlType, InputControlParamFunction>();

    public Dictionary<InputControlType, float> handlePressTimeDict = new Dictionary<InputControlType, float>();
    public Dictionary<InputControlType, float> handlePressClickTimeDict = new Dictionary<InputControlType, float>();


    public HashSet<KeyCode> keyDisableHashSet = new HashSet<KeyCode>();
    public HashSet<Int32> mouseDisableHashSet = new HashSet<int>();
    public HashSet<String> axisDisableHashSet = new HashSet<string>();
    public HashSet<InputControlType> handleDisableHashSet = new HashSet<InputControlType>();
    public Int32 axisCheckFrameCount = 1;

    public bool enableSelf = true;


    public KeystrokeLayer(string registerName, bool forceTop)
    {
        this.registerName = registerName;
        this.forceTop = forceTop;
    }


    /// <summary>
    /// A null or empty list does nothing. Every key in the list gets the same callback.
    /// </summary>
    public void RegisterKeys(List<KeyCode> list, NoneParamFunction callback)
    {
        if (list == null || list.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            RegisterKey(list[i], callback);
        }
    }

    public void UnRegisterKeys(List<KeyCode> list)
    {
        if (list == null || list.Count <= 0)
        {
            return;
        }

        for (int i = 0; i < list.Count; i++)
        {
            UnRegisterKey(list[i]);
        }
    }


    /// <summary>
    /// key must be exactly "Up", "Press" or "Down"; any other string, or a control with no entry,
    /// returns null. RegisterHandle always writes an up entry, so "Up" can also return a stored
    /// null.
    /// </summary>
    public InputControlParamFunction GetHandleCallback(InputControlType inputControlType, string key)
    {
        if (key == "Up")
        {
            if (handleUpDict.ContainsKey(inputControlType))
            {
                return handleUpDict[inputControlType];
            }
        }
        else if (key == "Press")
        {
            if (handlePressDict.ContainsKey(inputControlType))
            {
                return handlePressDict[inputControlType];
            }
        }
        else if (key == "Down")
        {
            if (handleDownDict.ContainsKey(inputControlType))
            {
                return handleDownDict[inputControlType];
            }
        }

        return null;
    }


    /// <summary>
    /// large true returns index 0, the up-and-right callback, and false returns index 1, the
    /// down-and-left one. The reset callback at index 2 is not reachable from here.
    /// </summary>
    public NoneParamFunction GetDirectionCallback(String axis, bool large)
    {
        if (axisDict.ContainsKey(axis))
        {
            return axisDict[axis][large ? 0 : 1];
        }

        return null;
    }


    public void RegisterKey(KeyCode key, NoneParamFunction callback)
    {
        keystrokeDict[key] = callback;
    }

    /// <summary>
    /// Removing a key that is not registered is silent, unlike UnRegisterMouse and UnRegisterAxis,
    /// which log an error.
    /// </summary>
    public void UnRegisterKey(KeyCode key)
    {
        if (!keystrokeDict.ContainsKey(key))
        {
            return;
        }

        keystrokeDict.Remove(key);
    }
    
    /// <summary>
    /// 禁用和启用逻辑上是一致的
    /// </summary>
    public void SetKeyEnableState(KeyCode key, bool enable)
    {
        // The sets ignore duplicates, so several disables of one key are undone by a single
        // enable.
        if (enable)
        {
            keyDisableHashSet.Remove(key);
            return;
        }

        keyDisableHashSet.Add(key);
    }


    public void RegisterMouse(Int32 mouseIndex, NoneParamFunction callback)
    {
        mouseDict[mouseIndex] = callback;
    }

    public void UnRegisterMouse(Int32 mouseIndex)
    {
        if (!mouseDict.ContainsKey(mouseIndex))
        {
            Debug.LogError("Error Mouse");
            return;
        }

        mouseDict.Remove(mouseIndex);
    }

    public void RegisterAnyKeyDown(NoneParamFunction callback)
    {
        anyKeyCallback = callback;
    }
    
    public void UnRegisterAnyKeyDown()
    {
        anyKeyCallback = null;
    }
    

    public void SetMouseEnableState(Int32 mouseIndex, bool enable)
    {
        if (enable)
        {
            mouseDisableHashSet.Remove(mouseIndex);
            return;
        }

        mouseDisableHashSet.Add(mouseIndex);
    }


    /// <summary>
    /// The list order is fixed at up/right, down/left, reset, and GetDirectionCallback indexes into
    /// that order. Registering an axis again replaces its whole list.
    /// </summary>
    public void RegisterAxis(String axisName, NoneParamFunction upAndRightCallback, NoneParamFunction downAndLeftCallback,
        NoneParamFunction resetCallback = null)
    {
        axisDict[axisName] = new List<NoneParamFunction>();
        axisDict[axisName].Add(upAndRightCallback);
        axisDict[axisName].Add(downAndLeftCallback);
        axisDict[axisName].Add(resetCallback);
    }

    public void UnRegisterAxis(String axisName)
    {
        if (!axisDict.ContainsKey(axisName))
        {
            Debug.LogError("Axis Error");
            return;
        }

        axisDict.Remove(axisName);
    }

    public void SetAxisEnableState(String axisName, bool enable)
    {
        if (enable)
        {
            axisDisableHashSet.Remove(axisName);
            return;
        }

        axisDisableHashSet.Add(axisName);
    }


    /// <summary>
    /// upCb is stored even when null, so re-registering without it clears an earlier up callback.
    /// </summary>
    public void RegisterHandle(InputControlType type, InputControlParamFunction downCb, InputControlParamFunction upCb = null)
    {
        handleDownDict[type] = downCb;
        handleUpDict[type] = upCb;
    }

    public void UnRegisterHandle(InputControlType type)
    {
        if (handleDownDict.ContainsKey(type))
        {
            handleDownDict.Remove(type);
        }

        if (handleUpDict.ContainsKey(type))
        {
            handleUpDict.Remove(type);
        }
    }

    public void SetHandleEnableState(InputControlType type, bool enable)
    {
        if (enable)
        {
            handleDisableHashSet.Remove(type);
            return;
        }

        handleDisableHashSet.Add(type);
    }

    /// <summary>
    /// time is stored per control alongside the press callback, and UnRegisterHandlePress removes
    /// both entries.
    /// </summary>
    public void RegisterHandlePress(InputControlType type, float time, InputControlParamFunction pressCb)
    {
        handlePressDict[type] = pressCb;
        handlePressTimeDict[type] = time;
    }

    public void UnRegisterHandlePress(InputControlType type)
    {
        if (handlePressDict.ContainsKey(type))
        {
            handlePressDict.Remove(type);
        }

        if (handlePressTimeDict.ContainsKey(type))
        {
            handlePressTimeDict.Remove(type);
        }
    }


    /// <summary>
    /// Returns 0 for a control with no recorded click time.
    /// </summary>
    public float GetHandlePressClickTime(InputControlType type)
    {
        if (handlePressClickTimeDict.ContainsKey(type))
        {
            return handlePressClickTimeDict[type];
        }

        return 0f;
    }

    public void SetEnable(bool enableSelf)
    {
        this.enableSelf = enableSelf;
    }
}
