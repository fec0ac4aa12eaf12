/*
 * Holds one captured log entry with a repeat count; EqualsTo matches on message, stack trace and
 * type but ignores count.
 */
using UnityEngine;
using UnityEngine.UI;

public class LogInfo
{
    public int count;
    public string message;
    public string stackTrace;
    public LogType type;

    private const int MaxMessageLength = 16382; // 设置最大消息长度

    public bool EqualsTo(LogInfo log)
    {
        if (log == null) return false;
        return message == log.message && stackTrace == log.stackTrace && type == log.type;
    }

    // 处理消息长度
    public string GetFinalMessage()
    {
        if (string.IsNullOrEmpty(message)) return "";
        // Null or empty gives "", and a 20000-character message returns its first 16382
        // characters.
        if (message.Length > MaxMessageLength)
        {
            return message.Substring(0, MaxMessageLength);
        }
        return message;
    }
}
