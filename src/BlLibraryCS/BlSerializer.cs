/*
 * Reads and writes objects with a BinaryFormatter on one FileStream that the instance owns. The
 * stream is either passed in or opened from a path, and it is closed only when the finalizer runs.
 * The static Deserialize helpers create a throwaway instance and read one object from the stream's
 * current position.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using VelmeTo;

public class BlSerializer
{
    private FileStream m_fileStream;
    private BinaryFormatter m_formatter;


    public BlSerializer(FileStream fileStream)
    {
        // Only this constructor sets this environment variable before creating the formatter; the
        // path constructor does not.
        System.Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

        m_formatter = new BinaryFormatter();
        m_fileStream = fileStream;
    }
    public BlSerializer(string fullPath)
    {
        m_formatter = new BinaryFormatter();
        m_fileStream = BlFileManager.FileStream_Open(fullPath);
    }

    ~BlSerializer()
    {
        if (m_formatter != null)
        {
            m_formatter = null;
        }
        if (m_fileStream != null)
        {
            // Also closes a stream the caller passed in, so that stream cannot be used after the
            // serializer is collected.
            m_fileStream.Close();
            m_fileStream = null;
        }
    }


    public static object Deserialize(FileStream stream)
    {
        return BlSerializer.Create(stream).Deserialize();
    }
    public static object Deserialize(string fullPath)
    {
        return BlSerializer.Create(fullPath).Deserialize();
    }
    public static BlSerializer Create(string fullPath)
    {
        return new BlSerializer(fullPath); ;
    }
    public static BlSerializer Create(FileStream fileStream)
    {
        return new BlSerializer(fileStream);
    }


    public void Serialize(object objectToSerialize)
    {
        m_formatter.Serialize(m_fileStream, objectToSerialize);
    }
    public object Deserialize()
    {
        return m_formatter.Deserialize(m_fileStream);
    }
}
