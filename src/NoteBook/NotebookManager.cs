/*
 * Builds lookup tables of note, story and character entries from a binary notebook table and two
 * JSON resources. It then subscribes to FinishTaskMessage to unlock entries as tasks finish. Every
 * task id that can start or end an entry goes into a set, which the handler checks first. For a
 * matching id, the handler marks notes complete whose endTaskId equals it and unlocks their next
 * note. It then copies every note, story and character entry whose startTaskId matches into the
 * user's dictionaries on GameController.manager.userInfo.
 */
namespace NoteBook
{
    using System.Collections.Generic;
    using PelmeVio.DataClass;
    using PelmeVio.Container;
    using LitJson;
    using System;
    using UnityEngine;

    [Serializable]
    public class NoteInfo
    {
        public int id;
        public string title;
        public string desc;
        public int sectionId;
        public string picture;
        public int type;
        public int startTaskId;
        public int endTaskId;
        public int nextNotebookId;
        public bool isCompleted;

        /// <summary>
        /// The task ids arrive as strings; a failed TryParse leaves 0, which the rest of the code
        /// treats as no task or no next note.
        /// </summary>
        public static NoteInfo CreateNoteInfo(Notebook model)
        {
            NoteInfo info = new NoteInfo();
            info.id = model.id;
            info.title = model.title;
            info.desc = model.desc;
            info.sectionId = model.sectionId;
            info.picture = model.picture;
            info.type = model.type;
            int.TryParse(model.startTaskId, out info.startTaskId);
            int.TryParse(model.endTaskId, out info.endTaskId);
            int.TryParse(model.nextNotebookId, out info.nextNotebookId);
            info.isCompleted = false;
            return info;
        }

        public static NoteInfo ParseData(JsonData jsonData)
        {
            NoteInfo info = new NoteInfo();
            info.id = (int)jsonData["id"];
            info.title = (string)jsonData["title"];
            info.desc = (string)jsonData["desc"];
            // sectionId falls back to 0 when the key is absent; every other field is read
            // unconditionally.
            if (jsonData.Keys.Contains("sectionId"))
            {
                info.sectionId = (int)jsonData["sectionId"];
            }
            else
            {
                info.sectionId = 0;
            }
            info.picture = (string)jsonData["picture"];
            info.type = (int)jsonData["type"];
            info.startTaskId = (int)jsonData["startTaskId"];
            info.endTaskId = (int)jsonData["endTaskId"];
            info.nextNotebookId = (int)jsonData["nextNotebookId"];
            info.isCompleted = (bool)jsonData["isCompleted"];
            return info;
        }
    }

    [Serializable]
    public class StoryInfo
    {
        public int id;
        public string title;
        public string content;
        public int startTaskId;

        public static StoryInfo ParseData(JsonData jsonData)
        {
            StoryInfo info = new StoryInfo();
            info.id = (int)jsonData["id"];
            info.title = (string)jsonData["title"];
            info.content = (string)jsonData["content"];
            info.startTaskId = (int)jsonData["startTaskId"];
            return info;
        }
    }

    [Serializable]
    public class RoleInfo
    {
        public int id;
        public string character;
        public string content;
        public int startTaskId;

        public static RoleInfo ParseData(JsonData jsonData)
        {
            RoleInfo info = new RoleInfo();
            info.id = (int)jsonData["id"];
            info.character = (string)jsonData["character"];
            info.content = (string)jsonData["content"];
            info.startTaskId = (int)jsonData["startTaskId"];
            return info;
        }
    }

    public class NotebookManager
    {
        /// <summary>
        /// Every task id that can change an entry, used as a quick filter before the handler scans
        /// all tables.
        /// </summary>
        HashSet<int> interactIdSet = new HashSet<int>();

        public Dictionary<int, NoteInfo> noteInfoDict = new Dictionary<int, NoteInfo>();

        public Dictionary<int, StoryInfo> storyInfoDict = new Dictionary<int, StoryInfo>();

        public Dictionary<int, RoleInfo> characterInfoDict = new Dictionary<int, RoleInfo>();

        /// <summary>
        /// Number of RoleInfo entries for each character name, counted in Init.
        /// </summary>
        public Dictionary<string, int> characterCountDict = new Dictionary<string, int>();

        public void Init()
        {
            // Clearing first lets Init rebuild the tables; the Add calls below require each id to
            // appear only once per source.
            interactIdSet.Clear();
            noteInfoDict.Clear();
            storyInfoDict.Clear();
            characterInfoDict.Clear();
            characterCountDict.Clear();

            NotebookContainer noty = BinaryDataManager.Instance.GetTable<NotebookContainer>();
            foreach (KeyValuePair<int, Notebook> notePair in noty.dataDic)
            {
                NoteInfo info = NoteInfo.CreateNoteInfo(notePair.Value);
                noteInfoDict.Add(info.id, info);

                // A start task of 0 is skipped, but endTaskId is added even when it is 0.
                if (info.startTaskId != 0)
                {
                    interactIdSet.Add(info.startTaskId);
                }
                interactIdSet.Add(info.endTaskId);
            }

            string path = "Notebook/Data/Notebook_Story";
            foreach (JsonData jsonData in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                StoryInfo info = StoryInfo.ParseData(jsonData);
                storyInfoDict.Add(info.id, info);
                // Story start ids are added without the zero check that notes and characters use.
                interactIdSet.Add(info.startTaskId);
            }

            path = "Notebook/Data/Notebook_Character";
            foreach (JsonData jsonData in JsonMapper.ToObject(QA.resourceMan.GetResource<TextAsset>(path).text))
            {
                RoleInfo info = RoleInfo.ParseData(jsonData);
                characterInfoDict.Add(info.id, info);

                if (info.startTaskId != 0)
                {
                    interactIdSet.Add(info.startTaskId);
                }

                if (!characterCountDict.ContainsKey(info.character))
                {
                    characterCountDict.Add(info.character, 0);
                }
                // A new name is first added with 0, so the increment gives the first entry of a
                // name a count of 1.
                ++characterCountDict[info.character];
            }

            QA.msgHub.Subscribe<FinishTaskMessage>(m =>
            {
                if (interactIdSet.Contains(m.id))
                {
                    // 检查笔记是否结束
                    foreach (NoteInfo info in new List<NoteInfo>(GameController.manager.userInfo.noteDict.Values))
                    {
                        if (m.id == info.endTaskId)
                        {
                            // Note entries added by this handler are the same objects held in
                            // noteInfoDict, so completing one also changes the table entry.
                            info.isCompleted = true;
                            if (info.nextNotebookId != 0)
                            {
                                // For example, note 5 with endTaskId 300 and nextNotebookId 6
                                // unlocks note 6 when task 300 finishes. Note 6 must exist in
                                // noteInfoDict and must not already be in the user's notes,
                                // because Add throws on a duplicate key.
                                GameController.manager.userInfo.noteDict.Add(info.nextNotebookId, noteInfoDict[info.nextNotebookId]);
                            }
                            GameUI.instance.taskUI.Show();
                        }
                    }

                    // 检查笔记开始
                    foreach (NoteInfo info in noteInfoDict.Values)
                    {
                        if (info.startTaskId == m.id)
                        {
                            GameController.manager.userInfo.noteDict.Add(info.id, info);
                            GameUI.instance.taskUI.Show();
                            // At most one note starts per finished task, because the loop breaks
                            // at the first match.
                            break;
                        }
                    }

                    // 检查故事内容开始
                    foreach (StoryInfo info in storyInfoDict.Values)
                    {
                        // Unlike the note loop, every story and character entry with a matching
                        // start task is added.
                        if (info.startTaskId == m.id)
                        {
                            GameController.manager.userInfo.storyDict.Add(info.id, info);
                        }
                    }

                    // 检查角色内容开始
                    foreach (RoleInfo info in characterInfoDict.Values)
                    {
                        if (info.startTaskId == m.id)
                        {
                            GameController.manager.userInfo.characterDict.Add(info.id, info);
                        }
                    }
                }
            });
        }

    }
}
