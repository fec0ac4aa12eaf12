namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Room{
      /// <summary>
      /// Article.roomId is a string, matching RoomContainer's string keys.
      /// </summary>
      public string modelName;// 模型名
      public int id;// 房间ID
      public int chapterId;
      public string title;// 房间标题
      public string remark;// 备注
}
}
