/*
 * Parses a tab-separated UTF-8 byte buffer into a 1-based grid of byte offsets and lengths.
 * CreateTabOffset builds the grid once from the constructors, so reading a cell decodes only that
 * cell's bytes. Row 1 is the header, and its texts map column names to numbers for the
 * string-keyed getters. Width comes from the tab count of the first line alone. Later rows with
 * fewer cells read the rest as empty, and their extra cells are ignored. ReadLine is a separate
 * sequential reader driven by m_Offset and does not use the grid.
 */
using System;
using System.Collections.Generic;

using System.Globalization;
using System.Text;
using UnityEngine;



public class TabFileEx
{
    private byte[] m_Buffer;
    private int m_Offset;

    struct tagOffset
    {
        public int nOffset;
        public int nLength;
    }

    /// <summary>
    /// Indexed [row, column] from 1, with index 0 of each dimension unused. Unfilled cells keep
    /// offset 0 and length 0 and read as empty.
    /// </summary>
    tagOffset[,] m_OffsetTable;

    private int m_nHeight;
    private int m_nWidth;
    
    //快速的判断是什么字符可以尝试下面的

    private static bool Is_NewLine(byte ch)
    {
        return ((ch) == 0x0d || (ch) == 0x0a);
    }
    private static bool Is_T(byte ch)
    {
        return ch == 0x09;
    }

    // 是不是还有可读数据
    public bool canRead
    {
        get
        {
            // True while ReadLine has bytes left. It is false after the parameterless constructor,
            // which sets no buffer.
            return (m_Buffer != null && m_Offset < m_Buffer.Length);
        }
    }

    // 文件的行数
    public int rows
    {
        get
        {
            return m_nHeight;
        }
    }
    // 文件的列数
    public int columns
    {
        get
        {
            return m_nWidth;
        }
    }

    // 构造函数，需要用
    public TabFileEx()
    {

    }

    public TabFileEx(byte[] bytes)
    {
        this.m_Buffer = bytes;

        CreateTabOffset();
    }

    TabFileEx(TextAsset asset)
    {
        this.m_Buffer = asset.bytes;

        CreateTabOffset();
    }
    // 构造函数
    public TabFileEx(string szPath)
    {
        // The bytes are taken and the grid built before the asset is unloaded.
        TextAsset asset = Resources.Load(szPath) as TextAsset;
        this.m_Buffer = asset.bytes;

        CreateTabOffset();

        Resources.UnloadAsset(asset);
        asset = null;

    }

    // 读取文件的偏移矩阵
    void CreateTabOffset()
    {
        // Starts at 1 because a line with n tabs holds n + 1 cells.
        int nWidth = 1;
        int nHeight = 0;
        int nPos = 0;
        m_DictCol = new Dictionary<string, int>();
        // 先遍历第一行，求出宽度
        for (int i = 0; i < m_Buffer.Length; i++)
        {
            // 第一行已经读取完毕
            if (Is_NewLine(m_Buffer[i]))
            {
                break;
            }
            // 如果到了TAB，说明换下一数据了
            else if (Is_T(m_Buffer[i]))
            {
                nWidth++;
            }
        }

        // 读取文件的行数
        for (int i = 0; i < m_Buffer.Length; i++)
        {
            // A CRLF pair counts as one line end. A final line without a trailing newline is
            // counted after the loop.
            if (Is_NewLine(m_Buffer[i]))
            {
                if (i + 1 < m_Buffer.Length && m_Buffer[i] == 0x0d && m_Buffer[i + 1] == 0x0a)
                {
                    i++;
                }
                nHeight++;
            }
        }
        if (m_Buffer.Length > 0 && !Is_NewLine(m_Buffer[m_Buffer.Length - 1]))
        {
            nHeight++;
        }

        this.m_nWidth = nWidth;
        this.m_nHeight = nHeight;

        // One extra slot per dimension so indexes can run from 1 to the row and column counts.
        this.m_OffsetTable = new tagOffset[this.m_nHeight + 1, this.m_nWidth + 1];
        nPos = 0;
        int length = 0;

        // For "a\tb\r\nc\td" the passes above give width 2 and height 2. This loop stores (0,1)
        // and (2,1) for row 1, skips the CR and LF, then stores (5,1) and (7,1) for row 2.
        for (int i = 1; i <= nHeight; i++)
        {
            for (int j = 1; j <= nWidth; j++)
            {
                this.m_OffsetTable[i, j].nOffset = nPos;
                length = 0;
                while (nPos < m_Buffer.Length)
                {
                    if (Is_T(m_Buffer[nPos]))
                    {
                        break;
                    }

                    if (Is_NewLine(m_Buffer[nPos]))
                    {
                        break;
                    }
                    nPos++;
                    length++;
                }

                this.m_OffsetTable[i, j].nLength = length;

                // 处理最后一个字符的情况
                if (nPos >= m_Buffer.Length)
                {
                    break;
                }
                else if (Is_NewLine(m_Buffer[nPos])) // 换行
                {
                    break;
                }
                else // Tab
                {
                    nPos++;
                }
            }

            // Skips cells beyond the header width so the next row starts after this line's
            // newline.
            while (nPos < m_Buffer.Length && !Is_NewLine(m_Buffer[nPos]))
            {
                nPos++;
            }

            // 处理最后一个字符
            if (nPos >= m_Buffer.Length)
            {
                break;
            }

            // 跳过换行符
            if (Is_NewLine(m_Buffer[nPos]))
            {
                if (nPos + 1 < m_Buffer.Length && m_Buffer[nPos] == 0x0d && m_Buffer[nPos + 1] == 0x0a)
                {
                    nPos++;
                }
                nPos++;
            }
        }
        // A repeated header name maps to its rightmost column, and an empty header cell maps from
        // "".
        for (int i = 1; i <= m_nWidth; ++i)
        {
            string v = GetString(1, i);
            m_DictCol[v] = i;
        }
    }

    // 将指定范围的字节转换为字符串
    static string ReadLine(byte[] buffer, int start, int count)
    {
        return Encoding.UTF8.GetString(buffer, start, count);
    }
    // 读取下一行
    public string ReadLine()
    {
        // Returns the next line without its newline and moves m_Offset past it, treating CRLF as
        // one break. Returns null once the buffer is used up. With "ab\ncd", the first call
        // returns "ab" and leaves m_Offset at 3.
        int length = m_Buffer.Length;
        int nPos = m_Offset;

        if (nPos < length)
        {
            while (nPos < length)
            {
                int val = m_Buffer[nPos++];

                if (val == 0x0a || val == 0x0d)
                {
                    string str = ReadLine(m_Buffer, m_Offset, nPos - m_Offset - 1);
                    if (val == 0x0d && nPos < length && m_Buffer[nPos] == 0x0a)
                    {
                        nPos++;
                    }
                    m_Offset = nPos;
                    return str;
                }
            }

            // No newline is left, so this +1 cancels the -1 below and the rest of the buffer is
            // returned. For "ab" from offset 0, nPos goes from 2 to 3, the count is 2, and
            // m_Offset becomes 3, past the end, so canRead turns false.
            nPos++;
            string str1 = ReadLine(m_Buffer, m_Offset, nPos - m_Offset - 1);

            m_Offset = nPos;

            return str1;
        }
        //经典的判断是不是已经到最后一行
        m_Offset = length;
        return null;
    }


    // 获得文件某个Cell的数据
    public string GetString(int nRow, int nCol)
    {
        return GetString(nRow, nCol, "");
    }
    public string GetString(int nRow, int nCol, string strDefault)
    {
        // A row or column beyond the grid, or an empty cell, gives strDefault.
        if (nRow <= this.m_nHeight && nCol <= this.m_nWidth)
        {
            tagOffset offset = m_OffsetTable[nRow, nCol];

            string str = Encoding.UTF8.GetString(m_Buffer, offset.nOffset, offset.nLength);
            if (str.Length > 0)
                return str;
            return strDefault;
        }
        return strDefault;
    }

    public string GetString(int nRow, string strCol)
    {
        return GetString(nRow, strCol, "");
    }
    public string GetString(int nRow, string strCol, string strDefault)
    {
        int nCol = FindColumn(strCol);
        if (nCol > 0)
        {
            return GetString(nRow, nCol, strDefault);
        }
        return strDefault;
    }

    public int GetInteger(int nRow, int nCol)
    {
        return GetInteger(nRow, nCol, 0);
    }

    public int GetInteger(int nRow, int nCol, int nDefault)
    {
        if (nRow <= this.m_nHeight && nCol <= this.m_nWidth)
        {
            tagOffset offset = m_OffsetTable[nRow, nCol];

            string str = Encoding.UTF8.GetString(m_Buffer, offset.nOffset, offset.nLength);
            if (str.Length > 0)
            {
                int result = nDefault;
                // Non-numeric text logs an error and falls back to nDefault instead of throwing.
                if(int.TryParse(str, out result))
                {
                    return result;
                }
                else
                {
                    Debug.LogError("Cannot parse the value to Int32!" + nRow);
                    return nDefault;
                }
            }
            return nDefault;
        }
        return nDefault;
    }

    public int GetInteger(int nRow, string strCol)
    {
        return GetInteger(nRow, strCol, 0);
    }

    public int GetInteger(int nRow, string strCol, int nDefault)
    {
        int nCol = FindColumn(strCol);
        if (nCol > 0)
        {
            return GetInteger(nRow, nCol, nDefault);
        }
        return nDefault;
    }

    /// <summary>
    /// nDefault is an int that is widened to long when returned.
    /// </summary>
    public long GetLongValue(int nRow, string strCol, int nDefault)
    {
        int nCol = FindColumn(strCol);
        if (nCol > 0)
        {
            if (nRow <= this.m_nHeight && nCol <= this.m_nWidth)
            {
                tagOffset offset = m_OffsetTable[nRow, nCol];

                string str = Encoding.UTF8.GetString(m_Buffer, offset.nOffset, offset.nLength);
                if (str.Length > 0)
                {
                    // Unlike GetInteger, these parse without TryParse and throw on malformed text.
                    // Float parsing uses the invariant culture.
                    return long.Parse(str);
                }
                return nDefault;
            }
            return nDefault;
        }
        return nDefault;
    }

    public float GetFloat(int nRow, string strCol, float nDefault)
    {
        int nCol = FindColumn(strCol);
        if (nCol > 0)
        {
            if (nRow <= this.m_nHeight && nCol <= this.m_nWidth)
            {
                tagOffset offset = m_OffsetTable[nRow, nCol];

                string str = Encoding.UTF8.GetString(m_Buffer, offset.nOffset, offset.nLength);
                if (str.Length > 0)
                {
                    return float.Parse(str, CultureInfo.InvariantCulture);
                }
                return nDefault;
            }
            return nDefault;
        }
        return nDefault;
    }

    public int GetHeight()
    {
        return m_nHeight;
    }


    //列名到列号的映射
    Dictionary<string, int> m_DictCol;
    /// <summary>
    /// Returns -1 for an unknown name, so the string-keyed getters fall back to their defaults.
    /// </summary>
    int FindColumn(string strCol)
    {
        if (m_DictCol.ContainsKey(strCol))
            return m_DictCol[strCol];
        return -1;
    }
}
