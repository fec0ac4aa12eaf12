namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Task{
      public int id;// 任务ID
      public int chapterId;// 所属章节
      public int sectionId;// 所属场景
      public string title;// 标题
      public string desc;// 描述
      public string conditions;// 完成条件
      public string tagTaskConditions;
      /// <summary>
      /// 1 marks a main task, 2 a side task.
      /// </summary>
      public int type;/* 任务类型：
1：主线任务
2：副线任务 */
      public int isShow;// 是否显示任务描述
      /// <summary>
      /// 1 flashes and floats, 2 floats and stays, 3 shows without moving.
      /// </summary>
      public int finished_text_type;// 任务完成结果字显示样式1：有闪动上浮动画样式；2：上浮但不消失；3：显示后不动
      public string finished_text_ids;// 任务完成时的提示
      public string remark;// 备注
}
}
