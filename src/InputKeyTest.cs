/*
 * While enabled, a keystroke layer named after this object logs a message on E; disabling pops the
 * top layer.
 */
using UnityEngine;

public class InputKeyTest : MonoBehaviour
{

    private void OnEnable()
    {
        QA.keystrokeMan.PushNewKeystorkeLayer(transform.name).RegisterKey(KeyCode.E,
            () => { Debug.LogError("第一层"); });
    }

    private void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();
    }
}
