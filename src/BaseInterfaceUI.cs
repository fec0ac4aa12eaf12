/*
 * Shared base for pop-up panels: enabling one blurs the camera background, pushes a keystroke
 * layer named after the GameObject and toggles the backpack button, and disabling it pops that
 * layer again. Escape, mouse button 1, the handle's Action2 button and an optional mobile close
 * button all route to Hide. Hide goes through the interface manager. Start loads the article
 * feedback for articleBaseId, and OnDisable uses it to queue a dialog or tip shortly after the
 * panel closes.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using InControl;

/// <summary>
/// 基础的UI,以及基础UI代码的处理
/// </summary>
public class BaseInterfaceUI : MonoBehaviour
{
    public bool activeBackpackBtn = true;
    public int articleBaseId;
    public KeystrokeLayer layer;

	// 在关闭预制时要做的显示文字的参数
	ArticleFeedbackInfo feedbackInfo;

	private Button closeBtn;

	/// <summary>
	/// The layer pushed here is removed in OnDisable, so each enable/disable pair leaves the
	/// keystroke stack as it found it.
	/// </summary>
	protected virtual void OnEnable()
    {
		if (CameraManager.instance != null)
		{
            CameraManager.instance.BlurBackground();
		}
        //处理场景预制的公共代码
        //点击esc退出
		layer = QA.keystrokeMan.PushNewKeystorkeLayer(transform.name);
		//背包面板特殊处理
		layer.RegisterKey(KeyCode.Tab, () =>
		{
			// Tab only forwards to the backpack button while that button is active in the
			// hierarchy, so panels with activeBackpackBtn false ignore Tab.
			if (GameUI.instance.backpackBtn.gameObject.activeInHierarchy)
			{
				GameUI.instance.backpackBtn.onClick.Invoke();
			}
		});
		layer.RegisterKey(KeyCode.Escape, () =>
		{
			Hide();
		});
		layer.RegisterMouse(1, () =>
		{
			Hide();
		});
		// Action1 is forwarded to the virtual mouse so a handle can click UI elements in this
		// panel.
		layer.RegisterHandle(InputControlType.Action1, null, inputControl =>
		{
			QA.virtualMouseUI.ClickMouse(inputControl);
		});
		layer.RegisterHandle(InputControlType.Action2, null, inputControl =>
		{
			Hide();
		});
		//背包按钮是否显示
		GameUI.instance.ShowBackpackBtn = activeBackpackBtn;
	}
	/// <summary>
	/// 看看当前的预制是否有后印,如果有的话就放在关闭预制的地方播放
	/// </summary>
	protected virtual void OnDisable()
    {
        // A drag still running when the panel goes away is ended with a synthetic pointer event,
        // so the dragged item is not left mid-drag.
        if (QA.dragMan.curDragItem != null)
        {
            QA.dragMan.curDragItem.OnEndDrag(new PointerEventData(EventSystem.current));
        }
		if (feedbackInfo != null && feedbackInfo.closePrefabText.Count > 0)
		{
			// The first character of the first text selects the kind: for "50012" the type is "5",
			// so after 0.4 s dialog 50012 is shown unless it is already in the finished list. Any
			// other prefix shows all the texts as tips. A "5" entry must parse as an integer.
			var type = feedbackInfo.closePrefabText[0].Substring(0, 1);
			Util.DelayExecuteWithSecond(0.4f, () =>
			{
				if (type == "5")
				{
					if (GameController.manager.envInfo.finishedDialogIdList.Contains(int.Parse(feedbackInfo.closePrefabText[0]))) return;
					QA.dialogUI.ShowDialog(int.Parse(feedbackInfo.closePrefabText[0]));
				}
				else
				{
					QA.dialogUI.ShowTip(feedbackInfo.closePrefabText, null);
				}
			});
		}
		//这个是因为为了统计看过的文档有多少
		if(feedbackInfo != null && GameController.manager.envInfo.curSection == 200004)
		{
			QA.msgHub.Publish(new NumberOfClickMessage(feedbackInfo.id));
		}
		QA.keystrokeMan.RemoveLayer(layer);
	}
	/// <summary>
	/// 拿一些必要的信息（目前只在这里拿反馈的信息）
	/// </summary>
	public virtual void Start()
    {
        // When no feedback exists, feedbackInfo stays null and OnDisable skips both the close text
        // and the click message.
        if (QA.articleMan.GetCurFeedback(articleBaseId) != null)
        {
            feedbackInfo = QA.articleMan.GetCurFeedback(articleBaseId);
        }
		// GameObject.Find searches the whole scene by name. The button is only shown in mobile
		// mode, but its listener is added in every mode.
		var close = GameObject.Find("MobileCloseBtn");
		if(close != null)
		{
			close.SetActiveFast(GameController.manager.operatingMode == OperatingMode.Mobile);
			closeBtn = close.GetComponent<Button>();
			if(closeBtn != null)
			{
				closeBtn.onClick.AddListener(
					() =>
					{
						Hide();
					}
					);
			}
		}
	}

	public void Hide()
	{
		// Closing is refused while an item is being dragged, or when the interface manager reports
		// exit disabled for this layer. Otherwise the page is hidden by this GameObject's name.
		if (QA.dragMan.isDragging) return;
		if (!QA.interfaceUIMan.GetEnableExitState(layer)) return;
		QA.interfaceUIMan.HidePage(transform.name);

	}
}
