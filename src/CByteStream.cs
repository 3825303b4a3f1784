using System.IO;
using UnityEngine;

/// <summary>
/// Builds a byte payload for a message: values written one after another, little-endian.
/// </summary>
public class CByteStream
{
    MemoryStream mStream = new MemoryStream();
    BinaryWriter mWriter;

    public CByteStream()
    {
        mWriter = new BinaryWriter(mStream);
    }

    public void WriteVector3(Vector3 v)
    {
        mWriter.Write(v.x);
        mWriter.Write(v.y);
        mWriter.Write(v.z);
    }

    public MemoryStream GetFullStream()
    {
        mWriter.Flush();
        return mStream;
    }
}
