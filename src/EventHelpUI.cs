/*
 * Hides both the left and the right telephone objects when Reset is called; nothing here shows
 * them.
 */
using UnityEngine;
using InControl;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using Spine.Unity;
using UnityEngine.EventSystems;
using UnityEngine.Video;

public class EventHelpUI : MonoBehaviour
{
    public GameObject leftTelephoneGo;

    public GameObject rightTelephoneGo;

    public void Reset()
    {
        leftTelephoneGo.SetActiveFast(false);
        rightTelephoneGo.SetActiveFast(false);
    }
}
