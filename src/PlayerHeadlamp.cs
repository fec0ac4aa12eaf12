/*
 * Sets the player's Light to the configured intensity and color at Start; others can change it
 * later through the static instance.
 */
using UnityEngine;

public class PlayerHeadlamp : MonoBehaviour
{
    public static PlayerHeadlamp instance;

    public float intensity = 0.1f;
    public Color color;
    private Light playerLight;

    private void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// playerLight is fetched in Start, so calls before Start have no light to set.
    /// </summary>
    public void ChangeLight(float intensity, Color color)
    {
        playerLight.intensity = intensity;
        playerLight.color = color;
    }

    private void Start()
    {
        playerLight = GetComponent<Light>();
        ChangeLight(intensity, color);
    }
}
