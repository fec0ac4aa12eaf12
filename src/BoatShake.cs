/*
 * Rocks the object about x and z, reversing an axis's rotation direction on each frame its Euler
 * angle lies between 2 and 358 degrees.
 */
using UnityEngine;

public class BoatShake : MonoBehaviour
{
    private float z_Speed = 2;

    private float x_Speed = 1;
    void Update()
    {
        // eulerAngles reports 0–360, so a small negative tilt reads just under 360 and falls
        // outside both ranges, as does a tilt under 2.
        if (this.transform.eulerAngles.z >= 2 && this.transform.eulerAngles.z <= 180)
        {
            z_Speed = -z_Speed;
        }
        else if (this.transform.eulerAngles.z <= 358 && this.transform.eulerAngles.z >= 180)
        {
            z_Speed = -z_Speed;
        }
        if (this.transform.eulerAngles.x >= 2 && this.transform.eulerAngles.x <= 180)
        {
            x_Speed = -x_Speed;
        }
        else if (this.transform.eulerAngles.x >= 180 && this.transform.eulerAngles.x <= 358)
        {
            x_Speed = -x_Speed;
        }
        // Speeds are in degrees per second: at 60 fps the z step is 2/60 ≈ 0.033 degrees per
        // frame.
        transform.Rotate(x_Speed * Time.deltaTime, 0, z_Speed * Time.deltaTime);
    }
}
