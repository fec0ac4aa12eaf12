/*
 * Loads tool definitions from the binary prop table into ToolInfo records keyed by id, and looks
 * up tools by the article template they belong to.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using PelmeVio;
using PelmeVio.Container;
using PelmeVio.DataClass;

public class ToolInfo
{
    public int id;          //id
    public int chapterId;   //章节Id
    public int articleBaseId;   //隶属于哪个线索
    public string name; 	//注释仅方便策划
    public string titleId; 	//道具名称
    public string descId; 	//道具描述说明
    public string bagImageName; 	//收集进背包的图片
    public string quickUsedImageName; 	//快捷栏的图片
    public bool repeatUse; 	//是否可重复使用
    public string specialUse; 	//特殊用途
    public string modelName; 	//对应的model文件名
}
public class ToolManager
{
    //所有场景中的道具
    public Dictionary<int,ToolInfo> toolInfoDict=new Dictionary<int, ToolInfo>();

    public void Init()
    {
        toolInfoDict.Clear();
        var dictProp = BinaryDataManager.Instance.GetTable<PropContainer>().dataDic;
        for (int i = 0; i < dictProp.Values.Count; i++)
        {
            Prop prop = dictProp.Values.ElementAt(i);
            ToolInfo toolInfo=new ToolInfo();
            toolInfo.id = prop.id;
            toolInfo.name = prop.remark;
            toolInfo.titleId = prop.title;
            toolInfo.descId = prop.desc;
            toolInfo.bagImageName = prop.imageId;
            toolInfo.quickUsedImageName = prop.simageId;
            // Any value other than "0" counts as reusable.
            toolInfo.repeatUse = prop.repeatUse != "0";
            toolInfo.specialUse = prop.specialUse;
            toolInfo.modelName = prop.modelName;
            toolInfo.chapterId = prop.chapterId;
            // A missing template id becomes 0; a non-numeric one makes int.Parse throw and stops
            // Init.
            toolInfo.articleBaseId=string.IsNullOrEmpty(prop.articleTemplateId) ? 0 : int.Parse(prop.articleTemplateId);
            // Add throws if two props share an id.
            toolInfoDict.Add(toolInfo.id,toolInfo);
        }
    }

    /// <summary>
    /// Returns the first tool with a matching articleBaseId in dictionary order, or null; passing 0
    /// can match any tool that has no template.
    /// </summary>
    public ToolInfo FindToolByArticleBaseId(int articleBaseId)
    {
        for (int i = 0; i < toolInfoDict.Values.Count; i++)
        {
            ToolInfo toolInfo = toolInfoDict.Values.ElementAt(i);
            if (toolInfo.articleBaseId == articleBaseId)
            {
                return toolInfo;
            }
        }

        return null;
    }
}
