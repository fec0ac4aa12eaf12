namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class ArticleSection{
      public int id;// 物品编号
      public int chapterId;// 所属章节
      /// <summary>
      /// The section is checked first; an item missing there is read from its own section.
      /// </summary>
      public int sectionId;// 所属场景（先从场景出发，如果该场景没有物品按自己对应的场景读取）
      /// <summary>
      /// Points to an Article id.
      /// </summary>
      public int baseArticleId;// 对应的物品ID
      public string title;// 标题
      public string desc;// 描述
      public int fromType;/* fromType可以多个：
1：道具
2：软环境物品
3：硬环境物品 */
      public string roomId;// 所属房间
      public int isShow;// 一开始显示
      /// <summary>
      /// Kept as raw text; title and description pairs match one to one.
      /// </summary>
      public string contents;// 多条参数。每个排序。[格式：描述@@[换行符]标题0@@[换行符]描述0 #描述1#。也是通过符号进行区分[换行符] 。注意标题0那里的描述是和下面的描述绑定一起的，所以会一一对应[换行符] #描述1#：代表 #描述1#这部分为阅读量</color>[换行符] 
      public string interactionProps;// 互动属性（点击：click，聚焦：fouces）
      public string resourceName;// 资源路径 对应模型名字，xml
      public string remark;// 备注
}
}
