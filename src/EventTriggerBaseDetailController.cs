/*
 * Base for per-event handlers: HandleEvent finds the Main Camera and its CameraControl on first
 * use and caches both for overriding subclasses.
 */
using UnityEngine;

public class EventTriggerBaseDetailController
{
    protected Camera mainCamera;
    protected CameraControl cameraControl;
    
	public virtual void HandleEvent(string eventId)
	{
        if(mainCamera == null)
        {
            mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        }

        if(cameraControl == null)
        {
            cameraControl = mainCamera.GetComponent<CameraControl>();
        }
	}
}
