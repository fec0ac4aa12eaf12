namespace PelmeVio.DataClass
{

//========== Auto Generated Code ==========

public class ArticleFeedback{
      public int id;// 物品反馈ID
      public int chapterId;// 所属章节
      public int sectionId;// 所属场景
      public int articleId;// 所属物品(对应物品表ArticleID)
      public int sort;// 执行顺序
      public string condition;// 触发条件（此条件为最低条件，如果有其他工具则为相关拓展）
      /// <summary>
      /// 0 hides the icon, 1 marks selected, 2 marks an item needed.
      /// </summary>
      public int feedbackIcon;// 互动图标（0：不显示，1：选中，2：需道具）
      /// <summary>
      /// Values 1 to 16 pick how the feedback is played; extra carries that type's parameters.
      /// </summary>
      public int type;/* 反馈类型:
1：动画
2：AR影响
3：AR效果
4：音频
5：文本反馈
6：飞向相机
7：打开附件
8：切换聚焦角色
9. 跳转聚焦物品
10. 展示聚焦物品
11. 更换graph
12. 更换模型
13. 更换文本
14. 打开弹窗折页
15. 更换模型icon
16. 手机吸入动画 */
      public string extra;// 参数（反馈类型的附加内容）
      public string changeImages;// 跳转场景聚焦物品时显示的图片
      public string changeText;// 跳转场景聚焦物品时显示的文字
      /// <summary>
      /// One string: a sound name, then its key frames.
      /// </summary>
      public string interactionSound;// 互动声音[格式] [音效名，关键帧1，关键帧2，...]
      public string interactionSoundDelay;// 互动声音延迟
      /// <summary>
      /// TipLabel deactivates when a FinishTaskMessage carries this id.
      /// </summary>
      public int taskId;// 任务ID
      public string extraTextIds;// 附加的文本条目
      public string prefabTitle;// 预制体中的标题
      public string openPrefabText;// 预制体中的文本
      public string closePrefabText;// 关闭预制体的文本
      public string changedModelId;// 被更改的模型对应的物品ID
      public string changedModelResource;// 被更改的模型资源的名字（预制体的名字）
      public string remark;// 备注
}
}
