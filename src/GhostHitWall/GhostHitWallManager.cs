/*
 * Shared maze state kept as one instance and read by doors, triggers and chasers: gameEnd,
 * isExport, the selected door and the last ZDSTrigger entered. OnEnable resets the end and exit
 * flags and locks Tab and the Action2 button. ChangeDoor moves the player and camera to the
 * selected door's target behind the loading screen.
 */
using System.Collections.Generic;
using UnityEngine;

namespace GhostHitWall
{
    public class GhostHitWallManager : MonoBehaviour
    {
        public static GhostHitWallManager instance;
        /// <summary>
        /// Stays true except during a door change; ZDSTrigger spawns the chaser only while it is
        /// true.
        /// </summary>
        public bool isDoor = true;
        public GhostDoor selectedDoor;

        public ZDSTrigger triggerObj;
        public List<GhostDoor> ghostDoorList;
        public bool gameEnd;
        public bool isExport;

        private void Awake()
        {
            if (instance == null)
            {
                instance = this;
            }
            else if(instance!= this)
            {
                Destroy(gameObject);

            }
        }

        public virtual void  OnEnable()
        {
            gameEnd = false;
            isExport = false;
            if (GameUI.instance.layer != null)
            {
                GameUI.instance.layer.SetKeyEnableState(KeyCode.Tab, false);
                GameUI.instance.layer.SetHandleEnableState(InControl.InputControlType.Action2, false);
            }
        }

        private TempScript.SkipCanvas skipCanvas;
        public TempScript.SkipCanvas SkipCanvas
        {
            get
            {
                // Looked up on first use and cached; a null result is looked up again on the next
                // access.
                if(skipCanvas==null)
                    skipCanvas =  GameController.manager.FindSkipCanvasAndHideButton(TempScript.SkipCanvas.SkipType.Maze);
                return skipCanvas;
            }
        }
        
        public virtual void JumpDoorCallBack()
        {
            GameController.manager.disablePlayerMove = true;
        }

        private int number;
        /// <summary>
        /// Inside the loading screen's show callback, showCallback runs first; then the player's
        /// NavMeshAgent is disabled before the player moves to the target door's birthPlace and the
        /// camera to its cameraPlace. Both branches run hideCallback; hideSceneLoading only decides
        /// whether movement is re-enabled here, and the loading screen is not hidden here.
        /// </summary>
        public void ChangeDoor(Util.NoneParamFunction showCallback, Util.NoneParamFunction hideCallback, bool hideSceneLoading = true)
        {
            if(SkipCanvas)
                SkipCanvas.HideButton();
            GameController.manager.sceneLoadingUI.Show(()=>
            {
                showCallback?.Invoke();
                PlayerControl.instance.navMeshAgent.enabled = false;
                PlayerControl.instance.gameObject.transform.position = selectedDoor.targetDoor.birthPlace.transform.position;
                CameraManager.instance.mainCamera.transform.position = selectedDoor.targetDoor.cameraPlace.transform.position;
                PlayerControl.instance.selfRigid.useGravity = true;
                if (hideSceneLoading)
                {
                    hideCallback?.Invoke();
                    GameController.manager.disablePlayerMove = false;
                }
                else
                {
                    hideCallback?.Invoke();
                }
            });
        }

        public virtual void OnDisable()
        {

        }
        

        
    }
}
