/*
 * Sends a NavMeshAgent toward a point and sets its facing through the sign of the x scale. Once it
 * is within 1 unit it clears the path: the async version then completes, and the plain version
 * runs the optional callback.
 */
using Cysharp.Threading.Tasks;
using UnityEngine;
using UnityEngine.AI;

public static class NavMeshAgentExtension
{
    public static async UniTask AsyncMoveToPos(this NavMeshAgent navMeshAgent, Vector3 targetPos, int scale = 1)
    {
        bool isAsyncWaiting = false;
        navMeshAgent.destination = targetPos;
        // 翻转
        var xScaleAbs = Mathf.Abs(navMeshAgent.gameObject.transform.localScale.x);
        // scale 1 keeps x positive and -1 mirrors it. Every axis takes the magnitude of x, so (-2,
        // 3, 1) with scale 1 becomes (2, 2, 2).
        navMeshAgent.gameObject.transform.localScale = new Vector3(scale * xScaleAbs, xScaleAbs, xScaleAbs);
        // 判断到达目的地
        Util.DelayExecute(() =>
        {
            navMeshAgent.ResetPath();
            isAsyncWaiting = true;
        }, () =>
            {
                // Arrival uses the full 3D distance, so a difference in height counts too.
                return Vector3.Distance(navMeshAgent.transform.position, targetPos) <= 1;
            });
        // The arrival callback sets the flag, which releases this await.
        await UniTask.WaitUntil(() => { return isAsyncWaiting; });
    }

    public static void MoveToPos(this NavMeshAgent navMeshAgent, Vector3 targetPos, int scale = 1, Util.NoneParamFunction onArrivedStartFunction = null)
    {
        navMeshAgent.destination = targetPos;
        var xScaleAbs = Mathf.Abs(navMeshAgent.gameObject.transform.localScale.x);
        navMeshAgent.gameObject.transform.localScale = new Vector3(scale * xScaleAbs, xScaleAbs, xScaleAbs);
        Util.DelayExecute(() =>
        {
            navMeshAgent.ResetPath();
            onArrivedStartFunction?.Invoke();
        }, () =>
            {
                return Vector3.Distance(navMeshAgent.transform.position, targetPos) <= 1;
            });
    }
}
