using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A slide projector: its light and the screen renderer are on while the state is on, and the
/// screen shows images[slideshow index].
/// </summary>
public class ProjectorSim : MonoBehaviour
{
    public Light projectorLight;
    public Renderer screenRenderer;
    public List<Texture2D> images = new List<Texture2D>();

    public void SetSlideshowIndex(int index)
    {
        screenRenderer.material.mainTexture = images[index];
    }

    public void SetState(bool on)
    {
        projectorLight.enabled = on;
        screenRenderer.enabled = on;
    }

    public void SetState(bool on, float intensity, float range)
    {
        SetState(on);
        projectorLight.intensity = intensity;
        projectorLight.range = range;
    }
}
