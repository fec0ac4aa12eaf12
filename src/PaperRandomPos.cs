/*
 * On Start, places each paper splinter on a slot chosen at random from randomObjPos, with no two
 * splinters on the same slot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PaperRandomPos : MonoBehaviour
{
    public List<GameObject> splinters;

    // 存放隔间对象
    public List<GameObject> randomObjPos;
    void Start()
    {
        // 存储随机的索引（此方法能够保证随机生成的索引不同）
        Hashtable hash = new Hashtable();
        List<int> cellsIndex = new List<int>();
        // 实例化System.Random
        System.Random random = new System.Random();
        // 存储的碎片数
        var storageFragments = Mathf.Min(splinters.Count, randomObjPos.Count);
        // Draws indices until min(splinters, slots) distinct ones are kept; for example, 4
        // splinters and 6 slots give 4 different indices in 0–5, and any splinters past the slot
        // count are not moved.
        while (hash.Count < storageFragments)
        {
            int r = random.Next(randomObjPos.Count);
            if (!hash.ContainsValue(r))
            {
                cellsIndex.Add(r);
                hash.Add(r, r);
            }
        }

        // 随机放置碎片位置
        for (int i = 0; i < cellsIndex.Count; i++)
        {
            // Splinter i goes to the slot at the i-th drawn index.
            splinters[i].transform.position = randomObjPos[cellsIndex[i]].transform.position;
        }
    }
}
