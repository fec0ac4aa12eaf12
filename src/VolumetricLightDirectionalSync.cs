/*
 * Keeps this object's Light in step with a chosen directional light, copying its forward
 * direction, color and intensity every LateUpdate, also in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
[AddComponentMenu("")] // Hide from the menu
public class VolumetricLightDirectionalSync : MonoBehaviour
{
    Light fakeLight;
    public Light directionalLight;

    void OnEnable()
    {
        // The light is fetched in OnEnable, so it is ready before the next LateUpdate.
        fakeLight = GetComponent<Light>();
    }

    void LateUpdate()
    {
        if (directionalLight != null)
        {
            transform.forward = directionalLight.transform.forward;
            fakeLight.color = directionalLight.color;
            fakeLight.intensity = directionalLight.intensity;
        }
    }
}
