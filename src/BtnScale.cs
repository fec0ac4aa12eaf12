/*
 * Keeps one button's look in step with a HandleSelectUI cursor. Clicking the button passes this
 * button's index to the PasswordLocker. Each frame the button is drawn full size and opaque while
 * the cursor index matches its index, and shrunk and faded otherwise.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class BtnScale : MonoBehaviour
{
    public PasswordLocker passwordLocker;

    public HandleSelectUI selectGroupUI;

    public int index;

    /// <summary>
    /// Starts true, so the first frame with a non-matching cursor applies the shrunk, faded look;
    /// the flag limits the writes to changes of state.
    /// </summary>
    private bool selected = true;

    public Button posBtn;

    private void Start()
    {
        posBtn.onClick.AddListener(() =>
        {
            passwordLocker.Select(index);
        });
    }

    private void Update()
    {
        if (selectGroupUI != null)
        {
            if (selectGroupUI.index == index && !selected)
            {
                selected = true;

                transform.localScale = new Vector3(1, 1, 1);
                posBtn.image.color = new Color(1, 1, 1, 1);
            }
            else if (selectGroupUI.index != index && selected)
            {
                selected = false;

                transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                posBtn.image.color = new Color(1, 1, 1, 0.3f);
            }
        }
    }
}
