/*
 * Gives this object's mesh its own copy of its current material, then sets that copy's "_Color" to
 * a fixed RGBA value at start.
 */
using UnityEngine;
using Random = System.Random;

namespace GhostHitWall
{
    public class ChangeMaterial : MonoBehaviour
    {
        private void Start()
        {
            Material material = new Material(gameObject.GetComponent<MeshRenderer>().material);
            
            material.SetColor("_Color", new Color(0.8980392f, 0.47843137f, 0.49411765f, 1f));
            gameObject.GetComponent<MeshRenderer>().material = material;
        }
    }
}
