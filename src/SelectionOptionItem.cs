/*
 * Displays one choice and runs its callback on click; each frame it compares itself with
 * SelectionConfirmUI.selectedItem and calls SetSelected only when that changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class SelectionOptionItem : MonoBehaviour
{
    public Button selfBtn;
    public Text optionText;
    public ChangeStyle changeTextColor;

    SelectionOptionInfo selectionOptionInfo;

    bool selected;

    void Start()
    {
        selfBtn.onClick.AddListener(() =>
        {
            // Reads the info at click time, so the callback set by the latest SetContent is used.
            selectionOptionInfo.callback?.Invoke();
        });
    }

    public void SetContent(SelectionOptionInfo info)
    {
        selectionOptionInfo = info;
        optionText.text = info.text;
    }

    void Update()
    {
        if(SelectionConfirmUI.selectedItem != this && selected)
        {
            selected = false;
            changeTextColor.SetSelected(false);
        }else if(SelectionConfirmUI.selectedItem == this && !selected)
        {
            selected = true;
            changeTextColor.SetSelected(true);
        }
    }

}
