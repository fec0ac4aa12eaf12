using System;
using UnityEngine;

/// <summary>
/// A position kept as three doubles so that LitJson writes and reads it (it has no Vector3 or float
/// support); EnvironmentInfo reads the fields back with (double) casts.
/// </summary>
[Serializable]
public class JsonVector
{
    public double x;
    public double y;
    public double z;

    public JsonVector(Vector3 vector)
    {
        x = vector.x;
        y = vector.y;
        z = vector.z;
    }

    public JsonVector(double x, double y, double z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Vector3 ToVector3()
    {
        return new Vector3((float)x, (float)y, (float)z);
    }
}
