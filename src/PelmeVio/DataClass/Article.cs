namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Article{
      public int id;// 物品ID
      public int chapterId;// 所属章节
      /// <summary>
      /// TipLabel passes title through I18NManager.GetText before showing it.
      /// </summary>
      public string title;// 标题
      public string desc;// 描述
      /// <summary>
      /// Here the values 1 to 3 are mutually exclusive; ArticleSection lets several apply.
      /// </summary>
      public int fromType;/* 物品所属类型(互相独立)：
1：道具
2：软环境物品
3：硬环境物品 */
      public string roomId;// 所属房间
      public string resourceName;// 模型名字（如果是在道具房间里是预制体名字，如果是在环境中则是附件名字）
      public string interactionProps;// 互动属性（点击：click，聚焦：fouces）
      public string articleSections;// 物品在哪个场景出现
      public string tip_icon;// 提示图标（tips1、tips2、tips3）
      public string remark;// 备注
}
}
