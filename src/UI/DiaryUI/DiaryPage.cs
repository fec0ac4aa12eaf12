/*
 * Holds one diary page's text. Show writes the given content into contentText, and Clear empties
 * it.
 */
using DG.Tweening;
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;

namespace UI.DiaryUI
{
    public class DiaryPage : MonoBehaviour
    {
        public Text contentText;
        
        private void Start()
        {
            // Falls back to the first child Text when none is assigned in the inspector. Show and
            // Clear both depend on contentText being set by the time they are called.
            if (!contentText)
            {
                contentText = GetComponentInChildren<Text>();
            }
        }

        public void Show(string diaryContent)
        {
            contentText.text = diaryContent;
        }

        public void Clear()
        {
            contentText.text = "";
        }
    }
}
