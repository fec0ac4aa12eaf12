/*
 * Sets the living room clock hands on enable. Once the clock task is done or the current section
 * matches, the hands get fixed angles and the baffle is flipped; otherwise both hands go to zero.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 客厅的时钟
/// </summary>
public class LivingRoomClock : MonoBehaviour
{
    public Transform hourHandTransform, minuteHandTransform;
    public Image baffleImage;
    Vector3[] quaternions = new Vector3[]{new Vector3(0,0,-91.2f),
    new Vector3(0,0,-207f)};
    private void OnEnable()
    {
        if (QA.taskMan.HasTaskId((int)TaskList.SendClockEmailToすずの) || GameController.manager.envInfo.curSection == (int)DataUtil.SectionID.かすれ死
        )
        {
            hourHandTransform.rotation = Quaternion.Euler(quaternions[0]);
            minuteHandTransform.rotation = Quaternion.Euler(quaternions[1]);
            // A zero-duration tween sets scale Y to -0.12 immediately.
            baffleImage.transform.DOScaleY(-0.12f, 0);
        }
        else
        {
            // The hour hand is reset in local space and the minute hand in world space.
            hourHandTransform.localRotation = Quaternion.Euler(Vector3.zero);
            minuteHandTransform.rotation = Quaternion.Euler(Vector3.zero);
        }
    }
}
