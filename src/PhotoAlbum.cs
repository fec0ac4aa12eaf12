/*
 * Shows a photo album UI. A gamepad Action1 press or a click on the album button opens the book
 * and its tip. Each photo button shows its paired photo and hides the one shown before.
 */
using System.Collections.Generic;
using InControl;
using UnityEngine;
using UnityEngine.UI;

public class PhotoAlbum : MonoBehaviour
{
    public Button albumButton;

    public List<Button> photoButtons;

    public List<GameObject> photoObjs;

    public GameObject bookOpen;

    public TipUI tipUI;

    private GameObject lastOpenImage;

    private KeystrokeLayer layer;

    private void OnEnable()
    {
        // The Action1 handler is registered through a delayed call whose condition is that a base
        // UI layer for this transform can be found.
        Util.DelayExecuteByMono(this, () =>
        {
            layer = KeystrokeManager.FindBaseUILayer(transform);

            layer.RegisterHandle(InputControlType.Action1, null, (inputControl) =>
            {
                albumButton.onClick.Invoke();
            });
        },
        () => KeystrokeManager.FindBaseUILayer(transform) != null);

        tipUI.gameObject.SetActiveFast(false);
    }

    void Start()
    {
        albumButton.onClick.AddListener(() =>
        {
            albumButton.gameObject.SetActiveFast(false);

            bookOpen.SetActiveFast(true);

            tipUI.gameObject.SetActiveFast(true);
        });

        for (var i = 0; i < photoButtons.Count; i++)
        {
            // photoButtons and photoObjs are paired by index; the copied index keeps each listener
            // bound to its own photo, not the loop's final value.
            var index = i;

            photoButtons[i].onClick.AddListener(() =>
            {
                if (lastOpenImage != null)
                {
                    lastOpenImage.SetActiveFast(false);
                }

                lastOpenImage = photoObjs[index];

                lastOpenImage.SetActiveFast(true);

                QA.dialogUI.ShowTip("100002_common_162");
            });
        }
    }
}
