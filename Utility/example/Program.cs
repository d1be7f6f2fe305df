/*
 * Shows the Utility library's public calls on the text given as the first argument.
 */
using System;
using Utility;

namespace UtilityExample
{
    /// <summary>
    /// Prints two hashes of the text, checks a serialize round trip and prints a message checksum.
    /// </summary>
    internal static class Program
    {
        private static void Main(string[] args)
        {
            // Without an argument, indexing args throws IndexOutOfRangeException.
            string text = args[0];
            Console.WriteLine("HashValue, HashOnly:       " + Convert.ToBase64String(Utility.Utility.HashValue(text, Utility.Utility.HashEnum.HashOnly)));
            Console.WriteLine("HashValue, IncludeContent: " + Convert.ToBase64String(Utility.Utility.HashValue(text, Utility.Utility.HashEnum.IncludeContent)));
            Console.WriteLine("Deserialize(Serialize(x)) gives the text back: " + ((string)Utility.Utility.Deserialize(Utility.Utility.Serialize(text)) == text));
            // Only Message is set, so the checksum covers a message item whose other fields keep
            // their defaults.
            Console.WriteLine("CheckSum.Generate of a message with the text: " + CheckSum.Generate(new MessageItem_0_1_0 { Message = text }));
        }
    }
}
