namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class DialogContent{
      public int id;// 对话内容id
      public int chapterId;
      public int sectionId;
      /// <summary>
      /// Several rows share one groupId; groups exist only through this column, with no table of
      /// their own.
      /// </summary>
      public int groupId;/* 组id，可以有相同的，是对话组的主键
比如播放完当前组所有的对话后需要创建任务之类。或者说需要完成某一个任务才能继续播放等等。对话组的id应该只在文本条目中体现。这样也不需要额外创建一个表格。
 */
      public string face_name;// 立绘名称
      public int roleId;// 形象Id（可以反推出对应说话人的表情名称）
      public string name;// 语言包名字
      public string content;// 语言包内容
      public string option;// 语言包选项
      public string voiceId;// 配音id
      /// <summary>
      /// Held as text, unlike the int taskId in ArticleFeedback.
      /// </summary>
      public string taskId;// 任务id
      public string extraName;// 额外名字
      public int showSelfName;// 显示自己的名字
      public int position_type;
      public string nextId;
      /// <summary>
      /// 0 is the lead, 1 a supporting role, 2 an opposing role.
      /// </summary>
      public int type;// 类型 0：主角 1：配角 2：反派角色
      public string voiceTime;// 配音时间
      public string startMusic;// 从什么时间开始播放音乐
      public string endMusic;// 在什么时间停止音乐
      public int isSpeak;
      public int isFail;
      public string nextDialogTime;
      public string remark;// 备注
}
}
