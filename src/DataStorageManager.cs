/*
 * Wraps ES3 to save string values under keys in a file and read them back into ToObjectInfo
 * objects.
 */
using System;

public class DataStorageManager
{
    public void SaveInfo(string filePath, string key, string value)
    {
        ES3.Save(key, value, filePath);
    }

    /// <summary>
    /// 判断文件是否存在
    /// </summary>
    public bool FileExist(string filePath)
    {
        return ES3.FileExists(filePath);
    }

    public void DeleteFile(string filePath)
    {
        ES3.DeleteFile(filePath);
    }

    public T ParseInfo<T>(string filePath,string key) where T : ToObjectInfo, new()
    {
        // When the key exists, returns a new T filled by ParseData. When the key is missing or any
        // step throws, returns an unfilled T instead; exceptions are logged, so callers always get
        // an object.
        T obj;
        try
        {
            if(ES3.KeyExists(key, filePath))
            {
                string valueStr = ES3.Load<string>(key, filePath);

                obj = new T();
                obj.ParseData(valueStr);
            }
            else
            {
                obj = new T();
            }
            return obj;
        }
        catch (Exception e)
        {

            obj = new T();
            Util.ShowDangerousLog(e.ToString());
            return obj;
        }
    }
}
