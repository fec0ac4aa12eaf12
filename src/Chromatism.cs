/*
 * Draws the whole camera image through the shader's material each frame by blitting source into
 * destination.
 */
using UnityEngine;
public class Chromatism : MonoBehaviour
{
    public Shader shader;
    private Material material;
    void Start()
    {
        material = new Material(shader);
    }
    void OnRenderImage(RenderTexture source, RenderTexture destination)
    {
        Graphics.Blit(source, destination, material);
    }
}
