/*
 * Wraps the text encoding used for server data, UTF-8 here, so byte and string conversions share
 * one setting.
 */
using System.Text;

/// <summary>
/// 服务器编码做个封装
/// </summary>
public class EncodeServer
{
    /// <summary>
    /// Changing this field changes the encoding for both GetString and GetBytes.
    /// </summary>
    public static System.Text.Encoding serverCoding = System.Text.Encoding.UTF8;

    public static string GetString(byte[] bytes, int index, int count)
    {
        return serverCoding.GetString(bytes, index, count);
    }

    public static byte[] GetBytes(string str)
    {
        return serverCoding.GetBytes(str);
    }
}
