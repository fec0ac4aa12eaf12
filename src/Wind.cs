/*
 * Draws a gizmo when selected: an arrow outline in the local XZ plane, then the same outline
 * turned 90 degrees about local z, showing which way the wind points.
 */
using UnityEngine;
using Sirenix.OdinInspector;

public class Wind : MonoBehaviour
{
    [MinValue(0f)]
    public float m_Speed = 1f;
    void OnDrawGizmosSelected()
    {
        // The points trace an arrow pointing toward +z, and the last point repeats the first.
        Vector3[] points = new Vector3[]
        {
            new Vector3(0, 0, 1.5f),

            new Vector3(1, 0, 0.5f),
            new Vector3(0.5f, 0, 0.5f),
            new Vector3(0.5f, 0, -1),

            new Vector3(-0.5f, 0, -1),
            new Vector3(-0.5f, 0, 0.5f),
            new Vector3(-1, 0, 0.5f),

            new Vector3(0, 0, 1.5f),
        };
        // The gizmo is drawn in local space, so it follows the object's position, rotation and
        // scale; the later multiplication keeps this and adds the 90-degree turn.
        Gizmos.matrix = transform.localToWorldMatrix;
        int len = points.Length;
        for (int i = 0; i < len; ++i)
        {
            // The modulo wraps the last segment back to index 0, which gives a zero-length line
            // because those two points match.
            Gizmos.DrawLine(points[i], points[(i + 1) % len]);
        }
        /*使用matrix来进行旋转变换*/
        Gizmos.matrix *= Matrix4x4.TRS(Vector3.zero, Quaternion.Euler(0, 0, 90), Vector3.one);
        for (int i = 0; i < len; ++i)
        {
            Gizmos.DrawLine(points[i], points[(i + 1) % len]);
        }
    }

}
