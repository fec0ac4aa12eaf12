/*
 * Per-book data: id is matched against BookItem ids, and index is the book's solved position.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.FiveBook
{
    public class MoveBookItem : MonoBehaviour
    {
        public int id;
        public int index;
    }
}
