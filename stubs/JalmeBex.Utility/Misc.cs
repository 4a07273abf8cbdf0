// Stand-in for the vendor's utility library JalmeBex.Utility, which no package registry serves: only the two members
// VideoClient calls, written from its callers.
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace JalmeBex.Utility.Misc
{
    public static class XmlHelper
    {
        /// <summary>
        /// Reads an XML document into T with XmlSerializer.
        /// </summary>
        public static T Parse<T>(string xml)
        {
            using (StringReader reader = new StringReader(xml))
            {
                return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
            }
        }
    }

    public static class MiscUtility
    {
        /// <summary>
        /// Returns the struct of the given type read from bytes at offset.
        /// </summary>
        public static object BytesToStuct(byte[] bytes, int offset, Type type)
        {
            GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return Marshal.PtrToStructure(handle.AddrOfPinnedObject() + offset, type);
            }
            finally
            {
                handle.Free();
            }
        }
    }
}
