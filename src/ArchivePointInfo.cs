/*
 * Holds the ids of one archive point; the static factory builds an instance by copying the id,
 * chapter, section and task values of one data-table row.
 */
using PelmeVio.DataClass;
using UnityEngine;

public class ArchivePointInfo
{
    public int id;
    public int chapterId;
    public int sectionId;
    public int taskId;
    public int sort;
    public string remark;

    public static ArchivePointInfo CreateArchivePointInfo(PelmeVio.DataClass.ArchivePoint archivePoint)
    {
        ArchivePointInfo info = new ArchivePointInfo
        {
            id = archivePoint.id,
            chapterId = archivePoint.chapterId,
            sectionId = archivePoint.sectionId,
            taskId = archivePoint.taskId,
        };
        return info;
    }
}
