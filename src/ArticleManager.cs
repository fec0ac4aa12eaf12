/*
 * Loads article base records and article section records from the binary data tables into lookup
 * dictionaries, then answers three questions: which section fits the current game section, which
 * feedback is active for the current task list, and which cursor image to show. Init must run
 * before any lookup. It fills articleBaseInfoDict plus one sub-dictionary chosen by fromType, then
 * attaches sections to base infos in the fromType 2 dictionary. The cursor methods map the chosen
 * feedback's icon number into cursor lists held by QA.commonDataMan.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class ArticleManager
{
    public Dictionary<int, ArticleSectionInfo> articleInfoDict = new Dictionary<int, ArticleSectionInfo>();
    public Dictionary<int, ArticleBaseInfo> articleBaseInfoDict = new Dictionary<int, ArticleBaseInfo>();
    public Dictionary<int, ArticleBaseInfo> articleBaseModelInfoDict = new Dictionary<int, ArticleBaseInfo>();
    public Dictionary<int, ArticleBaseInfo> articleBaseUIInfoDict = new Dictionary<int, ArticleBaseInfo>();
    public Dictionary<int, ArticleBaseInfo> articleBaseDetailInfoDict = new Dictionary<int, ArticleBaseInfo>();
    /// <summary>
    /// IsDoor matches ids exactly against this list.
    /// </summary>
    private List<int> doorIdList = new List<int>() { 800174, 800183, 800186, 800187, 800188, 800190, 800196, 800006, 800015, 800018, 800019, 800020, 800027, 800045, 800067, 800068, 800069 };
    /// <summary>
    /// 全套门集合
    /// </summary>
    
    public bool IsDoor(int id)
    {
        return doorIdList.Contains(id);
    }

    public bool IsShow(ArticleBaseInfo baseInfo)
    {
        // Every base info is reported as shown; the argument is never read.
        return true;
    }

    public ArticleFeedbackInfo GetCurFeedback(int baseInfoId)
    {
        // An unknown id is logged by GetArticleBaseInfo and gives null here rather than an
        // exception.
        ArticleBaseInfo baseInfo = GetArticleBaseInfo(baseInfoId);
        if (baseInfo == null)
        {
            return null;
        }
        return GetCurFeedback(baseInfo);
    }

    /// <summary>
    /// 
    /// <para>获得当前反馈</para>
    /// <para>
    /// 首先，获取场景TempEventList列表
    /// 创建一个bool队列
    /// 遍历Feedbacks，根据每个feedback的condition进行判断，item和activity都是只要列表中含有即可，不需要顺序，
    /// material则需要顺序依次出现
    /// </para>
    /// </summary>
    public ArticleFeedbackInfo GetCurFeedback(ArticleBaseInfo baseInfo)
    {
        ArticleSectionInfo articleInfo = baseInfo.CurSectionArticleInfo;
        // With no active section or no feedback entries, there is nothing to choose.
        if (articleInfo == null || articleInfo.feedbackInfoList.Count == 0)
        {
            return null;
        }

        List<int> curTempEventList = GameController.manager.envInfo.curTaskIdList;
        List<bool> resultList = new List<bool>();
        int index = -1;
        // Each feedback is tested in list order, and index keeps the last one whose conditions all
        // hold, so later entries win. Example: entry A has conditions "101" and entry B has "0".
        // If task 101 is active, both pass and B is returned. If it is not, only B passes.
        for (int i = 0; i < articleInfo.feedbackInfoList.Count; ++i)
        {
            ArticleFeedbackInfo item = articleInfo.feedbackInfoList[i];
            // 只需要搜索conditionIds即可
            bool result = true;
            // A feedback with an empty condition list passes. Condition ids are parsed as ints, so
            // a non-numeric entry throws FormatException.
            for (int j = 0; j < item.conditionIds.Count; ++j) {
                int eventId = int.Parse(item.conditionIds[j]);

                // A zero id ends the scan for this feedback. Conditions before it still count;
                // those after it are ignored.
                if (eventId == 0) {
                    break;
                }
                // One missing task id fails the feedback. The loop goes on, but result cannot
                // become true again.
                if (!curTempEventList.Contains(eventId)) {
                    result = false;
                    continue;
                }
            }

            if (result) {
                index = i;
            }
            resultList.Add(result);
        }

        if (index == -1) {
            return null;
        }
        return articleInfo.feedbackInfoList[index];
    }


    /// <summary>
    /// 获取鼠标指针的形状
    /// </summary>
    public Texture2D GetPointerTexture2D(ArticleBaseInfo baseInfo)
    {
        Texture2D defaultSprite = QA.commonDataMan.mouseCursorSpriteList[(int)ArticleFeedbackIcon.default_];
        if (baseInfo.CurSectionArticleInfo == null)
        {
            return defaultSprite;
        }

        ArticleFeedbackInfo feedback = GetCurFeedback(baseInfo);
        if (feedback == null)
        {
            return defaultSprite;
        }
        // feedbackIcon counts from 1 against the cursor list: an icon value of 3 selects element
        // 2, and 0 would give index -1, which List indexing rejects.
        return QA.commonDataMan.mouseCursorSpriteList[feedback.feedbackIcon - 1];
    }

    /// <summary>
    /// 获取鼠标指针的形状
    /// </summary>
    public Sprite GetPointerSprite(ArticleBaseInfo baseInfo)
    {
        // Uses the same selection as GetPointerTexture2D, but reads curMouseSpriteList, which
        // CommonDataManager.Init points at the standalone or mobile sprites.
        Sprite defaultSprite = QA.commonDataMan.curMouseSpriteList[(int)ArticleFeedbackIcon.default_];
        if (baseInfo.CurSectionArticleInfo == null)
        {
            return defaultSprite;
        }

        ArticleFeedbackInfo feedback = GetCurFeedback(baseInfo);
        if (feedback == null)
        {
            return defaultSprite;
        }
        return QA.commonDataMan.curMouseSpriteList[feedback.feedbackIcon - 1];
    }

    public Texture2D GetPointerTexture2D(int baseArticleId)
    {
        ArticleBaseInfo baseInfo = GetArticleBaseInfo(baseArticleId);
        if (baseInfo == null)
        {
            return QA.commonDataMan.mouseCursorSpriteList[(int)ArticleFeedbackIcon.default_];
        }
        return GetPointerTexture2D(baseInfo);
    }

    public Sprite GetPointerSprite(int baseArticleId)
    {
        ArticleBaseInfo baseInfo = GetArticleBaseInfo(baseArticleId);
        if (baseInfo == null)
        {
            return QA.commonDataMan.curMouseSpriteList[(int)ArticleFeedbackIcon.default_];
        }
        return GetPointerSprite(baseInfo);
    }

    //根据baseId查找 当前阶段的sectionInfo 如果没有返回null
    public ArticleSectionInfo FindArticleSectionByBaseId(int articleBaseId)
    {
        PelmeVio.DataClass.BinaryDataManager databaseManager = PelmeVio.DataClass.BinaryDataManager.Instance;
        int curSectionId = GameController.manager.envInfo.curSection;
        // Returns the first section whose sectionId equals the current game section. An unknown
        // base id or no matching section yields null.
        if (this.articleBaseInfoDict.ContainsKey(articleBaseId))
        {
            ArticleBaseInfo articleBaseInfo = articleBaseInfoDict[articleBaseId];
            for (int i = 0; i < articleBaseInfo.articleSections.Count; ++i)
            {
                ArticleSectionInfo info = articleBaseInfo.articleSections[i];
                if (info.sectionId == curSectionId)
                {
                    return info;
                }
            }
        }
        return null;
    }

    public void Init()
    {
        PelmeVio.DataClass.BinaryDataManager databaseManager = PelmeVio.DataClass.BinaryDataManager.Instance;
        // Outside play mode the binary tables are loaded here first; during play this step is
        // skipped.
        if (!Application.isPlaying)
        {
            databaseManager.InitData();
        }
        // The four base dictionaries are rebuilt from empty. articleInfoDict is not cleared, so
        // its entries are overwritten by id instead.
        articleBaseInfoDict.Clear();
        articleBaseModelInfoDict.Clear();
        articleBaseUIInfoDict.Clear();
        articleBaseDetailInfoDict.Clear();

        Dictionary<int, PelmeVio.DataClass.Article> articleDict = databaseManager.GetTable<PelmeVio.Container.ArticleContainer>().dataDic;
        for (int i = 0; i < articleDict.Values.Count; ++i)
        {
            ArticleBaseInfo baseInfo1 = ArticleBaseInfo.CreateArticleBaseInfo(articleDict.Values.ElementAt(i));
            // Add throws ArgumentException on a duplicate id, so base ids must be unique in the
            // table.
            articleBaseInfoDict.Add(baseInfo1.id, baseInfo1);
            // Each fromType of 0, 1 or 2 routes the info into one sub-dictionary. Any other value
            // leaves it only in articleBaseInfoDict.
            if(baseInfo1.fromType == 0)
            {
                articleBaseModelInfoDict.Add(baseInfo1.id, baseInfo1);
            }
            else if(baseInfo1.fromType == 1)
            {
                articleBaseUIInfoDict.Add(baseInfo1.id, baseInfo1);
            }
            else if (baseInfo1.fromType == 2)
            {
                articleBaseDetailInfoDict.Add(baseInfo1.id, baseInfo1);
            }
        }

        Dictionary<int, PelmeVio.DataClass.ArticleSection> articleSectionDict = databaseManager.GetTable<PelmeVio.Container.ArticleSectionContainer>().dataDic;
        for (int i = 0; i < articleSectionDict.Values.Count; ++i)
        {
            ArticleSectionInfo sectionInfo = ArticleSectionInfo.CreateArticleSectionInfo(articleSectionDict.Values.ElementAt(i));
            if (articleInfoDict.ContainsKey(sectionInfo.id))
                articleInfoDict[sectionInfo.id] = sectionInfo;
            else
                articleInfoDict.Add(sectionInfo.id, sectionInfo);

            int baseId = sectionInfo.baseArticleId;
            // Sections are appended in table order, and only to fromType 2 base infos. A section
            // whose base id is of another type or absent stays only in articleInfoDict.
            if (articleBaseDetailInfoDict.ContainsKey(baseId))
            {
                articleBaseDetailInfoDict[baseId].articleSections.Add(sectionInfo);
            }
        }
    }

    /// <summary>
    /// The id-taking overloads use this null result to pick their fallback.
    /// </summary>
    private ArticleBaseInfo GetArticleBaseInfo(int baseArticleId)
    {
        if (!articleBaseInfoDict.ContainsKey(baseArticleId))
        {
            Debug.LogError("baseArticleId:" + baseArticleId + "没有找到");
            return null;
        }
        return articleBaseInfoDict[baseArticleId];
    }
}
