/*
 * Empty MonoBehaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class PlayerInputAlone : MonoBehaviour
{
    void Start()
    {

    }

    void Update()
    {
        
    }
}
