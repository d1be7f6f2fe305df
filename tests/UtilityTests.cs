/*
 * Fixes what the Utility calls return. HashValue of a string is the MD5 of its serialized bytes,
 * optionally followed by those bytes. Deserialize restores a file dictionary. CheckSum.Generate
 * neither reads nor changes the CheckSum field.
 */
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using Utility;
using Xunit;

namespace Tests
{
    public class UtilityTests
    {
        [Fact]
        public void HashValueGivesTheHashAloneOrFollowedByTheContent()
        {
            byte[] content = Utility.Utility.Serialize("text");
            byte[] hash = MD5.Create().ComputeHash(content);
            Assert.Equal(hash, Utility.Utility.HashValue("text", Utility.Utility.HashEnum.HashOnly));
            // IncludeContent gives the 16-byte hash followed by the serialized content.
            Assert.Equal(hash.Concat(content), Utility.Utility.HashValue("text", Utility.Utility.HashEnum.IncludeContent));
        }

        [Fact]
        public void DeserializeGivesBackWhatWasSerialized()
        {
            var files = new Dictionary<string, byte[]> { { "a/b.txt", new byte[] { 1, 2 } } };
            // Assert.Equal compares the dictionaries entry by entry, byte arrays included.
            Assert.Equal(files, (Dictionary<string, byte[]>)Utility.Utility.Deserialize(Utility.Utility.Serialize(files)));
        }

        [Fact]
        public void CheckSumIgnoresAnExistingCheckSumAndKeepsIt()
        {
            var messageItem = new MessageItem_0_1_0 { Message = "text" };
            string checkSum = CheckSum.Generate(messageItem);
            messageItem.CheckSum = "stored";
            // The same checksum comes back after CheckSum is set, so the field is left out of the
            // computation.
            Assert.Equal(checkSum, CheckSum.Generate(messageItem));
            Assert.Equal("stored", messageItem.CheckSum);
        }
    }
}
