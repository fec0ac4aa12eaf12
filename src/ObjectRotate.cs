/*
 * Swings the object between its starting Euler angles and endAngles, eased with SmoothStep; one
 * full back-and-forth takes 2/speed seconds, which is 4 at 0.5.
 */
using UnityEngine;

public class ObjectRotate : MonoBehaviour
{
    public float speed = 0.5f;

    public Vector3 endAngles;

    Vector3 startAngles;

    void Start()
    {
        startAngles = transform.eulerAngles;
    }

    void Update()
    {
        float v = Mathf.PingPong(Time.time * speed, 1.0f);
        v = Mathf.SmoothStep(0.0f, 1.0f, v);
        Vector3 angles = Vector3.Slerp(startAngles, endAngles, v);
        transform.eulerAngles = angles;
    }
}
