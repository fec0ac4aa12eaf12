/*
 * Gives a calendar mesh its own material built from calendarMaterial, passing it the texture and
 * texture count. It then chooses the shown "_Index" from the current section and whether that
 * section's task id is already held. After that it listens for task-finish messages to advance the
 * index while the scene runs, and unsubscribes on destroy.
 */
using TinyMessenger;
using UnityEngine;

public class CalendarObject : MonoBehaviour
{
    public Material calendarMaterial;
    public Texture calendarTexture;
    public int textureCount;

    private MeshRenderer meshRenderer;
    private TinyMessageSubscriptionToken token;

    private void Start()
    {
        meshRenderer = GetComponent<MeshRenderer>();
        // A separate copy, so changing the index here doesn't touch other renderers that use
        // calendarMaterial.
        meshRenderer.material = new Material(calendarMaterial);
        meshRenderer.material.SetInt("_Count", textureCount);
        meshRenderer.material.SetTexture("_MainTex", calendarTexture);
        // Section 200003 always shows 0. Sections 200001, 200002 and 200004 show 1 once their task
        // is held, otherwise 0. Sections 200005 and 200006 show 2 once held, otherwise 1. Any
        // other section keeps the material's own index.
        switch (GameController.manager.envInfo.curSection)
        {
            case 200003:
                meshRenderer.material.SetInt("_Index", 0);
                break;
            case 200001:
                if (QA.taskMan.HasTaskId(300128))
                {
                    meshRenderer.material.SetInt("_Index", 1);
                }
                else
                {
                    meshRenderer.material.SetInt("_Index", 0);
                }

                break;
            case 200002:
                if (QA.taskMan.HasTaskId(300143))
                {
                    meshRenderer.material.SetInt("_Index", 1);
                }
                else
                {
                    meshRenderer.material.SetInt("_Index", 0);
                }

                break;
            case 200004:
                if (QA.taskMan.HasTaskId(300164))
                {
                    meshRenderer.material.SetInt("_Index", 1);
                }
                else
                {
                    meshRenderer.material.SetInt("_Index", 0);
                }

                break;
            case 200005:
                if (QA.taskMan.HasTaskId(300060))
                {
                    meshRenderer.material.SetInt("_Index", 2);
                }
                else
                {
                    meshRenderer.material.SetInt("_Index", 1);
                }
                break;
            case 200006:
                if (QA.taskMan.HasTaskId(300203))
                {
                    meshRenderer.material.SetInt("_Index", 2);
                }
                else
                {
                    meshRenderer.material.SetInt("_Index", 1);
                }
                break;
        }
        // Mirrors the switch above for tasks finished while the object lives. It doesn't check the
        // section, so any of these ids sets its index.
        token = QA.msgHub.Subscribe<FinishTaskMessage>(m =>
        {
            switch (m.id)
            {
                case 300128:
                case 300143:
                case 300164:
                    meshRenderer.material.SetInt("_Index", 1);
                    break;
                case 300060:
                case 300203:
                    meshRenderer.material.SetInt("_Index", 2);
                    break;
            }
        });
    }

    private void OnDestroy()
    {
        // Stops the hub from running the lambda, which uses meshRenderer, after this object is
        // gone.
        QA.msgHub.Unsubscribe(token);
    }
}
