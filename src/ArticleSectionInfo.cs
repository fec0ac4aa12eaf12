/*
 * Builds one section of an article from an ArticleSection row: its visibility and parent ids, its
 * interaction prop ids, and the feedback records it lists, each built through the feedback factory
 * from the ArticleFeedback table.
 */
using PelmeVio.DataClass;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 用来存储物品分段信息的类
/// </summary>
public class ArticleSectionInfo
{
    /// <summary>
    /// ID
    /// </summary>
    public int id;
    /// <summary>
    /// 章节ID
    /// </summary>    
    public int sectionId;
    /// <summary>
    /// 父物体ID
    /// </summary>
    public int baseArticleId;
    /// <summary>
    /// 可见状态 1可见 2 不可见
    /// </summary>
    public int isShow;
    /// <summary>
    /// 每个交互的数据 之前 contents
    /// </summary>
    public List<ArticleFeedbackInfo> feedbackInfoList;
    /// <summary>
    /// 交互道具id。
    /// </summary>
    public List<int> interactionProps;

    public static ArticleSectionInfo CreateArticleSectionInfo(PelmeVio.DataClass.ArticleSection articleSection)
    {
        ArticleSectionInfo temp = new ArticleSectionInfo();
        temp.id = articleSection.id;
        temp.sectionId = articleSection.sectionId;
        temp.isShow = articleSection.isShow;
        temp.baseArticleId = articleSection.baseArticleId;

        // An empty prop string gives an empty list; otherwise every piece must convert, e.g. "4;9"
        // gives [4, 9].
        var infos = string.IsNullOrEmpty(articleSection.interactionProps) ? new string[0] : articleSection.interactionProps.Split(';');
        temp.interactionProps = new List<int>();
        for (int i = 0; i < infos.Length; i++)
        {
            temp.interactionProps.Add(System.Convert.ToInt32(infos[i]));
        }

        // A blank contents field yields a single empty piece, which the loop below skips.
        string[] contents = articleSection.contents.Split(';');
        temp.feedbackInfoList = new List<ArticleFeedbackInfo>();

        var feedbackContainer = BinaryDataManager.Instance.GetTable<PelmeVio.Container.ArticleFeedbackContainer>();
        Dictionary<int, PelmeVio.DataClass.ArticleFeedback> feedbacks = feedbackContainer.dataDic;
        for (int i = 0; i < contents.Length; i++)
        {
            string content = contents[i];
            // Empty pieces and "0" mean no feedback; ids absent from the feedback table are
            // dropped without a log, and the rest keep their listed order.
            if (!string.IsNullOrEmpty(content) && content != "0")
            {
                // A non-numeric id throws here and aborts building the whole section.
                int feedbackId = int.Parse(content);
                if (feedbacks.ContainsKey(feedbackId))
                {
                    var articleFeedback = feedbacks[feedbackId];
                    ArticleFeedbackInfo info = ArticleFeedbackInfo.CreateArticleFeedbackInfo(articleFeedback);
                    temp.feedbackInfoList.Add(info);
                }
            }
        }
        return temp;
    }
}
