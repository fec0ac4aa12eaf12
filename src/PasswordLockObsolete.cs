/*
 * Combines several roulette wheels into a combination lock. Start gives each wheel a callback that
 * concatenates every wheel's number in list order and compares the result with password. On the
 * first match it sets isOpen, shows clickMask and fires the callback stored by SetContent.
 * OnEnable waits until a base UI layer exists, then registers stick and vertical-axis handlers
 * that turn the wheel currently selected in handleSelectGroup. The stored callback is read only
 * when a match happens, so SetContent can be called any time before that.
 */
using InControl;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PasswordLockObsolete : MonoBehaviour
{
    /// <summary>
    /// List order matters. The entered code is built in index order, and handleSelectGroup's
    /// selected index picks which wheel input turns.
    /// </summary>
    public List<PasswordLockRoulette> passwordLockRouletteList = new List<PasswordLockRoulette>();
    public string password;
    public bool isOpen;
    public GameObject clickMask;
    public HandleSelectGroup handleSelectGroup;

    /// <summary>
    /// Scratch string rebuilt on every check. It only holds the concatenated numbers during the
    /// comparison.
    /// </summary>
    private string nowRoulette;
    private Util.NoneParamFunction callback;
    private KeystrokeLayer layer;

    void OnEnable()
    {
        // The body runs once the condition lambda finds a base UI layer for this transform, so
        // layer is not null inside it.
        Util.DelayExecuteByMono(this, delegate
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);

            // Registration is skipped when the layer already has a handler, so enabling again does
            // not add duplicates.
            if (!layer.handleDownDict.ContainsKey(InputControlType.LeftStickY))
            {
                layer.RegisterHandle(InputControlType.LeftStickY, null, delegate (InputControl inputControl)
                {
                    var passwordLockRoulette = passwordLockRouletteList[handleSelectGroup.selectedItem.index];

                    // A dead zone of 0.02 on either side ignores small stick values: 0.5 turns up,
                    // -0.01 does nothing.
                    if (inputControl.Value > 0.02f)
                    {
                        passwordLockRoulette.MoveUp();
                    }
                    else if (inputControl.Value < -0.02f)
                    {
                        passwordLockRoulette.MoveDown();
                    }
                });
            }

            if (!layer.axisDict.ContainsKey("Vertical"))
            {
                layer.RegisterAxis("Vertical",
                    delegate
                    {
                        // Input that is more horizontal than vertical is ignored, so moving
                        // sideways between wheels does not also turn one.
                        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        {
                            return;
                        }
                        if (SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 5/Mechanical rotation feedback"))
                        {
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Mechanical rotation feedback");
                        }

                        var passwordLockRoulette = passwordLockRouletteList[handleSelectGroup.selectedItem.index];
                        passwordLockRoulette.MoveUp();
                    },
                    delegate
                    {
                        if (Mathf.Abs(Input.GetAxisRaw("Horizontal")) > Mathf.Abs(Input.GetAxisRaw("Vertical")))
                        {
                            return;
                        }
                        if (SoundManager.instance.IsEffectPlaying("Music/1 ChapterOne/Section 5/Mechanical rotation feedback"))
                        {
                            SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 5/Mechanical rotation feedback");
                        }

                        var passwordLockRoulette = passwordLockRouletteList[handleSelectGroup.selectedItem.index];
                        passwordLockRoulette.MoveDown();
                    }
                );
            }
        }, () => KeystrokeManager.FindBaseUILayer(transform) != null);
    }

    void Start()
    {
        if (clickMask != null)
        {
            // The mask starts hidden and is shown only on a successful match.
            clickMask.SetActiveFast(false);
        }

        for (var i = 0; i < passwordLockRouletteList.Count; i++)
        {
            // PasswordLockRoulette invokes this every frame while a wheel rests near its slot, so
            // the check repeats. The !isOpen test keeps the opening steps from running twice.
            passwordLockRouletteList[i].SetContent(delegate
            {
                nowRoulette = "";
                // Wheels showing 3, 0 and 7 in list order give "307".
                for (var j = 0; j < passwordLockRouletteList.Count; j++)
                {
                    nowRoulette = nowRoulette + passwordLockRouletteList[j].number;
                }

                // The buffer is cleared before each check so it starts empty; on the first match
                // the lock opens, and isOpen stays true from then on.
                if (password == nowRoulette && !isOpen)
                {
                    isOpen = true;

                    if (clickMask != null)
                    {
                        clickMask.SetActiveFast(true);
                    }

                    callback?.Invoke();
                }
                else
                {
                    nowRoulette = "";
                }
            });
        }
    }

    /// <summary>
    /// The callback runs when a check first matches the password and opens the lock.
    /// </summary>
    public void SetContent(Util.NoneParamFunction callback = null)
    {
        this.callback = callback;
    }
}
