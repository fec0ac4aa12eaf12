/*
 * Manages one row of answer toggles. Enabling the row switches every toggle off. Choosing a toggle
 * stores its sibling index as curAnswer and publishes a HomeworkMessage, which DetailHomework uses
 * to rebuild its combined answer. Every frame, the toggles are locked while the dialog UI is
 * active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Homework
{
    public class HomeworkToggleGroup : MonoBehaviour
    {
        public List<Toggle> toggleList = new List<Toggle>();
        public string curAnswer;
        void OnEnable()
        {
            // Only the toggles are cleared here; curAnswer keeps its last value.
            for (int i = 0; i < toggleList.Count; i++)
            {
                toggleList[i].isOn = false;
            }
        }

        void Start()
        {
            foreach (var t in toggleList)
            {
                t.onValueChanged.AddListener((isOn) =>
                {
                    if (isOn)
                    {
                        SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/squibble01short", false, 1f, 0f, null);
                        // After the first choice, the ToggleGroup no longer lets the row return to
                        // having nothing selected.
                        GetComponent<ToggleGroup>().allowSwitchOff = false;
                        // The answer is the toggle's position under its parent, so reordering the
                        // children in the hierarchy changes the answer values, even if
                        // toggleList's order stays the same.
                        curAnswer = t.transform.GetSiblingIndex().ToString();
                        QA.msgHub.Publish(new HomeworkMessage());
                    }
                });
            }
        }

        void Update()
        {
            for (int i = 0; i < toggleList.Count; i++)
            {
                toggleList[i].interactable = !QA.dialogUI.gameObject.activeInHierarchy;
            }
        }
    }
}
