/*
 * Blurs the rendered frame as a post effect. Start waits until GameController.manager exists, then
 * copies the blur settings from its baseSetting. Each frame OnRenderImage scales the source down,
 * then runs the material's pass 0 and pass 1 once per iteration with a growing blur size, and
 * blits the result to the destination. Update keeps this camera's field of view equal to the main
 * camera's.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Rendering.PostProcessing;

/// <summary>
/// 后台背景模糊
/// </summary>
public class BlurBackground : MonoBehaviour
{
    public Camera mainCamera;
    public Camera currentCamera;
    public Material material;

    /// <summary>
    /// 迭代模糊背景次数 建议2-3次
    /// </summary>
    [Range(0, 4)]
    public int iterations = 3;

    /// <summary>
    /// 模糊参数 0.2-3
    /// </summary>
    [Range(0.2f, 3.0f)]
    public float blurSpread = 0.6f;

    /// <summary>
    /// 模糊作用时，基于屏幕的压缩分辨率 建议2-8
    /// </summary>
    [Range(1, 8)]
    public int downSample = 2;

    /// <summary>
    /// Start runs as a coroutine, so until the manager appears the inspector values are the ones
    /// used.
    /// </summary>
    IEnumerator Start()
    {
        yield return new WaitUntil(() =>
        {
            return GameController.manager != null;
        });
        this.iterations = GameController.manager.baseSetting.iterations;
        this.blurSpread = GameController.manager.baseSetting.blurSpread;
        this.downSample = GameController.manager.baseSetting.downSample;
    }

    void OnRenderImage(RenderTexture src, RenderTexture dest)
    {
        if (material != null)
        {
            // For example, a 1920x1080 source with downSample 2 uses 960x540 buffers.
            int length = src.width / downSample;
            int height = src.height / downSample;

            RenderTexture buffer0 = RenderTexture.GetTemporary(length, height, 0);

            buffer0.filterMode = FilterMode.Bilinear;
            Graphics.Blit(src, buffer0);

            for (int i = 0; i < iterations; i++)
            {
                // With blurSpread 0.6 and 3 iterations, the blur sizes are 1.0, 1.6 and 2.2.
                material.SetFloat("_BlurSize", 1.0f + i * blurSpread);

                RenderTexture buffer1 = RenderTexture.GetTemporary(length, height, 0);

                Graphics.Blit(buffer0, buffer1, material, 0);

                // Each temporary buffer is released as soon as it has been read, so at most two
                // are held at once.
                RenderTexture.ReleaseTemporary(buffer0);
                buffer0 = buffer1;
                buffer1 = RenderTexture.GetTemporary(length, height, 0);

                Graphics.Blit(buffer0, buffer1, material, 1);

                RenderTexture.ReleaseTemporary(buffer0);
                buffer0 = buffer1;
            }
            Graphics.Blit(buffer0, dest);
            RenderTexture.ReleaseTemporary(buffer0);
        }
        else
        {
            // With no material, the frame passes through unchanged.
            Graphics.Blit(src, dest);
        }
    }
    void Update()
    {
        // Matching the field of view keeps the blurred image lined up with the main camera's zoom,
        // which CameraControl changes.
        currentCamera.fieldOfView = mainCamera.fieldOfView;
    }
}
