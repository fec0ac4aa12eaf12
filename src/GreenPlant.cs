/*
 * Hides every plant variant, then shows entry 0 for sections 200001, 200002 and 200004, or entry 1
 * for sections 200003 and 200005; any other section leaves all of them hidden.
 */
using DG.Tweening;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GreenPlant : ClickableUI{
    public List<GameObject> greenPlantList = new List<GameObject>();
    protected override void Start(){
        base.Start();
        ResetGreenPlant();
        int curSection = GameController.manager.envInfo.curSection;
        switch(curSection){
            case 200001:
            case 200002:
            case 200004:
                greenPlantList[0].SetActiveFast(true);
                break;
            case 200003:
            case 200005:
                greenPlantList[1].SetActiveFast(true);
                break;
        }
    }

    private void ResetGreenPlant(){
        for (int i = 0; i < greenPlantList.Count; i++){
            greenPlantList[i].SetActiveFast(false);
        }
    }
}
