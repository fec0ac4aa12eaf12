namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Section{
      public int id;// 场景ID
      public int chapterId;
      public string title;// 描述
      /// <summary>
      /// All of a section's tasks sit in one text column.
      /// </summary>
      public string tasks;// 场景内的任务
      public string remark;// 备注
}
}
