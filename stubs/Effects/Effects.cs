// Stand-in for small effect assets (Simple 2D Weather Effects fog, Beautify component, Volumetric Lights), written from the game's calls; not the assets' code. They only keep the values set on them.
using UnityEngine;

namespace UB.Simple2dWeatherEffects.Standard
{
    public class EffectBase : MonoBehaviour
    {
    }

    public class D2FogsNoiseTexPE : EffectBase
    {
        public Transform CamTransform;
        public float CameraSpeedMultiplier = 1f;
        public float Size = 3f;
        public float HorizontalSpeed = 0.005f;
        public float VerticalSpeed = 0.005f;
        public float Density = 0.3f;
        public float[] fadeParametersX = new float[3];
        public float[] fadeParametersY = new float[3];
    }
}

namespace BeautifyEffect
{
    public class Beautify : MonoBehaviour
    {
        public float sharpen, brightness, contrast, saturate, daltonize;
        public Color tintColor;
        public bool bloom;
        public float bloomIntensity, bloomThreshold;
        public bool vignetting;
        public Color vignettingColor;
        public Vector2 vignettingCenter;
        public float vignettingFade, vignettingBlink, vignettingAspectRatio;
        public bool lut;
        public float lutIntensity;
        public Texture2D lutTexture;
        public bool blur;
        public float blurIntensity;
        public bool chromaticAberration;
        public float chromaticAberrationIntensity, chromaticAberrationSmoothing;
    }
}

namespace VolumetricLights
{
    public class VolumetricLight : MonoBehaviour
    {
    }
}
