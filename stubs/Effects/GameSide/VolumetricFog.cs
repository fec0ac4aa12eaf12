// Stand-in for Volumetric Fog (global VolumetricFog component), written from the game's calls; not the asset's code.
// Compiled with the game because m_Wind is the game's own Wind; it only keeps the values set on it.
using UnityEngine;

public class VolumetricFog : MonoBehaviour
{
    public float m_GlobalDensityMult, m_NearClip, m_FarClipMax, m_ConstantFog;
    public float m_HeightFogAmount, m_HeightFogExponent, m_HeightFogOffset;
    public float m_NoiseFogAmount, m_NoiseFogScale;
    public Wind m_Wind;
    public float m_Anisotropy, m_AmbientLightIntensity;
}
