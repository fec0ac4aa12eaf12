/*
 * Shows the current chapter title, section title and event id, joined by hyphens, each time a
 * CurEventMessage arrives. Start waits until the game controller exists and its data is
 * initialised, then subscribes. OnDestroy unsubscribes with the saved token.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using PelmeVio.Container;
using PelmeVio.DataClass;
using UnityEngine;
using UnityEngine.UI;

public class CurEventIDShow : MonoBehaviour
{
    public Text eventText;
    
    private TinyMessenger.TinyMessageSubscriptionToken token;
    
    private IEnumerator Start()
    {
        yield return new WaitUntil(() => GameController.manager != null && GameController.manager.initDataFinish);
        token = QA.msgHub.Subscribe<CurEventMessage>((m) =>
        {
            int curChapter = GameController.manager.envInfo.curChapter;
            int curSection = GameController.manager.envInfo.curSection;
            Dictionary<int, PelmeVio.DataClass.Chapter> ct = BinaryDataManager.Instance.GetTable<ChapterContainer>().dataDic;
            Dictionary<int, PelmeVio.DataClass.Section> dic = BinaryDataManager.Instance.GetTable<SectionContainer>().dataDic;
            
            // Both lookups use the indexer, so a current chapter or section id missing from its
            // table throws KeyNotFoundException and the text is not updated.
            PelmeVio.DataClass.Chapter chapterInfo = ct[curChapter];
            PelmeVio.DataClass.Section sectionInfo = dic[curSection];

            string chapterTitle = I18NManager.instance.GetText(chapterInfo.title);
            string sectionTitle = I18NManager.instance.GetText(sectionInfo.title);
            
            eventText.text = chapterTitle + "-" + sectionTitle + "-" + m.curEventId;
        });
    }
    
    private void OnDestroy()
    {
        QA.msgHub.Unsubscribe(token);
    }
}
