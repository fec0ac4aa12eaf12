/*
 * Routes player input to a stack of KeystrokeLayer objects, of which only the top one receives
 * input. UI code pushes a layer and registers keyboard keys, mouse buttons, InControl gamepad
 * controls and axes on it through the Peek-based wrappers. Later it pops or removes that layer.
 * CheckInput reads Unity's Input and InControl's InputManager and dispatches to the top layer's
 * callbacks. When a layer leaves the main stack by PopTopKeystorkeLayer or RemoveLayer, it is also
 * taken out of exitLayerStack. The wrappers need at least one layer pushed, since Stack.Peek
 * throws on an empty stack.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using static Util;
using InControl;
using System;
using System.Linq;

public class KeystrokeManager
{ 
    /// <summary>
    /// Main layer stack. Enumeration and ElementAt go from the top, so index 0 is the layer that
    /// receives input.
    /// </summary>
    public Stack<KeystrokeLayer> keystorkeLayerStack = new Stack<KeystrokeLayer>();
    /// <summary>
    /// Layers are taken out of here when they leave the main stack. This class never adds a new
    /// layer to it; it only re-pushes layers it set aside during a removal.
    /// </summary>
    public Stack<KeystrokeLayer> exitLayerStack = new Stack<KeystrokeLayer>();
    /// <summary>
    /// 如果是以InterfaceUI的名称来push 请保证调用GetCurrentUILayer的在前面
    /// </summary>
    /// <param name="registerName"></param>
    /// <param name="forceTop"></param>
    /// <returns></returns>
    public KeystrokeLayer PushNewKeystorkeLayer(string registerName, bool forceTop = false)
    {
        // Unity suffixes instantiated object names with "(Clone)", and stripping it keeps the
        // layer name equal to the prefab's name.
        registerName = registerName.Replace("(Clone)", "");
        KeystrokeLayer currentLayer = new KeystrokeLayer(registerName,forceTop);
        KeystrokeLayer savelayer = null;
        // A force-top layer stays above newly pushed ones. With top-to-bottom [A(forceTop), B],
        // pushing C pops A, pushes C, then pushes A back, giving [A, C, B]. Only the current top
        // is checked. In that case the Peek-based Register methods act on A, so registration meant
        // for C has to go through the returned reference.
        if(keystorkeLayerStack.Count > 0 && keystorkeLayerStack.Peek().forceTop)
        {
            savelayer = keystorkeLayerStack.Pop();
        }
        keystorkeLayerStack.Push(currentLayer);
        if(savelayer != null)
        {
            keystorkeLayerStack.Push(savelayer);
        }
        return currentLayer;
    }

    /// <summary>
    /// 移除顶层输入层
    /// </summary>
    public void PopTopKeystorkeLayer()
    {
        // An empty stack is logged and ignored rather than letting Stack.Pop throw.
        if(keystorkeLayerStack.Count <= 0)
        {
            Debug.LogError("No Layer Exist");
            return;
        }
        var poppedLayer = keystorkeLayerStack.Pop();
        if(exitLayerStack.Contains(poppedLayer))
        {
            // ElementAt counts from the top of exitLayerStack. The layers above the match are set
            // aside, the match is dropped, and the rest are pushed back in their original order,
            // the same steps as in RemoveLayer.
            for (int i = 0; i < exitLayerStack.Count; i++)
            {
                if (exitLayerStack.ElementAt(i) == poppedLayer)
                {
                    //依次弹出堆顶元素，将被移除元素的上层元素放在临时stack中
                    Stack<KeystrokeLayer> tempStack = new Stack<KeystrokeLayer>();
                    for (int j = 0; j < i; j++)
                    {
                        tempStack.Push(exitLayerStack.Pop());
                    }
                    //弹出被移除的元素，将之前的元素重新压入
                    exitLayerStack.Pop();
                    while (tempStack.Count > 0)
                    {
                        exitLayerStack.Push(tempStack.Pop());
                    }
                }
            }
        }
    }
    /// <summary>
    /// 注册一组输入和回调函数 只注册在顶层的Layer上
    /// </summary>
    /// <param name="list"></param>
    /// <param name="callback"></param>
    public void RegisterKeys(List<KeyCode> list, NoneParamFunction callback)
    {
        // This and the other single-layer wrappers act on whatever Peek returns, which may be a
        // force-top layer rather than the last one pushed.
        keystorkeLayerStack.Peek().RegisterKeys(list,callback);
    }
    /// <summary>
    /// 注册输入和回调 只注册在顶层的Layer上
    /// </summary>
    /// <param name="key"></param>
    /// <param name="callback"></param>
    public void RegisterKey(KeyCode key, NoneParamFunction callback)
    {
        keystorkeLayerStack.Peek().RegisterKey(key, callback);
    }
    /// <summary>
    /// 取消注册输入 只是取消最顶层的Layer上的输入
    /// </summary>
    /// <param name="key"></param>
    public void UnRegisterKey(KeyCode key)
    {
        keystorkeLayerStack.Peek().UnRegisterKey(key);
    }

    /// <summary>
    /// 只注册给顶层Layer一个AnyKeyDown的回调
    /// </summary>
    /// <param name="callback"></param>
    public void RegisterAnyKeyDown(NoneParamFunction callback)
    {
        keystorkeLayerStack.Peek().RegisterAnyKeyDown(callback);
    }
    /// <summary>
    /// 取消注册给顶层Layer一个AnyKeyDown的回调
    /// </summary>
    public void UnRegisterAnyKeyDown()
    {
        keystorkeLayerStack.Peek().UnRegisterAnyKeyDown();
    }
    /// <summary>
    /// 设置按钮可用状态 只设置顶层Layer上的按键
    /// </summary>
    /// <param name="key"></param>
    /// <param name="enable"></param>
    public void SetKeyEnableState(KeyCode key, bool enable)
    {
        keystorkeLayerStack.Peek().SetKeyEnableState(key, enable);
    }
    public void RegisterMouse(int mouseIndex, NoneParamFunction callback)
    {
        keystorkeLayerStack.Peek().RegisterMouse(mouseIndex, callback);
    }
    public void UnRegisterMouse(int mouseIndex)
    {
        keystorkeLayerStack.Peek().UnRegisterMouse(mouseIndex);
    }
    public void SetMouseEnableState(int mouseIndex,bool enable)
    {
        keystorkeLayerStack.Peek().SetMouseEnableState(mouseIndex, enable);
    }
    /// <summary>
    /// 设置按钮可用状态 可以设置任意层上的按键 请谨慎使用 会影响顶层Layer上的触发顺序
    /// </summary>
    /// <param name="key"></param>
    /// <param name="enable"></param>
    [Obsolete("尽量不要用这个方法，无法通过控制顺序来控制按键时再使用")]
    public void SetKeyEnableState(int index,KeyCode key, bool enable)
    {
        // Index 0 is the top layer, matching the stack's top-first enumeration.
        if (index > keystorkeLayerStack.Count - 1 || index < 0)
        {
            Debug.LogError("Error Index");
        }
        var layer = keystorkeLayerStack.ElementAt(index);
        // Edits the layer's disable set directly. HashSet Add and Remove leave it unchanged when
        // the key is already in the set or already absent.
        if(enable)
        {
            layer.keyDisableHashSet.Remove(key);
        }
        else
        {
            layer.keyDisableHashSet.Add(key);
        }
    }
    public void RegisterHandle(InputControlType type, InputControlParamFunction pressCb, InputControlParamFunction releaseCb)
    {
        keystorkeLayerStack.Peek().RegisterHandle(type,pressCb, releaseCb);
    }
    public void UnRegisterHandle(InputControlType type)
    {
        keystorkeLayerStack.Peek().UnRegisterHandle(type);
    }
    public void SetHandleEnableState(InputControlType type, bool enable)
    {
        keystorkeLayerStack.Peek().SetHandleEnableState(type, enable);
    }

    public void RegisterHandlePress(InputControlType type,float time,InputControlParamFunction pressCb)
    {
        keystorkeLayerStack.Peek().RegisterHandlePress(type, time, pressCb);
    }

    public void UnRegisterHandlePress(InputControlType type)
    {
        keystorkeLayerStack.Peek().UnRegisterHandlePress(type);
    }

    /// <summary>
    /// 设置Layer是否可用 可以传入Layer或者使用第一个Layer
    /// </summary>
    /// <param name="enableSelf"></param>
    /// <param name="layer"></param>
    public void SetLayerEnable(bool enableSelf, KeystrokeLayer layer = null)
    {
        // With no layer given, toggles the top one. CheckInput returns early while the top layer
        // is disabled, so that blocks all layer-based input.
        if(layer != null)
        {
            layer.SetEnable(enableSelf);
        }
        else
        {
            keystorkeLayerStack.Peek().SetEnable(enableSelf);
        }
    }

    /// <summary>
    /// 找到当前Transform上的KeystrokeLayer！！必须在Layer已经push之后才能生效！！
    /// </summary>
    /// <param name="trans"></param>
    /// <returns></returns>
    public static KeystrokeLayer FindBaseUILayer(Transform trans)
    {
        // Walks from the given transform up through its parents and returns the layer of the first
        // BaseInterfaceUI found, or null if none is found up to the root.
        for (Transform cur = trans; cur != null; cur = cur.parent)
        {
            BaseInterfaceUI ui = cur.GetComponent<BaseInterfaceUI>();
            if(ui != null)
            {
                return ui.layer;
            }
        }
        return null;
    }

    public bool IsHandleClick(InputControlType type)
    {
        bool result = false;
        // Returns true while any control mapped to type on any device is held (IsPressed), not
        // only on the frame it went down.
        foreach(var device in InputManager.Devices)
        {
            foreach(var control in device.Controls)
            {
                if(control != null && control.Target == type)
                {
                    if(control.IsPressed)
                    {
                        result = true;
                    }
                }
            }
        }
        return result;
    }

    public void CheckInput()
    {
        //GameController.manager.operatingMode 输入方式检测不要放在指令检测下！
        if (Input.anyKeyDown && !QA.dragMan.isDragging)
        {
            // A keyboard key or a left/right mouse click marks Standalone; any other key down (a
            // gamepad button) marks Console.
            if (InputManager.AnyKeyIsPressed || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
            {
                GameController.manager.operatingMode = OperatingMode.Standalone;
            }
            else
            {
                GameController.manager.operatingMode = OperatingMode.Console;
            }
        }

        //keyboard
        if (keystorkeLayerStack.Count <= 0)
        {
            return;
        }
        bool checkOneKey = false;
        KeystrokeLayer checkLayer = keystorkeLayerStack.Peek();
        if(!checkLayer.enableSelf)
        {
            return;
        }
        // Unity's anyKeyDown also counts mouse buttons, so the any-key callback fires on clicks
        // too. Then the first registered, enabled key pressed this frame runs and the method
        // returns, which skips the gamepad, mouse and axis checks. With several such keys,
        // dictionary order picks which one runs.
        if (Input.anyKeyDown)
        {
            if(!checkOneKey)
            {
                checkLayer.anyKeyCallback?.Invoke();
                checkOneKey = true;
            }
            foreach (var pair in checkLayer.keystrokeDict)
            {
                if (Input.GetKeyDown(pair.Key) && !checkLayer.keyDisableHashSet.Contains(pair.Key))
                {
                    pair.Value?.Invoke();
                    return;
                }
            }
        }

        //inControl
        foreach(var device in InputManager.Devices)
        {
            foreach(var control in device.Controls)
            {
                if(control != null && !checkLayer.handleDisableHashSet.Contains(control.Target))
                {
                    if(control.WasPressed)
                    {
                        // Records the press time with realtimeSinceStartup, which ignores
                        // Time.timeScale, for the long-press and tap checks on release.
                        checkLayer.handlePressClickTimeDict[control.Target] = Time.realtimeSinceStartup;
                        if (checkLayer.handleDownDict.ContainsKey(control.Target) && checkLayer.handleDownDict[control.Target] != null)
                        {
                            checkLayer.handleDownDict[control.Target]?.Invoke(control);
                        }
                    }
                    else if(control.WasReleased)
                    {
                        // A control with a down callback gets its up callback on release and no
                        // timing logic.
                        if(checkLayer.handleDownDict.ContainsKey(control.Target) && checkLayer.handleDownDict[control.Target] != null)
                        {
                            if (checkLayer.handleUpDict.ContainsKey(control.Target))
                            {
                                checkLayer.handleUpDict[control.Target]?.Invoke(control);
                            }
                        }
                        else
                        {
                            // Without a down callback, release time decides. With hold time 1.0
                            // and a press at 10.0, a release at 11.2 (1.2 s held) runs the
                            // long-press callback. A release at 10.3 (0.3 s, under 0.5) runs the
                            // up callback as a tap, and a release at 10.7 runs neither. A hold
                            // time of zero or less turns off the long-press branch.
                            if(checkLayer.handlePressDict.ContainsKey(control.Target) && checkLayer.handlePressTimeDict.ContainsKey(control.Target) && checkLayer.handlePressClickTimeDict.ContainsKey(control.Target) && checkLayer.handlePressTimeDict[control.Target] > 0 && (Time.realtimeSinceStartup - checkLayer.handlePressClickTimeDict[control.Target]) > checkLayer.handlePressTimeDict[control.Target])
                            {
                                checkLayer.handlePressDict[control.Target]?.Invoke(control);
                            }
                            else if(checkLayer.handlePressClickTimeDict.ContainsKey(control.Target) && (Time.realtimeSinceStartup - checkLayer.handlePressClickTimeDict[control.Target]) < 0.5f)
                            {
                                if(checkLayer.handleUpDict.ContainsKey(control.Target))
                                {
                                    checkLayer.handleUpDict[control.Target]?.Invoke(control);
                                }
                            }
                            // Clears the press time so a later release with no recorded press
                            // matches neither timing branch.
                            checkLayer.handlePressClickTimeDict.Remove(control.Target);
                        }
                    }
                }
            }
        }

        // Left click is checked before right, and at most one mouse callback runs. The return
        // skips the axis checks.
        if (Input.GetMouseButtonDown(0) && checkLayer.mouseDict.ContainsKey(0) && !checkLayer.mouseDisableHashSet.Contains(0))
        {
            checkLayer.mouseDict[0]?.Invoke();
            return;
        }
        else if(Input.GetMouseButtonDown(1) && checkLayer.mouseDict.ContainsKey(1) && !checkLayer.mouseDisableHashSet.Contains(1))
        {
            checkLayer.mouseDict[1]?.Invoke();
            return;
        }

        // Axes are polled only on frames whose count is a multiple of axisCheckFrameCount, for
        // example every third frame for 3. The value must be non-zero or the modulo throws.
        if (Time.frameCount % checkLayer.axisCheckFrameCount != 0)
        {
            return;
        }

        foreach (var dataPair in checkLayer.axisDict)
        {
            float rawAxis = Input.GetAxisRaw(dataPair.Key);
            // A deflection beyond 0.01 either way calls entry 0 for positive or entry 1 for
            // negative. It then latches the axis in axisDisableHashSet so that holding it does not
            // repeat the call. Only one axis fires per check.
            if (rawAxis > 0.01f || rawAxis < -0.01f)
            {
                if(checkLayer.axisDisableHashSet.Contains(dataPair.Key))
                {
                    continue;
                }
                dataPair.Value[rawAxis > 0 ? 0 : 1]?.Invoke();
                checkLayer.axisDisableHashSet.Add(dataPair.Key);
                // An axis moved with no key or mouse button held is taken as gamepad input.
                if(!Input.anyKey)
                {
                    GameController.manager.operatingMode = OperatingMode.Console;
                }
                return;
            }
            else
            {
                // When a latched axis returns to neutral, entry 2 runs and the latch is cleared,
                // so each value array needs at least three entries.
                if (checkLayer.axisDisableHashSet.Contains(dataPair.Key))
                {
                    dataPair.Value[2]?.Invoke();
                    checkLayer.axisDisableHashSet.Remove(dataPair.Key);
                }
            }
        }
    }

    public void RemoveLayer(KeystrokeLayer layer)
    {
        if(layer == null)
        {
            return;
        }

        // Index i counts from the top. Removing B from top-to-bottom [A, B, C] pops A into
        // tempStack, pops B, then pushes A back, leaving [A, C].
        for (int i = 0; i < keystorkeLayerStack.Count; i++)
        {
            if (keystorkeLayerStack.ElementAt(i) == layer)
            {
                //依次弹出堆顶元素，将被移除元素的上层元素放在临时stack中
                Stack<KeystrokeLayer> tempStack = new Stack<KeystrokeLayer>();
                for (int j = 0; j < i; j++)
                {
                    tempStack.Push(keystorkeLayerStack.Pop());
                }
                //弹出被移除的元素，将之前的元素重新压入
                keystorkeLayerStack.Pop();
                while (tempStack.Count > 0)
                {
                    keystorkeLayerStack.Push(tempStack.Pop());
                }
            }
        }

        // The layer is also taken out of the exit stack with the same set-aside-and-restore steps.
        if(QA.keystrokeMan.exitLayerStack.Contains(layer))
        {
            for (int i = 0; i < QA.keystrokeMan.exitLayerStack.Count; i++)
            {
                if (exitLayerStack.ElementAt(i) == layer)
                {
                    //依次弹出堆顶元素，将被移除元素的上层元素放在临时stack中
                    Stack<KeystrokeLayer> tempStack = new Stack<KeystrokeLayer>();
                    for (int j = 0; j < i; j++)
                    {
                        tempStack.Push(exitLayerStack.Pop());
                    }
                    //弹出被移除的元素，将之前的元素重新压入
                    exitLayerStack.Pop();
                    while (tempStack.Count > 0)
                    {
                        exitLayerStack.Push(tempStack.Pop());
                    }
                }
            }
        }
    }
}
