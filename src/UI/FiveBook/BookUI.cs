/*
 * Holds the solved state and the selection for the book puzzle and applies the swaps BookItem
 * requests. A BookItemMessage swaps the sibling order of the two matching MoveBookItem children. A
 * BookUICheckOrderMessage compares the children's index values, read in sibling order, with
 * correctPassword. The solved flag is written to the "fiveBook" info object, which OnEnable reads
 * to restore the solved order; an unsolved puzzle goes back to its starting order when disabled.
 * Horizontal axis input steps a virtual mouse across the BookItem children in console mode.
 */
using System.Collections.Generic;
using UnityEngine;

namespace UI.FiveBook
{
    public class BookUI : MonoBehaviour
    {
        /// <summary>
        /// Static and shared with BookItem, which ignores clicks while it is true.
        /// </summary>
        public static bool isCorrect = false;
        public static BookItem selectedBookItem;
        public int articleBaseId;
        public  List<MoveBookItem> moveBook = new List<MoveBookItem>();
        private int virtualIndex = -1;
        private string correctPassword = "01234";
        private MoveBookItem moveBookItem1;
        private MoveBookItem moveBookItem2;
        private TinyMessenger.TinyMessageSubscriptionToken token;
        private TinyMessenger.TinyMessageSubscriptionToken token2;
        public  List<BookItem> resetBookItemList = new List<BookItem>();
        private CommonMidMsgInfo<bool> bookMidMsgUIInfo;

        private void Start()
        {
            // Here selectedBookItem is still the first pick and m.bookItem the second, and each is
            // matched by id in moveBook. Swap example: with children A B C D E, B first (1) and D
            // second (3), B moves to 3 giving A C D B E, then D moves to the saved 1 giving A D C
            // B E.
            token = QA.msgHub.Subscribe<BookItemMessage>(m =>
            {
                for (var i = 0; i < moveBook.Count; i++)
                {
                    if (moveBook[i].id == selectedBookItem.id)
                    {
                        moveBookItem1 = moveBook[i];
                    }

                    if (moveBook[i].id == m.bookItem.id)
                    {
                        moveBookItem2 = moveBook[i];
                    }
                }

                var index1 = moveBookItem1.transform.GetSiblingIndex();
                moveBookItem1.transform.SetSiblingIndex(moveBookItem2.transform.GetSiblingIndex());
                moveBookItem2.transform.SetSiblingIndex(index1);
            });
            token2 = QA.msgHub.Subscribe<BookUICheckOrderMessage>(m => { CheckOrder(); });
        }

        private void OnEnable()
        {
            bookMidMsgUIInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("fiveBook");
            if (bookMidMsgUIInfo.key)
            {
                for (int i = 0; i < this.moveBook.Count; i++)
                {
                    // A puzzle solved earlier puts each book at its index, which is its sibling
                    // position in the solved order.
                    this.moveBook[i].transform.SetSiblingIndex(this.moveBook[i].index);
                }

                isCorrect = true;
            }
            else
            {
                isCorrect = false;
                QA.dialogUI.ShowTip("100001_dialog_28");
            }

            KeystrokeManager.FindBaseUILayer(transform).RegisterAxis("Horizontal", () =>
            {
                GameController.manager.operatingMode = OperatingMode.Console;
                // A first press in either direction shows the cursor at index 1. Later presses
                // step and wrap over the BookItem count: with 5 books, right from 4 goes to 0 and
                // left from 0 goes to 4.
                if (virtualIndex < 0)
                {
                    QA.virtualMouseUI.SetShowState(true);
                    virtualIndex = 1;
                }
                else
                {
                    virtualIndex++;
                    if (virtualIndex >= GetComponentsInChildren<BookItem>().Length)
                    {
                        virtualIndex = 0;
                    }
                }

                SetVirtualPosition();
            }, () =>
            {
                GameController.manager.operatingMode = OperatingMode.Console;
                if (virtualIndex < 0)
                {
                    QA.virtualMouseUI.SetShowState(true);
                    virtualIndex = 1;
                }
                else
                {
                    virtualIndex--;
                    if (virtualIndex < 0)
                    {
                        virtualIndex = GetComponentsInChildren<BookItem>().Length - 1;
                    }
                }

                SetVirtualPosition();
            }, null);
            if (GameController.manager.operatingMode == OperatingMode.Console)
            {
                virtualIndex = 0;
                QA.virtualMouseUI.SetShowState(true);
                SetVirtualPosition();
            }
            QA.virtualMouseUI.SetLockState(true);
        }

        private void SetVirtualPosition()
        {
            // GetComponentsInChildren returns only active BookItems, so the range follows the
            // books currently shown.
            if (virtualIndex >= 0 && virtualIndex < GetComponentsInChildren<BookItem>().Length)
            {
                QA.virtualMouseUI.SetPosition(GetComponentsInChildren<BookItem>()[virtualIndex].gameObject);
            }
        }

        private void Update()
        {
            // Keeps cursor visibility in step with the operating mode. Leaving console mode hides
            // the cursor and marks it unset with -1; entering it shows the cursor and sets the
            // index to 0.
            if (GameController.manager.operatingMode != OperatingMode.Console && virtualIndex > -1)
            {
                QA.virtualMouseUI.SetShowState(false);
                virtualIndex = -1;
            }
            else if (GameController.manager.operatingMode == OperatingMode.Console && virtualIndex < 0)
            {
                QA.virtualMouseUI.SetShowState(true);
                virtualIndex = 0;
            }
        }

        private void OnDisable()
        {
            // An unsolved puzzle returns to its starting order for the next opening; a solved one
            // keeps its order.
            if (!isCorrect)
            {
                Reset();
            }

            QA.virtualMouseUI.SetLockState(false);
            QA.virtualMouseUI.SetShowState(false);
        }

        private void OnDestroy()
        {
            QA.msgHub.Unsubscribe(token);
            QA.msgHub.Unsubscribe(token2);
        }

        private void CheckOrder()
        {
            // Builds a digit string from each child's index in sibling order, so books in solved
            // order 0 to 4 give "01234". Every child is expected to carry a MoveBookItem.
            var temp = "";
            for (var i = 0; i < transform.childCount; i++)
            {
                temp += transform.GetChild(i).GetComponent<MoveBookItem>().index;
            }

            if (correctPassword == temp)
            {
                isCorrect = true;
                SoundManager.instance.PlayEffect("Music/1 ChapterOne/Section 2/By Wooden Stick 01");
                // Written to the info object that OnEnable reads, so later openings restore the
                // solved order.
                bookMidMsgUIInfo.key = true;
                QA.dialogUI.ShowTip("100002_dialog_400");
            }
        }

        public void Reset()
        {
            // Puts moveBook[i] back at sibling position i and resetBookItemList[i] back at its
            // Start position, so resetBookItemList needs at least moveBook.Count entries.
            selectedBookItem = null;
            for (var i = 0; i < moveBook.Count; i++)
            {
                moveBook[i].transform.SetSiblingIndex(i);
                resetBookItemList[i].RestPosition();
            }
        }
    }
}
