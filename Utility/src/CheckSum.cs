using System;
using System.Security.Cryptography;

namespace Utility
{
    public class CheckSum
    {
        public static string Generate(MessageItem_0_1_0 messageItem)
        {
            

            //save current hash-string of messageItem
            string storedHash = messageItem.CheckSum;

            //reset current checksum
            messageItem.CheckSum = null;

            //calculate checksum

            //serialize messageItem (but now without checksum)
            byte[] serialized = Utility.Serialize(messageItem);

            String generatedHash = Convert.ToBase64String(Utility.HashValue(serialized, Utility.HashEnum.HashOnly));


            messageItem.CheckSum = storedHash;

            return generatedHash;

        }

        public static string Generate(MessageItem messageItem)
        {
            

            //save current hash-string of messageItem
            string storedHash = messageItem.CheckSum;

            //reset current checksum
            messageItem.CheckSum = null;

            //calculate checksum

            //serialize messageItem (but now without checksum)
            byte[] serialized = Utility.Serialize(messageItem);

            String generatedHash = Convert.ToBase64String(Utility.HashValue(serialized, Utility.HashEnum.HashOnly));


            messageItem.CheckSum = storedHash;

            return generatedHash;

        }

        public static string Generate(object serializeableObject)
        {

            //serialize object
            byte[] serialized = Utility.Serialize(serializeableObject);

            return Convert.ToBase64String(Utility.HashValue(serialized, Utility.HashEnum.HashOnly));
        }
    }
}
