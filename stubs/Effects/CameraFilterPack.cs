// Stand-in for Camera Filter Pack (CameraFilterPack_* components), written from the game's calls; not the asset's code.
// Each filter only keeps the values the game sets; no image effect is rendered here.
using UnityEngine;

/// <summary>
/// These fields start at 0 and have no Range limits, while the asset's components declare inspector
/// slider ranges and mostly nonzero defaults, so a value the game never sets reads 0 here.
/// </summary>
public class CameraFilterPack_Color_Chromatic_Aberration : MonoBehaviour
{
    public float Offset;
}

public class CameraFilterPack_Blur_Tilt_Shift : MonoBehaviour
{
    public float Amount, Position, Smooth, Size;
    public int FastFilter;
}

public class CameraFilterPack_Blur_Focus : MonoBehaviour
{
    public float _Size, _Eyes;
}

public class CameraFilterPack_NightVisionFX : MonoBehaviour
{
    public float _Binocular_Size, OnOff;
}

public class CameraFilterPack_Blur_Steam : MonoBehaviour
{
    public float Radius, Quality;
}

public class CameraFilterPack_Blur_Movie : MonoBehaviour
{
    public float Radius, Factor;
    public int FastFilter;
}

public class CameraFilterPack_Blur_BlurHole : MonoBehaviour
{
    public float Size, _Radius, _CenterX, _CenterY;
}

public class CameraFilterPack_Distortion_Twist : MonoBehaviour
{
    public float Distortion, Size;
}

public class CameraFilterPack_FX_EarthQuake : MonoBehaviour
{
    public float X, Y, Speed;
}

public class CameraFilterPack_FX_Spot : MonoBehaviour
{
    public float Radius, Range;
}

public class CameraFilterPack_TV_Noise : MonoBehaviour
{
    public float Fade;
}

public class CameraFilterPack_Colors_Adjust_ColorRGB : MonoBehaviour
{
    public float Red;
}

public class CameraFilterPack_OldFilm_Cutting1 : MonoBehaviour
{
    public float Luminosity, Speed;
}

public class CameraFilterPack_Glasses_On : MonoBehaviour
{
    public float VisionBlur, Fade;
}

public class CameraFilterPack_Gradients_ElectricGradient : MonoBehaviour
{
    public float Fade;
}

public class CameraFilterPack_Gradients_Tech : MonoBehaviour
{
    public float Fade;
}

public class CameraFilterPack_Colors_Adjust_FullColors : MonoBehaviour
{
    public float Red_R;
}

public class CameraFilterPack_FX_Glitch1 : MonoBehaviour
{
    public float Glitch;
}

public class CameraFilterPack_Gradients_Hue : MonoBehaviour
{
    public float Switch, Fade;
}

public class CameraFilterPack_TV_Old_Movie : MonoBehaviour
{
    public float Distortion;
}

public class CameraFilterPack_Color_Invert : MonoBehaviour
{
    public float _Fade;
}
