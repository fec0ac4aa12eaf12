/*
 * Loads the archive point rows of the binary table into a dictionary keyed by id. Init must run
 * before lookups, and it clears earlier entries first, so calling it again reloads rather than
 * adds.
 */
using PelmeVio.DataClass;
using System.Collections.Generic;
using PelmeVio;
using System.Linq;
using UnityEngine;

public class ArchivePointManager
{
    /// <summary>
    /// 存储所有的信息库内容
    /// <para>key:信息库Id，value:ArchivePointInfo</para>
    /// </summary>
    public Dictionary<int, ArchivePointInfo> archivePointInfoDict = new Dictionary<int, ArchivePointInfo>();

    /// <summary>
    /// 初始化数据信息
    /// </summary>
    public void Init() {
        archivePointInfoDict.Clear();
        var allArchives = BinaryDataManager.Instance.GetTable<PelmeVio.Container.ArchivePointContainer>().dataDic;
        for (int i = 0; i < allArchives.Values.Count; i++)
        {
            ArchivePointInfo temp = ArchivePointInfo.CreateArchivePointInfo(allArchives.Values.ElementAt(i));
            // Dictionary.Add throws if two rows produce the same id, which stops the load partway.
            archivePointInfoDict.Add(temp.id, temp);
        }
    }
}
