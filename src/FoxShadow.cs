/*
 * Every frame, places this shadow on the player's facing side, offset 5 units, with x scale
 * flipped to match directionScale.
 */
using UnityEngine;

public class FoxShadow : MonoBehaviour
{
    private void Update() {
        if (PlayerControl.instance.directionScale == 1) {
            transform.localPosition = new Vector3(5, 0.72f, 1.17f);
            transform.localScale = new Vector3(2, 2, 2);
        }
        else {
            transform.localPosition = new Vector3(-5, 0.72f, 1.17f);
            transform.localScale = new Vector3(-2, 2, 2);
        }
    }
}
