using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;

namespace PelmeVio.DataClass
{
    /// <summary>
    /// Loads every table of PelmeVio.Container from StreamingAssets/Data/&lt;row class&gt;.bytes (for
    /// example Chapter.bytes): an int32 row count, then per row the row class's public fields in
    /// declaration order, int as int32 and string as BinaryWriter writes it (length-prefixed UTF-8).
    /// A row's first field is its key in the container's dataDic. A missing file throws
    /// FileNotFoundException naming it, and isDataLoaded stays false.
    /// </summary>
    public class BinaryDataManager
    {
        private static BinaryDataManager instance;
        public static BinaryDataManager Instance => instance ??= new BinaryDataManager();

        public bool isDataLoaded;
        private readonly Dictionary<Type, object> tables = new Dictionary<Type, object>();

        public void InitData()
        {
            // PreStart and GameController.Init both call this; the tables are read once.
            if (isDataLoaded) return;
            foreach (Type containerType in typeof(BinaryDataManager).Assembly.GetTypes())
            {
                if (containerType.Namespace != "PelmeVio.Container")
                    continue;
                object container = Activator.CreateInstance(containerType);
                IDictionary dataDic = (IDictionary)containerType.GetField("dataDic").GetValue(container);
                Type rowType = dataDic.GetType().GetGenericArguments()[1];
                FieldInfo[] fields = rowType.GetFields();
                string path = Path.Combine(Application.streamingAssetsPath, "Data", rowType.Name + ".bytes");
                using (BinaryReader reader = new BinaryReader(File.OpenRead(path)))
                {
                    int count = reader.ReadInt32();
                    for (int i = 0; i < count; i++)
                    {
                        object row = Activator.CreateInstance(rowType);
                        foreach (FieldInfo field in fields)
                        {
                            field.SetValue(row, field.FieldType == typeof(int) ? reader.ReadInt32() : reader.ReadString());
                        }
                        dataDic.Add(fields[0].GetValue(row), row);
                    }
                }
                tables[containerType] = container;
            }
            isDataLoaded = true;
        }

        public T GetTable<T>() where T : class
        {
            return (T)tables[typeof(T)];
        }
    }
}
