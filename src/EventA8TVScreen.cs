/*
 * Flickers a screen by setting its emission color to a random gray every 0.05 to 0.1 seconds,
 * forever.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventA8TVScreen : MonoBehaviour
{
    private MeshRenderer meshRenderer;
    private void Start() 
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // Replacing the material with a copy gives this renderer its own instance.
        // sharedMaterials[0] then refers to that copy, so other renderers using the original are
        // not recolored.
        meshRenderer.material = new Material(meshRenderer.material);
        StartCoroutine(BlinkScreen());
    }

    IEnumerator BlinkScreen()
    {
        while(true)
        {
            // The gray level runs from 66 to 155 out of 255, about 0.26 to 0.61.
            float colorValue = UnityEngine.Random.Range(66.0f,155.0f)/255.0f;
            meshRenderer.sharedMaterials[0].SetColor("_EmissionColor", new Color(colorValue,colorValue,colorValue,1.0f));
            float waitTime = UnityEngine.Random.Range(0.05f,0.1f);
            yield return new WaitForSeconds(waitTime);
        }
    }
}
