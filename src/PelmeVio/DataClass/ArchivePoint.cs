namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class ArchivePoint{
      /// <summary>
      /// One exported row per archive point; each column of the sheet becomes a field.
      /// </summary>
      public int id;// 档案点编号
      public int chapterId;// 所属章节
      public int sectionId;// 所属场景
      public int taskId;// 任务id
      public int sort;// 排序
      public string remark;// 备注
}
}
