/*
 * Mirrors a HandleSelectUI cursor on one marker image. Each frame the marker is shown or hidden,
 * then scaled and faded by whether the cursor index equals this marker's index.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using InControl;

public class TheaterHandleSelect : MonoBehaviour
{
    public HandleSelectUI handleSelectUI;
    
    public Image posBtn;

    public int index;

    /// <summary>
    /// Starts true, so the first frame with a non-matching cursor shrinks the marker; the look is
    /// changed only when the match state changes.
    /// </summary>
    public bool selected = true;

    /// <summary>
    /// The button shows only while the selector is shown and the operating mode is Console.
    /// </summary>
    private void Update()
    {
        if (handleSelectUI.gameObject.activeInHierarchy && GameController.manager.operatingMode == OperatingMode.Console)
        {
            posBtn.gameObject.SetActiveFast(true);
        }
        else
        {
            posBtn.gameObject.SetActiveFast(false);
        }

        // Matching marker: full size and opaque; others: 0.6 scale at 0.3 alpha.
        if (handleSelectUI.index == index && !selected)
        {
            selected = true;
            
            posBtn.transform.localScale = new Vector3(1, 1, 1);
            posBtn.color = new Color(1, 1, 1, 1);
        }
        else if (handleSelectUI.index != index && selected)
        {
            selected = false;
            
            posBtn.transform.localScale = new Vector3(0.6f, 0.6f, 0.6f);
            posBtn.color = new Color(1, 1, 1, 0.3f);
        }
    }
}
