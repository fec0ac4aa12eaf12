/*
 * Keeps the player's list of reachable clickable objects up to date from trigger contacts, and
 * turns itself to face the same way as the mirrored player model.
 */
using UnityEngine;

public class PlayerContactObj : MonoBehaviour
{
    private void Update()
    {
        if (PlayerControl.instance != null)
        {
            // A negative model x scale means the model is mirrored, so the trigger is turned 180
            // degrees to face the same side.
            var angle = PlayerControl.instance.playerAnimControl.playerModel.transform.localScale.x > 0f ? 0f : 180f;
            transform.localRotation = Quaternion.Euler(0, angle, 0);
        }
    }

    private void OnTriggerStay(Collider other)
    {
        var co = other.GetComponent<ClickableObject>();
        if (co == null || co.BaseInfo == null)
        {
            return;
        }

        // Casts from the player toward the object, limited to their distance on the given layer
        // mask, to tell whether something lies between them.
        bool isBlock = Physics.Raycast(PlayerControl.instance.transform.position, other.transform.position - PlayerControl.instance.transform.position, Vector3.Distance(other.transform.position, PlayerControl.instance.transform.position), layerMask: 262144);
        var curFeedback = QA.articleMan.GetCurFeedback(co.BaseInfo);
        // When isAdd is true the object is removed, not added. That happens when it has no
        // feedback, or when it is blocked and is not a door; doors stay listed even when blocked.
        bool isAdd = curFeedback == null || curFeedback.type == ArticleFeedbackType.NONE || (!QA.articleMan.IsDoor(co.id) && isBlock);
        if (!PlayerControl.instance.contactObjList.Contains(co) && !isAdd)
            PlayerControl.instance.contactObjList.Add(co);

        if (PlayerControl.instance.contactObjList.Contains(co) && isAdd)
            PlayerControl.instance.contactObjList.Remove(co);
    }

    private void OnTriggerExit(Collider other)
    {
        var co = other.GetComponent<ClickableObject>();
        if (co != null && PlayerControl.instance.contactObjList.Contains(co))
            PlayerControl.instance.contactObjList.Remove(co);
    }
}
