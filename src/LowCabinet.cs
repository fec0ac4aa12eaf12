/*
 * Sets up the low cabinet: the schedule and the English tape show only in section 200002. On every
 * enable a saved flag under fiveBook chooses between the corrected and the original books, so
 * exactly one of them shows.
 */
using UnityEngine;
using UnityEngine.UI;

public class LowCabinet : MonoBehaviour {
    public GameObject originBooks;
    public GameObject correctBooks;
    public GameObject schedule;
    public Image englishTape;
    CommonMidMsgInfo<bool> bookMidMsgUIInfo;
    void Start(){
        // The tape is hidden first, so it stays hidden in every section other than 200002.
        RestTapeState();
        schedule.SetActiveFast(GameController.manager.envInfo.curSection == 200002);
        int curSection = GameController.manager.envInfo.curSection;
        switch(curSection){
            case 200002:
                englishTape.gameObject.SetActiveFast(true);
                break;
        }
    }

    void OnEnable(){
        bookMidMsgUIInfo = DataUtil.GetMidMsgInfo<CommonMidMsgInfo<bool>>("fiveBook");
        SetBookState();
    }

    //设置图书状态
    void SetBookState(){
        correctBooks.SetActiveFast(bookMidMsgUIInfo.key);
        originBooks.SetActiveFast(!bookMidMsgUIInfo.key);
    }

    //初始化录音带状态
    void RestTapeState(){
        //录音带
        englishTape.gameObject.SetActiveFast(false);

    }
}
