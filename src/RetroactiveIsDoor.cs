/*
 * A clickable door that loads scene "401" only after both the card and drug choices are made, and
 * otherwise shows dialog 500857.
 */
using DG.Tweening;
using UnityEngine;

public class RetroactiveIsDoor : ClickableObject
{
    public RetroactiveIsCard card;

    public RetroactiveIsRealDrug drug;

    public override void PointerClickDetailOperation()
    {
        if (card.isClick&&drug.isClick)
        {
            QA.sceneLoadMan.LoadScene("", "401");
          
        }
        else
        {
            QA.dialogUI.ShowDialog(500857);
        }
    }
}
