using UnityEngine;
using DG.Tweening;

/// <summary>
/// 密码箱逻辑
/// </summary>
public class PasswordLock : MonoBehaviour
{
    /// <summary>
    /// 按键数组
    /// </summary>
    public PasswordInteract[] passwordInteractArr;
    /// <summary>
    /// 手柄选择
    /// </summary>
    public HandleSelectGroup handleSelectGroup;
    /// <summary>
    /// 是否已经完成
    /// </summary>
    public bool isFinish = false;

    private void Awake()
    {
        // Collects every wheel under this lock at Awake, replacing anything assigned in the
        // inspector.
        passwordInteractArr = GetComponentsInChildren<PasswordInteract>();
    }

    /// <summary>
    /// 设置密码
    /// </summary>
    /// <param name="index"></param>
    /// <param name="password"></param>
    public virtual void SetPassword(int index, int password)
    {

    }
}
