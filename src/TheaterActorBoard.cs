/*
 * A draggable theater board that holds four per-act lists of puppet actors. It shows or hides a
 * whole act and unlocks interaction a second later.
 */
using System.Collections.Generic;
using Cysharp.Threading.Tasks;
using UnityEngine;

public class TheaterActorBoard : TheaterMoveObject
{
    [Header("可拖拽木偶角色相关")]
    public List<TheaterSpine> actorsAct1;
    public List<TheaterSpine> actorsAct2;
    public List<TheaterSpine> actorsAct3;
    public List<TheaterSpine> actorsAct4;
    private List<List<TheaterSpine>> actorsList = new ();

    void Start()
    {
        // List index 0 to 3 maps to acts 1 to 4, so actIndex is zero-based.
        actorsList.Add(actorsAct1);
        actorsList.Add(actorsAct2);
        actorsList.Add(actorsAct3);
        actorsList.Add(actorsAct4);
    }
    public async UniTask SetActorState(int actIndex, bool isShow, Util.NoneParamFunction showActor = null)
    {
        // Start must have filled actorsList first, and an actIndex outside 0 to 3 throws.
        List<TheaterSpine> theaterSpines = actorsList[actIndex];
        for (int i = 0; i < theaterSpines.Count; i++)
        {
            theaterSpines[i].SetState(isShow);
        }

        // Click and drag turn on only after this one-second wait, and the optional callback runs
        // after that.
        await UniTask.Delay(System.TimeSpan.FromSeconds(1));
        canClick = true;
        canDrag = true;
        showActor?.Invoke();
    }
}
