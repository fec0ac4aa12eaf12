/*
 * Makes the camera follow a target inside bounds taken from the scene's CameraSetting.
 * ChangeTarget has to run before the first update, because both update methods read parentGo. The
 * conditions in LateUpdate and FixedUpdate are complementary, so UpdateCamera runs from LateUpdate
 * while the target's agent is moving and from FixedUpdate otherwise. UpdateCamera sets the field
 * of view from the parent's depth, clamps x to the edge markers, keeps z at or beyond the bottom
 * marker, and eases position and Y rotation. Trigger zones write targetRotateY and targetPosZ.
 */
using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// 用于相机更新，其中远近的更新title里面有详细说明
/// </summary>
public class CameraControl : MonoBehaviour
{
    public float targetRotateY;
    public float targetPosZ;

    Camera mainCamera;
    CameraSetting cameraSetting;
    float cameraPosX;
    GameObject parentGo;
    GameObject targetGo;
    NavMeshAgent navMeshAgent;
    bool hasNavMeshAgent;

    /// <summary>
    /// For the player, the agent argument is ignored: PlayerControl's agent is used and
    /// hasNavMeshAgent is set to true without a check.
    /// </summary>
    public void ChangeTarget(GameObject parentGo, GameObject targetGo, NavMeshAgent navMeshAgent)
    {
        this.parentGo = parentGo;
        this.targetGo = targetGo;

        if (parentGo == PlayerControl.instance.gameObject)
        {
            this.navMeshAgent = PlayerControl.instance.navMeshAgent;
            this.hasNavMeshAgent = true;
        }
        else
        {
            this.navMeshAgent = navMeshAgent;
            this.hasNavMeshAgent = navMeshAgent != null;
        }
    }

    void Start()
    {
        mainCamera = GetComponent<Camera>();
        cameraSetting = SceneSetting.instance.cameraSetting;
    }
    /// <summary>
    /// LateUpdate handles a moving agent, and FixedUpdate handles the stopped, disabled or
    /// agentless cases.
    /// </summary>
    void LateUpdate()
    {
        if (!parentGo.activeInHierarchy) return;//假如父节点没有开启，直接return

        //假如target有NavMeshAgent&&NavMeshAgent开启&&NavMeshAgent的状态为不处于停止状态， 在LastUpdate更新
        if (hasNavMeshAgent && navMeshAgent.enabled && !navMeshAgent.isStopped)
        {
            UpdateCamera();
        }
    }
    void FixedUpdate()
    {
        if (!parentGo.activeInHierarchy) return;//假如父节点没有开启，直接return
        //假如target有NavMeshAgent&&NavMeshAgent开启&&NavMeshAgent的状态为停止状态， 则每帧执行
        if (!hasNavMeshAgent || (hasNavMeshAgent && !navMeshAgent.enabled || (navMeshAgent.enabled && navMeshAgent.isStopped)))
        {
            UpdateCamera();
        }
    }

    void UpdateCamera()
    {
        #region FOV(视野范围)
        // distanceScale is 1 at the bottom marker and 0 at the top marker, and it stays in that
        // range beyond them. For example, with bottom z 0, top z 10 and parent z 2.5, the scale is
        // 0.75; with minFov 30 and maxFov 60, targetFov becomes 52.5.
        float distanceScale =
        Mathf.Clamp01(1 - (parentGo.transform.position.z - cameraSetting.bottomTrans.position.z) / (cameraSetting.topTrans.position.z - cameraSetting.bottomTrans.position.z));
        float targetFov = Mathf.Clamp(cameraSetting.minFov +
                                     (cameraSetting.maxFov - cameraSetting.minFov) * distanceScale,
                                     cameraSetting.minFov, cameraSetting.maxFov);
        // Time.fixedDeltaTime is used on both call paths, so each call eases by the same fraction
        // whichever update calls it.
        mainCamera.fieldOfView = Mathf.Lerp(mainCamera.fieldOfView, targetFov, Time.fixedDeltaTime * cameraSetting.fovChangeSpeed);
        #endregion

        float followSpeed = Time.fixedDeltaTime * cameraSetting.cameraFollowSpeed;
        float distanceChangeFollowSpeed = Time.fixedDeltaTime * cameraSetting.cameraChangeDistanceSpeed;
        #region 变化到某段剧情后或者时间回溯
        // During a time backtrace, x and y jump straight to the target, while z still eases at
        // distanceChangeFollowSpeed.
        if (GameController.manager.envInfo.timeBacktrace.isInBacktrace) followSpeed = 1;
        #endregion

        #region 根据target位置改变相机位置
        if (targetGo.transform.position.x < cameraSetting.leftTrans.position.x)
        {
            cameraPosX = cameraSetting.leftTrans.position.x;
        }
        else if (targetGo.transform.position.x > cameraSetting.rightTrans.position.x)
        {
            cameraPosX = cameraSetting.rightTrans.position.x;
        }
        else
        {
            cameraPosX = Mathf.Clamp(targetGo.transform.position.x,
                                     cameraSetting.leftTrans.transform.position.x,
                                     cameraSetting.rightTrans.transform.position.x);
        }
        // A targetPosZ of about 0 means no override, so distanceToPlayer is used. For example,
        // with target z 20 and distance 8 the camera z is 12, unless the bottom marker's z is
        // larger.
        Vector3 targetPos = new Vector3(cameraPosX, targetGo.transform.position.y, Mathf.Max(targetGo.transform.position.z - (Mathf.Approximately(targetPosZ, 0) ? cameraSetting.distanceToPlayer : targetPosZ), cameraSetting.bottomTrans.position.z));
        float intervalX = Mathf.Lerp(transform.position.x, targetPos.x, followSpeed);
        float intervalY = Mathf.Lerp(transform.position.y, targetPos.y, followSpeed);
        float intervalZ = Mathf.Lerp(transform.position.z, targetPos.z, distanceChangeFollowSpeed);

        transform.position = new Vector3(intervalX, intervalY, intervalZ);
        // Only the Y angle moves toward targetRotateY; the X angle is kept from the current
        // rotation.
        transform.localRotation = Quaternion.Lerp(transform.localRotation, Quaternion.Euler(transform.localRotation.eulerAngles.x, targetRotateY, transform.localRotation.z), Time.fixedDeltaTime * SceneSetting.instance.cameraSetting.rotateSpeed);
        #endregion
    }
}
