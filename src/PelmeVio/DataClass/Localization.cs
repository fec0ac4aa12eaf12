namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class Localization{
      /// <summary>
      /// A string key, matching LocalizationContainer's string-keyed dictionary.
      /// </summary>
      public string id;// 键值对
      public string en;// 英语字符
      public string cn;// 中文字符
      public string de;// 德语字符
      public string fr;// 法语字符
      public string es;// 西班牙语
      public string jp;// 日语字符
      public string ko;// 韩语
      public string tw;// 台湾繁体
}
}
