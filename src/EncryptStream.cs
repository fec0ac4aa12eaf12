/*
 * XORs every byte passing through Read and Write with one fixed key byte, so this class decodes
 * what it wrote, since applying the same XOR twice restores the data.
 */
using System.IO;

/// <summary>
/// 按字节异或读写的文件流
/// </summary>
public class EncryptStream : FileStream
{
    private const byte KEY = 64;

    public EncryptStream(string path, FileMode mode, FileAccess access) : base(path, mode, access)
    {
    }

    public EncryptStream(string path, FileMode mode) : base(path, mode)
    {
    }

    public override int Read(byte[] array, int offset, int count)
    {
        var readCount = base.Read(array, offset, count);
        for (int i = offset; i < offset + readCount; i++)
        {
            array[i] ^= KEY;
        }
        return readCount;
    }

    public override void Write(byte[] array, int offset, int count)
    {
        // The caller's buffer is changed in place before base.Write, so it holds encoded bytes
        // afterwards.
        for (int i = offset; i < offset + count && i < array.Length; i++)
        {
            array[i] ^= KEY;
        }
        base.Write(array, offset, count);
    }
}
