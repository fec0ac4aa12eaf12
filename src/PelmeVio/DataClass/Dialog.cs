namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Dialog{
      public int id;/* 对话组
既然是组，代表一组对话里涉及的文本条目（DialogContent）都 ...，具体可以对这里进行特殊处理，比如播放一组对话直接关闭或者需要完成。另外一组对话不需要完成等等 */
      public int chapterId;// 所属章节
      public int sectionId;// 所属场景
      /// <summary>
      /// 1 plays lines in order, 2 plays each on its own click; order is the default.
      /// </summary>
      public int type;// 对话类型： 1：顺序对话，2：独立点击对话，默认顺序
      /// <summary>
      /// Lists DialogContent entries as text, not as ints.
      /// </summary>
      public string contents;// 涉及的对话文本条目内容(DialogContent)
      public string preTaskId;// 该对话组的前置任务
      public string remark;// 备注
}
}
