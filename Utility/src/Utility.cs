/*
 * Turns objects into bytes with BinaryFormatter and back, and computes MD5 digests of those bytes.
 * String hashing serializes the string first and then uses the byte overload, which returns either
 * the 16-byte digest alone or the digest placed before the content.
 */
using System;
using System.Linq;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Utility
{
    public class Utility
    {
        public enum HashEnum
        { 
            IncludeContent,
            HashOnly
        }
        public static byte[] HashValue(string value, HashEnum resultFormat)
        {
            // The string is hashed in its BinaryFormatter form, not its text encoding, so the
            // digest differs from an MD5 of the raw characters.
            byte[] valueSerialized = Serialize(value);

            return HashValue(valueSerialized, resultFormat);
        }
        public static byte[] HashValue(byte[] serializedContent, HashEnum resultFormat)
        {
            var md5 = System.Security.Cryptography.MD5.Create();
            var hashValue = md5.ComputeHash(serializedContent);

            if (resultFormat == HashEnum.HashOnly)
            {
                return hashValue;
            }

            //merge results
            byte[] hashValueAndContent = new byte[serializedContent.Length + hashValue.Length];
            // The digest comes first, then the content; for example, 100 content bytes give 116
            // bytes, with the content starting at offset 16.
            Array.Copy(hashValue, hashValueAndContent, hashValue.Length);
            Array.Copy(serializedContent, 0, hashValueAndContent, hashValue.Length, serializedContent.Length);
            return hashValueAndContent;
        }


        public static byte[] Serialize(object value)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                BinaryFormatter binFormatter = new BinaryFormatter();
                binFormatter.Serialize(memStream, value);
                return memStream.ToArray();
            }
        }

        public static object Deserialize(byte[] value)
        {
            using (MemoryStream memStream = new MemoryStream())
            {
                memStream.Write(value, 0, value.Length);
                // The stream is rewound after writing, or Deserialize would start reading at the
                // end of the stream.
                memStream.Position = 0;
                BinaryFormatter binFormatter = new BinaryFormatter();
                return binFormatter.Deserialize(memStream);
            }
        }
    }
}
