/*
 * Each frame mirrors target's sibling order and sits half target's preferred width right and half
 * its height down. For example, with 5 siblings and target at 1, this object goes to 3.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.FiveBook
{
    public class BookSort : MonoBehaviour
    {
        public Transform target;

        private void Update()
        {
            var index = target.GetSiblingIndex();
            var re = target.parent.childCount - 1 - index;
            transform.SetSiblingIndex(re);
            transform.localPosition = target.transform.localPosition +
                                      new Vector3(target.GetComponent<LayoutElement>().preferredWidth * 0.5f,
                                          -target.GetComponent<LayoutElement>().preferredHeight * 0.5f, 0);
        }
    }
}
