namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Notebook{
      public int id;// ID
      public int chapterId;// 章节
      public int sectionId;// 场景
      public string title;// 标题
      public string desc;// 描述
      public string picture;// 相关图片
      /// <summary>
      /// Values 1 to 5 sort the clue into one of the note kinds.
      /// </summary>
      public int type;/* 类型：
1：矿石收集
2：档案记录
3：数据收集及处理
4：天文要素素材
5：决策者注意 */
      public string startTaskId;// 开启该线索记录的任务id
      public string endTaskId;// 完成该线索记录的任务id
      public string nextNotebookId;// 后续线索id
      public string remark;// 备注
}
}
