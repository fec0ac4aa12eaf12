/*
 * On Awake, sets up the main camera's Beautify post effect for each scene. Scenes 201–203 always
 * get the Dark201 look, while 204, 208 and 209 get their dark looks only once task 10800 is held.
 * Each preset writes one fixed set of values. Dark201 and Dark209 also swap the skybox, refresh
 * ambient lighting and hide the baked and mixed light groups. The Storm and Normal presets instead
 * set tint, vignetting and bloom.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

public class SceneBeautify : MonoBehaviour
{
    private BeautifyEffect.Beautify beautify;

    public Texture2D lutTexture2d;
    public Material skyBoxMaterial;
    public List<Material> otherMaterial;

    private void Awake()
    {
        // Uses the first Beautify on the main camera. Sharpen is zeroed for every scene, whether
        // or not a preset follows.
        beautify = GameController.manager.cameraEffect.FindCameraBeautify(RalnoVik.CameraType.MAIN_CAMERA)[0];
        beautify.sharpen = 0.0f;
        var sceneName = SceneManager.GetActiveScene().name;
        switch (sceneName)
        {
            // Matches any of the three scene names.
            case "201" or "202" or "203":
                Dark201();
                break;
        }
        // A separate switch, so scenes 201–203 don't depend on task 10800.
        if (QA.taskMan.HasTaskId(10800))
        {
            switch (sceneName)
            {
                case "208":
                    Dark208();
                    break;
                case "209":
                    Dark209();
                    break;
                case "204":
                    Dark204();
                    break;
            }
        }
    }

    private void Dark209()
    {
        // Found by path; if either object is missing, the call fails with a null reference.
        GameObject.Find("Light/Baked").gameObject.SetActiveFast(false);
        GameObject.Find("Light/Mixed").gameObject.SetActiveFast(false);
        // Swaps the skybox, then calls DynamicGI.UpdateEnvironment so ambient lighting follows the
        // new skybox.
        RenderSettings.skybox = skyBoxMaterial;
        DynamicGI.UpdateEnvironment();
        beautify.sharpen = 0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.lut = true;
        beautify.lutTexture = lutTexture2d;
        beautify.lutIntensity = 0.249f;
        // It differs from Dark201 in contrast (0.667 vs 0.964), brightness (0.74 vs 0.187) and
        // saturate (-2 vs -1.2), but uses the same LUT strength, 0.249.
        beautify.contrast = 0.667f;
        beautify.brightness = 0.74f;
        beautify.daltonize = 0;
        beautify.saturate = -2;
    }

    private void Dark201()
    {
        RenderSettings.skybox = skyBoxMaterial;
        DynamicGI.UpdateEnvironment();
        GameObject.Find("Light/Baked").SetActiveFast(false);
        GameObject.Find("Light/Mixed").SetActiveFast(false);
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.lut = true;
        beautify.lutTexture = lutTexture2d;
        beautify.lutIntensity = 0.249f;
        beautify.contrast = 0.964f;
        beautify.brightness = 0.187f;
        beautify.daltonize = 0;
        beautify.saturate = -1.2f;
    }

    /// <summary>
    /// Keeps the scene's skybox and lights and uses the strongest LUT of the dark presets, 0.722.
    /// </summary>
    private void Dark204()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.lut = true;
        beautify.lutTexture = lutTexture2d;
        beautify.lutIntensity = 0.722f;
        beautify.contrast = 0.638f;
        beautify.brightness = 0.74f;
        beautify.daltonize = 0;
        beautify.saturate = -2;
    }

    /// <summary>
    /// The only public preset. It uses LUT 0.499 and the highest brightness of the dark presets,
    /// 0.926.
    /// </summary>
    public void Dark208()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.lut = true;
        beautify.lutTexture = lutTexture2d;
        beautify.lutIntensity = 0.499f;
        beautify.contrast = 0.882f;
        beautify.brightness = 0.926f;
        beautify.daltonize = 0;
        beautify.saturate = -2;
    }

    /// <summary>
    /// The Storm presets and Normal104 share vignetting and bloom (intensity 0.04, threshold 0.17)
    /// and set tintColor, which the Dark presets leave alone.
    /// </summary>
    private void Storm105()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        beautify.contrast = 0.789f;
        beautify.brightness = 1.146f;
        // The tint is built from 0–255 values divided by 255. For example, alpha 223/255 ≈ 0.875.
        beautify.tintColor = new Color((float)192 / 255, (float)207 / 255, (float)207 / 255, (float)223 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }

    private void Storm103()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        beautify.contrast = 0.789f;
        beautify.brightness = 1.146f;
        // Differs from Storm105 only in tint.
        beautify.tintColor = new Color((float)164 / 255, (float)171 / 255, (float)176 / 255, (float)223 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }

    private void Storm104()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        beautify.contrast = 0.789f;
        beautify.brightness = 1.146f;
        beautify.tintColor = new Color((float)197 / 255, (float)137 / 255, (float)90 / 255, (float)194 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }

    private void Normal104()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        beautify.contrast = 0.789f;
        beautify.brightness = 1.146f;
        // Differs from Storm104 only in tint, and uses full alpha: 255/255 = 1.
        beautify.tintColor = new Color((float)236 / 255, (float)211 / 255, (float)135 / 255, (float)255 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }

    private void Storm101()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        // Storm101 and Storm102 use contrast 0.84 and brightness 1.03 instead of 0.789 and 1.146,
        // and differ from each other only in tint.
        beautify.contrast = 0.84f;
        beautify.brightness = 1.03f;
        beautify.tintColor = new Color((float)216 / 255, (float)219 / 255, (float)221 / 255, (float)223 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }

    private void Storm102()
    {
        beautify.sharpen = 0.0f;
        beautify.chromaticAberrationSmoothing = 10;
        beautify.saturate = -2;
        beautify.contrast = 0.84f;
        beautify.brightness = 1.03f;
        beautify.tintColor = new Color((float)176 / 255, (float)189 / 255, (float)197 / 255, (float)223 / 255);
        beautify.vignetting = true;
        beautify.bloomIntensity = 0.04f;
        beautify.bloomThreshold = 0.17f;
        beautify.bloom = true;
    }
}
