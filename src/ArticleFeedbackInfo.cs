/*
 * Converts an ArticleFeedback data-table row into the runtime record of one feedback entry of an
 * article section. The factory splits the row's semicolon lists into typed lists: image changes
 * tagged as prefab or plain image, text changes as two-part pairs, and id lists for button text,
 * unlock conditions, extra text and prefab open or close text. FeedbackChangeImage carries one
 * parsed image change.
 */
using PelmeVio.DataClass;
using System.Collections.Generic;
using UnityEngine;

public class FeedbackChangeImage {
    public ChangedImageType type;
    public string name;
}

/// <summary>
/// 存储交互信息
/// </summary>
public class ArticleFeedbackInfo
{
    /// <summary>
    /// 编号
    /// </summary>
    public int id;
    /// <summary>
    /// 章节属性
    /// </summary>
    public int chapterId;
    /// <summary>
    /// 道具段落属性
    /// </summary>
    public int sectionId;
    /// <summary>
    /// 道具编码
    /// </summary>
    public int articleId;
    /// <summary>
    /// 反馈顺序
    /// </summary>
    public int sort;
    public string prefabTitle;
    /// <summary>
    /// 反馈按钮前的小图标
    /// </summary>
    public int feedbackIcon;
    /// <summary>
    /// 反馈类型(文本，提示，海克斯小游戏)
    /// </summary>
    public ArticleFeedbackType type;
    /// <summary>
    /// 额外信息（类型为文本的，写文本ID， 类型为提示的，写提示，类型是海克斯游戏的，不用填）
    /// </summary>
    public string extra;
    /// <summary>
    /// 反馈按钮的文本列表
    /// </summary>
    public List<string> textIdList;
    /// <summary>
    /// 更改图片属性
    /// </summary>
    public List<FeedbackChangeImage> changeImages;
    /// <summary>
    /// 更改文本属性
    /// </summary>
    public List<List<string>> changeTexts;
    /// <summary>
    /// 交互音效
    /// </summary>
    public string interactionSound;
    /// <summary>
    /// 交互音效延迟播放
    /// </summary>
    public string interactionSoundDelay;
    /// <summary>
    /// 解锁任务ID
    /// </summary>
    public int taskId;
    /// <summary>
    /// 反馈状态解锁条件
    /// </summary>
    public List<string> conditionIds;
    /// <summary>
    /// 文本prefab额外需要的文本ID
    /// </summary>
    public List<string> extraTextIds;
    /// <summary>
    /// 打开prefab需要的文本
    /// </summary>
    public List<string> openPrefabText;
    /// <summary>
    /// 关闭prefab需要的文本
    /// </summary>
    public List<string> closePrefabText;

    /// <summary>
    /// Every list field is created here, but textIdList only for TEXT feedback; for any other type
    /// it stays null.
    /// </summary>
    public static ArticleFeedbackInfo CreateArticleFeedbackInfo(PelmeVio.DataClass.ArticleFeedback model) {
        ArticleFeedbackInfo info = new ArticleFeedbackInfo();
        info.id = model.id;
        info.chapterId = model.chapterId;
        info.sectionId = model.sectionId;
        info.articleId = model.articleId;
        info.sort = model.sort;
        // Casts the raw number straight to the enum; a value with no named member still passes
        // through.
        info.type = (ArticleFeedbackType)model.type;
        info.feedbackIcon = model.feedbackIcon;

        info.changeImages = new List<FeedbackChangeImage>();
        // A piece starting with "P^" becomes PREFAB with every "P^" removed and trimmed, so "P^Box
        // " gives name "Box"; any other piece becomes IMAGE with its trimmed text as the name.
        List<string> changeImagesArr = model.changeImages.SplitToArray(';');
        for (int i = 0; i < changeImagesArr.Count; i++) {
            string it = changeImagesArr[i];            
            FeedbackChangeImage chImage = new FeedbackChangeImage();
            string prefabFlag = "P^";
            if (it.StartsWith(prefabFlag)) {                
                chImage.type = ChangedImageType.PREFAB;
                chImage.name = it.Replace(prefabFlag, "").Trim();                
            }
            else {
                chImage.type = ChangedImageType.IMAGE;
                chImage.name = it.Trim();                
            }
            info.changeImages.Add(chImage);            
        }

        info.changeTexts = new List<List<string>>();
        List<string> changeTextsArr = model.changeText.SplitToArray(';');
        for (int i = 0; i < changeTextsArr.Count; i++) {            
            string itx = changeTextsArr[i];
            // Each non-empty piece must contain exactly one '*', e.g. "a*b" becomes ["a", "b"];
            // pieces with none or several are logged with the article id and skipped.
            if (!string.IsNullOrEmpty(itx)) {
                var changeList = itx.Split('*');
                if (changeList.Length != 2)
                {
                    UnityEngine.Debug.LogError("ArticleFeedback的ChangeText:解析错误，Id：{0}".Format(info.articleId));
                    continue;
                }
                List<string> resultChangeList = new List<string>();
                for (int j = 0; j < changeList.Length; j++)
                {
                    string ch = changeList[j];
                    resultChangeList.Add(ch);
                }
                info.changeTexts.Add(resultChangeList);
            }
        }

        // extra keeps a space-free copy, while textIdList below is split from the raw extra, so
        // its ids keep any spaces they had.
        info.extra = model.extra.Replace(" ", "");
        if (info.type == ArticleFeedbackType.TEXT)
        {
            info.textIdList = string.IsNullOrEmpty(model.extra) ? new List<string>() : new List<string>(model.extra.Split(';'));
        }

        info.prefabTitle = model.prefabTitle;
        info.interactionSound = model.interactionSound;
        info.interactionSoundDelay = model.interactionSoundDelay;

        info.taskId = model.taskId;
        // A missing condition becomes the single id "0", so conditionIds always holds at least one
        // entry.
        string condition = string.IsNullOrEmpty(model.condition) ? "0" : model.condition;
        info.conditionIds = new List<string>(condition.Split(';'));

        // Empty fields in this and the following lists give empty lists rather than a list holding
        // one empty string.
        info.extraTextIds = string.IsNullOrEmpty(model.extraTextIds) ? new List<string>() : new List<string>(model.extraTextIds.Split(';'));

        //prefab文本内容
        info.openPrefabText = string.IsNullOrEmpty(model.openPrefabText) ? new List<string>() : new List<string>(model.openPrefabText.Split(';'));
        info.closePrefabText = string.IsNullOrEmpty(model.closePrefabText) ? new List<string>() : new List<string>(model.closePrefabText.Split(';'));
        return info;
    }
}
