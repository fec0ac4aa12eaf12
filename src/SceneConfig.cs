/*
 * Exposes one public Transform, colliderParent, for other code to read per scene.
 */
using UnityEngine;

public class SceneConfig : MonoBehaviour
{
    public Transform colliderParent;
    
}
