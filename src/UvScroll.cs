using UnityEngine;

public class UvScroll : MonoBehaviour
{
    /*
 * Script to scroll the UV map of an object by the
 * specified speed.
 */

    public float scrollSpeed_u = 0.5f;
    public float scrollSpeed_v = 0.5f;
    private Renderer rend;

    void Start()
    {
        rend = GetComponent<Renderer>();
    }
    void Update()
    {
        // Offset grows with Time.time. The minus sign scrolls toward negative UV for positive
        // speeds.
        float offset_u = Time.time * -scrollSpeed_u;
        float offset_v = Time.time * -scrollSpeed_v;
        rend.material.SetTextureOffset("_MainTex", new Vector2(offset_u, offset_v));
    }
}
