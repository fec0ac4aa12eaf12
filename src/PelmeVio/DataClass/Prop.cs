namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Prop{
      public int id;// 道具ID
      public int chapterId;
      public string title;// 标题
      public string desc;// 描述
      /// <summary>
      /// Flags such as this and repeatUse are stored as strings, not bools.
      /// </summary>
      public string specialUse;// 是否有特殊属性
      public string imageId;// 道具图片ID
      public string simageId;// 道具指引图片ID
      public string articleTemplateId;// 附件打开时关联的的物体ID
      public string modelName;// 道具的模型名字
      public string repeatUse;// 是否可重复使用
      public string remark;// 备注
}
}
