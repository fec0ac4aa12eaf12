/*
 * Builds an article's runtime record from a data-table row, turning its semicolon-separated desc,
 * section and prop strings into lists and resolving section ids against the ArticleSection table.
 * At runtime the text getters pass stored text ids through I18NManager, and CurSectionArticleInfo
 * picks the section entry matching the game's current section, caching it until that section
 * changes.
 */
using PelmeVio.DataClass;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// 存储基础物品信息的类
/// </summary>
public class ArticleBaseInfo
{
    /// <summary>
    /// 物品ID
    /// </summary>
    public int id = 0;
    /// <summary>
    /// 章节ID
    /// </summary>
    public int chapterId = 0;
    /// <summary>
    /// 标题
    /// </summary>
    public string title;
    /// <summary>
    /// 描述
    /// </summary>
    public List<string> desc;
    /// <summary>
    /// 来自那个剧情（废弃字段，建议不要再使用）
    /// </summary>
    public int fromType = 0;
    /// <summary>
    /// 获取地点 房间Id1,房间Id2,房间Id3…
    /// </summary>
    public string roomId;
    /// <summary>
    /// 物品模型
    /// </summary>
    public string resourceName;
    /// <summary>
    /// Unity_GameObject
    /// </summary>
    public GameObject gameObject;
    /// <summary>
    /// 交互道具id
    /// </summary>
    public List<int> interactionProps;
    /// <summary>
    /// 物品分段数据
    /// </summary>
    public List<ArticleSectionInfo> articleSections;
    /// <summary>
    /// tip图标
    /// </summary>
    public string tipIcon;
    /// <summary>
    /// 根据不同SectionId返回不同数据
    /// </summary>
    private ArticleSectionInfo curSectionArticleInfo;

    /// <summary>
    /// An empty or null title returns an empty string instead of being looked up.
    /// </summary>
    public string GetTitleInfo()
    {
        if (string.IsNullOrEmpty(title))
        {
            return "";
        }
        return I18NManager.instance.GetText(title);
    }

    /// <summary>
    /// Translates each desc id in order; desc is filled by the factory, so an instance built
    /// another way needs desc set before this call.
    /// </summary>
    public List<string> GetDescInfoList()
    {
        List<string> i18nDescList = new List<string>();
        for (int i = 0; i < desc.Count; i++)
        {
            string de = desc[i];
            i18nDescList.Add(I18NManager.instance.GetText(de));
        }

        return i18nDescList;
    }

    /// <summary>
    /// Returns a new list of the raw, untranslated ids, so callers can change it without touching
    /// desc.
    /// </summary>
    public List<string> GetDescInfoListId()
    {
        List<string> i18nDescList = new List<string>();
        for (int i = 0; i < desc.Count; i++)
        {
            string de = desc[i];
            i18nDescList.Add(de);
        }

        return i18nDescList;
    }

    public static ArticleBaseInfo CreateArticleBaseInfo(PelmeVio.DataClass.Article article)
    {
        ArticleBaseInfo temp = new ArticleBaseInfo();
        temp.id = article.id;
        temp.chapterId = article.chapterId;
        temp.title = article.title;
        // Spaces are removed before splitting, so "a; b" gives ["a", "b"], while a trailing ';'
        // leaves an empty last entry.
        temp.desc = string.IsNullOrEmpty(article.desc) ? new List<string>() : article.desc.Replace(" ", "").Split(';').ToList();
        temp.fromType = article.fromType;
        temp.roomId = article.roomId;
        temp.resourceName = article.resourceName;
        temp.tipIcon = article.tip_icon;

        // Empty pieces from doubled or trailing ';' are skipped below, and ids missing from the
        // section table are logged and left out.
        string[] articleSections_ids = article.articleSections.Split(';');
        Dictionary<int, PelmeVio.DataClass.ArticleSection> articleSections_dataDic = BinaryDataManager.Instance.GetTable<PelmeVio.Container.ArticleSectionContainer>().dataDic;

        temp.articleSections = new List<ArticleSectionInfo>();
        for (int i = 0; i < articleSections_ids.Length; i++)
        {
            string articleSections_id = articleSections_ids[i];
            if (!string.IsNullOrEmpty(articleSections_id))
            {
                // int.Parse throws FormatException on a non-numeric piece, which aborts building
                // the whole article.
                int id = int.Parse(articleSections_id);
                if (!articleSections_dataDic.ContainsKey(id))
                {
                    Debug.Log("没有找到ArticleSectionId：" + articleSections_id);
                    continue;
                }
                temp.articleSections.Add(ArticleSectionInfo.CreateArticleSectionInfo(articleSections_dataDic[id]));
            }
        }

        // An empty prop string gives an empty list; otherwise every piece is converted, so "3;7"
        // gives [3, 7], and since Convert.ToInt32 throws on "", a trailing ';' is not accepted.
        var infos = string.IsNullOrEmpty(article.interactionProps) ? new string[0] : article.interactionProps.Split(';');
        temp.interactionProps = new List<int>();
        for (int i = 0; i < infos.Length; i++)
        {
            temp.interactionProps.Add(System.Convert.ToInt32(infos[i]));
        }
        return temp;
    }

    /// <summary>
    /// Returns null when there are no sections or none matches; a null result is not cached, so
    /// each read searches again until a match exists.
    /// </summary>
    public ArticleSectionInfo CurSectionArticleInfo{
        get {
            if (articleSections == null || articleSections.Count == 0) {
                return null;
            }            
            int curSection = GameController.manager.envInfo.curSection;
            
            // Searches again whenever the cached entry belongs to another section, e.g. a cache
            // for section 2 while curSection is 3.
            if (curSectionArticleInfo == null) {
                curSectionArticleInfo = FindCurSectionArticleInfo(curSection);
            }
            else if (curSectionArticleInfo.sectionId != curSection) {
                curSectionArticleInfo = FindCurSectionArticleInfo(curSection);
            }
            return curSectionArticleInfo;
        }
    }

    /// <summary>
    /// Linear scan returning the first match, so with duplicate section ids later entries are never
    /// chosen.
    /// </summary>
    private ArticleSectionInfo FindCurSectionArticleInfo(int curSection) {
        ArticleSectionInfo curSectionArticleInfo_tmp = null;
        for (int i = 0; i < articleSections.Count; i++) {
            ArticleSectionInfo article_sections = articleSections[i];            
            if (article_sections.sectionId == curSection) {
                curSectionArticleInfo_tmp = article_sections;
                break;
            }
        }
        return curSectionArticleInfo_tmp;
    }
}
