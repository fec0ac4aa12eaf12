/*
 * Draws a UI bar between two node transforms and tests whether two such bars intersect.
 * SetNodeTrans supplies the endpoints, and Update then re-fits the bar every frame, so it follows
 * the nodes as they move. IsCross compares only the endpoints' local positions, so both lines'
 * nodes are expected to share one parent space.
 */
using UnityEngine;

public class TapeTangleLine : MonoBehaviour
{
    public Transform trans1;
    public Transform trans2;
    RectTransform rectTrans;
    private void Start()
    {
        rectTrans = GetComponent<RectTransform>();
    }
    
    public void SetNodeTrans( Transform transform1, Transform transform2)
    {
        trans1 = transform1;
        trans2 = transform2;
    }

    // Update is called once per frame
    void Update()
    {
        if (trans1 != null && trans2 != null)
        {
            // The bar's height becomes the endpoint distance while its width is kept, so the
            // rect's vertical axis is the axis that gets stretched along the segment.
            rectTrans.sizeDelta = new Vector2(rectTrans.rect.width, Vector2.Distance(trans1.localPosition, trans2.localPosition));
            rectTrans.localPosition = (trans1.localPosition + trans2.localPosition) / 2;
            float degree;
            // Vector2.Angle is unsigned (0 to 180), so the reference axis changes with which end
            // is further right. For example, trans1 at (10,0) and trans2 at (0,0) give the
            // difference (10,0), whose angle to down is 90, which lays the bar flat.
            if (trans1.localPosition.x > trans2.localPosition.x)
            {
                degree = Vector2.Angle(trans1.localPosition - trans2.localPosition, Vector2.down);
            }
            else
            {
                degree = Vector2.Angle(trans1.localPosition - trans2.localPosition, Vector2.up);
            }
            rectTrans.localEulerAngles = new Vector3(0,0,degree);
        }
    }

    public static bool IsCross(TapeTangleLine line1, TapeTangleLine line2)
    {
        Vector3 p1 = line1.trans1.localPosition;
        Vector3 p2 = line1.trans2.localPosition;
        Vector3 p3 = line2.trans1.localPosition;
        Vector3 p4 = line2.trans2.localPosition;

        // A shared endpoint is never a crossing, so lines meeting at a common node are not
        // counted.
        if (p1 == p3 || p1 == p4 || p2 == p3 || p2 == p4)
        {
            return false;
        }
        // Bounding-box rejection: boxes that do not overlap on x or y cannot hold an intersection.
        if (Mathf.Max(p1.x, p2.x) < Mathf.Min(p3.x,p4.x) || Mathf.Max(p3.x, p4.x) < Mathf.Min(p1.x, p2.x) || Mathf.Max(p1.y, p2.y) < Mathf.Min(p3.y, p4.y) ||Mathf.Max(p3.y, p4.y) < Mathf.Min(p1.y, p2.y))
        {
            return false;
        }
        // Straddle test: the z parts of the crosses have the same sign when both points lie on one
        // side of the other segment, and their dot product is then positive. A zero result,
        // meaning an endpoint touches the other line, still counts as a cross.
        if (Vector3.Dot(Vector3.Cross(p1-p3,p4-p3),Vector3.Cross(p2 - p3, p4 - p3))>0 
            || Vector3.Dot(Vector3.Cross(p3-p1,p2-p1),Vector3.Cross(p4 - p1, p2 - p1)) > 0)
        {
            return false;
        }
        return true;
    }
}
