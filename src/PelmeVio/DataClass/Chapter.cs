/*
 * Plain record of a chapter's id, title and remark, with no behavior.
 */
namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Chapter{
      public int chapterId;
      public string title;
      public string remark;
}
}
