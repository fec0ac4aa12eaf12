/*
 * Tracks whether the object tagged PrimaryPlayer is inside this trigger. enterRange is set on
 * enter and cleared on exit.
 */
using UnityEngine;

public class ClickableRange : MonoBehaviour 
{
    public bool enterRange;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("PrimaryPlayer"))
        {
            enterRange = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("PrimaryPlayer"))
        {
            enterRange = false;
        }
    }
}
