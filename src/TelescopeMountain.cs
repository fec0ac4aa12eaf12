/*
 * Pans a telescope view opposite to the cursor's movement, clamped between two marker transforms.
 * On enable it recentres the view and shows and unlocks the virtual mouse, saving the mouse's
 * previous show and lock states, which OnDisable restores.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TelescopeMountain : MonoBehaviour
{
    public Transform leftTarget;
    public Transform rightTarget;

    private Vector3 pos;
    private Vector2 target;
    private float xDistance;
    private float yDistance;
    private bool showMouse;
    private bool lockState;
    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;
        GameController.manager.needHideMouse = true;
        showMouse = GameController.manager.virtualMouseUI.ShowMouse;
        GameController.manager.virtualMouseUI.SetShowState(true);
        lockState = GameController.manager.virtualMouseUI.LockMouse;
        QA.virtualMouseUI.SetLockState(false);
        pos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        xDistance = transform.localPosition.x;
        yDistance = transform.localPosition.y;
    }
    private void Update()
    {
        Vector2 currentPos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        // The content moves by 0.68 times the cursor delta in the opposite direction: starting at
        // 0, a cursor move of +100 in x sets target x to 68 and local x to -68.
        target = LimitDragScope(new Vector3((xDistance + (currentPos.x - pos.x) * 0.68f), (yDistance + (currentPos.y - pos.y) * 0.68f), 0)); ;
        transform.localPosition = new Vector2(-target.x, -target.y);
        pos = currentPos;
        xDistance = -transform.localPosition.x;
        yDistance = -transform.localPosition.y;
    }
    public Vector3 LimitDragScope(Vector3 vec)
    {
        // leftTarget gives the lower x bound and the upper y bound; rightTarget gives the upper x
        // bound and the lower y bound.
        vec.x = Mathf.Clamp(vec.x, leftTarget.transform.localPosition.x, rightTarget.transform.localPosition.x);
        vec.y = Mathf.Clamp(vec.y, rightTarget.transform.localPosition.y, leftTarget.transform.localPosition.y);
        return vec;
    }
    private void OnDisable()
    {
        GameController.manager.needHideMouse = false;
        QA.dragMan.isDragging = false;
        GameController.manager.virtualMouseUI.SetShowState(showMouse);
        GameController.manager.virtualMouseUI.SetLockState(lockState);
    }
}
