/*
 * Stores one object as XmlSerializer text inside a single length-prefixed BinaryWriter string, and
 * reads it back the same way. The reader and the writer must use the same T.
 */
using System.IO;
using System.Xml.Serialization;

namespace TMDatabasePCLib
{
    /// <summary>
    /// Writes and reads one object as XmlSerializer text in a single BinaryWriter string.
    /// </summary>
    public static class DeSerializeHelper<T>
    {
        /// <summary>
        /// Built once for each closed type T and reused by every call.
        /// </summary>
        private static readonly XmlSerializer Serializer = new XmlSerializer(typeof(T));

        public static void SerializeSingleObject(BinaryWriter target, T value)
        {
            using (StringWriter text = new StringWriter())
            {
                Serializer.Serialize(text, value);
                target.Write(text.ToString());
            }
        }

        public static T DeserializeSingleObject(BinaryReader source)
        {
            using (StringReader text = new StringReader(source.ReadString()))
            {
                return (T)Serializer.Deserialize(text);
            }
        }
    }
}
