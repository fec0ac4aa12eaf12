/*
 * Mobile-only on-screen joystick that appears where a drag begins and turns the pointer's offset
 * into eight-way movement input. OnBeginDrag records the pointer's UI position as the origin and
 * places the box there, OnDrag moves the knob by the offset clamped to maxDragBoundary, and
 * GetJoystickInput turns the knob's local position into axis values of -1, 0 or 1. Update hides
 * the joystick and ends any drag whenever the player instance is missing or cannot move.
 */
using UnityEngine;
using UnityEngine.EventSystems;
/// <summary>
/// 虚拟摇杆，包含触控和鼠标
/// </summary>
public class VirtualJoystickControl : BaseDrag
{
    /// <summary>
    /// The first live instance is kept here. A copy that wakes while it still exists destroys its
    /// own GameObject.
    /// </summary>
    public static VirtualJoystickControl instance;
    public float maxDragBoundary = 200f; //拖拽范围
    public float minDragBoundary = 10f; //拖拽最低范围
    /// <summary>
    /// Gates OnDrag so the knob follows only after a drag has begun.
    /// </summary>
    bool isDraging;
    public CanvasGroup cg;
    public GameObject JoystickBox;
    public Transform joystickTrans;
    public float targetVerticalValue; //垂直方向的值
    public float targetHorizontalValue; //水平方向的值
    /// <summary>
    /// Origin for LimitJoystick's offsets.
    /// </summary>
    Vector3 startPos;
    private void Awake()
    {

        if (instance == null)
        {
            instance = this;
        }
        else
        {
            if (!ReferenceEquals(instance, this))
            {
                Destroy(gameObject);
            }
        }
    }
    private void OnEnable()
    {
        // The joystick turns itself off on enable unless the operating mode is Mobile.
        if (GameController.manager.operatingMode != OperatingMode.Mobile)
        {
            gameObject.SetActiveFast(false);
        }
    }
    public override void OnBeginDrag(PointerEventData eventData)
    {
        isDraging = true;
        startPos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        Util.SetCanvasGroupState(cg, true);
        JoystickBox.transform.localPosition = startPos;
        JoystickBox.SetActiveFast(true);
    }
    public override void OnEndDrag(PointerEventData eventData)
    {
        EndDrag();
    }
    /// <summary>
    /// Also called every frame by Update while movement is blocked; recentring the knob makes
    /// GetJoystickInput return zero.
    /// </summary>
    public void EndDrag()
    {
        isDraging = false;
        Util.SetCanvasGroupState(cg, false);
        JoystickBox.SetActiveFast(false);
        joystickTrans.localPosition = Vector3.zero;
    }
    public override void OnDrag(PointerEventData eventData)
    {
        if (isDraging)
        {
            LimitJoystick();
        }
    }
    private void Update()
    {
        if (!ReferenceEquals(null, PlayerControl.instance) && PlayerControl.instance.CanControlMove)
        {
            Util.SetCanvasGroupState(cg, true);
        }
        else
        {
            Util.SetCanvasGroupState(cg, false);
            EndDrag();
        }
    }
    public Vector2 GetJoystickInput()
    {
        // Knob offsets inside minDragBoundary count as no input.
        if (Vector2.Distance(joystickTrans.localPosition, Vector2.zero) < minDragBoundary)
        {
            return Vector2.zero;
        }
        else
        {
            //获得对应方向8个方向的值
            var tempVec2 = new Vector2(joystickTrans.localPosition.x, joystickTrans.localPosition.y);
            float getX = tempVec2.x > 0 ? 1 : -1;
            float getY = tempVec2.y > 0 ? 1 : -1;

            //此处为了避免斜方向操作
            if (Mathf.Abs(Vector2.Angle(tempVec2, Vector2.up)) < 20f || Mathf.Abs(Vector2.Angle(tempVec2, Vector2.down)) < 20f)
            {
                getX = 0;
            }
            if (Mathf.Abs(Vector2.Angle(tempVec2, Vector2.right)) < 20f || Mathf.Abs(Vector2.Angle(tempVec2, Vector2.left)) < 20f)
            {
                getY = 0;
            }

            tempVec2.x = getX;
            tempVec2.y = getY;
            return tempVec2;
        }
    }
    public void LimitJoystick()
    {
        var inputPos = Util.GetUIPos(GameController.manager.uiCanvas.gameObject);
        var finalPos = new Vector3(inputPos.x - startPos.x, inputPos.y - startPos.y, 0);

        // Offsets beyond the boundary keep their direction but are scaled to it: (300, 400) has
        // length 500 and with a boundary of 200 becomes (120, 160).
        if (Vector3.Distance(finalPos, Vector3.zero) < maxDragBoundary)
        {
            joystickTrans.localPosition = finalPos;
        }
        else
        {
            joystickTrans.localPosition = finalPos.normalized * maxDragBoundary;
        }
    }
}
