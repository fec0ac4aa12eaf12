/*
 * Moves this object at 5 units per second under controller input, through a keystroke layer pushed
 * on enable and popped on disable. The handlers only write number, a direction code, and Update
 * translates by it: 1 is up, -1 down, 2 right, -2 left and 0 stopped.
 */
using UnityEngine;
using InControl;
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine.EventSystems;

public class InputKeyTest2 : MonoBehaviour
{
    private int number;

    private void OnEnable()
    {
        var layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
        // The first handler chooses up or down by the sign of the value, and the second resets to
        // 0. Action1 and Action2 only log.
        layer.RegisterHandle(InputControlType.Command, (inputControl) =>
        {
            if (inputControl.Value > 0)
            {
                number = 1;
            }
            else
            {
                number = -1;
            }
        }, (inputControl) =>
        {
            number = 0;
        });

        layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
        {
            Debug.LogError("按下" + InputControlType.Action1);
        });

        layer.RegisterHandle(InputControlType.Action2, null, (inputControl) =>
        {
            Debug.LogError("按下" + InputControlType.Action2);
        });

        layer.RegisterHandle(InputControlType.Analog2, null, inputControl => 
        {
        
        });

        // The three delegates map to right, left and stop.
        layer.RegisterAxis("Horizontal", () => 
        {
            number = 2;
        }, () => {
            number = -2;
        }, () => { 
            number = 0;
        });
    }

    private void Update()
    {
        if (number == 1)
        {
            transform.Translate(Vector3.up * 5 * Time.deltaTime);
        }
        else if(number == -1)
        {
            transform.Translate(Vector3.down * 5 * Time.deltaTime);
        }else if(number == 2)
        {
            transform.Translate(Vector3.right * 5 * Time.deltaTime);
        }
        else if(number == -2)
        {
            transform.Translate(Vector3.left * 5 * Time.deltaTime);
        }
    }

    private void OnDisable()
    {
        QA.keystrokeMan.PopTopKeystorkeLayer();
    }
}
