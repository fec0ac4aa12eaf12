/*
 * A pointer button for MountainPath directions. It shrinks to 80% when the pointer leaves and
 * returns to full size on enter or re-enable. A click plays a bell and passes its value to
 * MountainPath.ChooseDirection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
public class MountainPathChoose : BasePointer
{
    public MountainPath mountainPath;
    /// <summary>
    /// Direction code sent on click; keyboard input uses 1 for W and 0 for D.
    /// </summary>
    public int value;

    private void OnEnable()
    {
        transform.localScale = new Vector3(1f, 1f, 1f);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);
        transform.localScale = new Vector3(1f, 1f, 1f);
    }
    
    public override void OnPointerExit(PointerEventData eventData)
    {
        base.OnPointerExit(eventData);
        transform.localScale = new Vector3(0.8f, 0.8f, 1f);
    }
    
    public override void OnPointerClick(PointerEventData eventData)
    {
        base.OnPointerClick(eventData);
        
        SoundManager.instance.PlayEffect("Music/3 ChapterThree/Section 1/Handbell Ring 00", false);
        
        mountainPath.ChooseDirection(value);
    }
}
