/*
 * Stand-in for the application monitor web service's client. Nothing is sent: the Url is kept but
 * never contacted. A message whose CheckSum is not the one CheckSum.Generate computes is refused;
 * any other is recorded as one line of ApplicationMonitor.log beside this assembly.
 */
using System;
using System.IO;
using Utility;

namespace ApplicationMonitorLibrary
{
    public class Service
    {
        public string Url { get; set; }

        public void PostMessageAndCheckIn(MessageItem_0_1_0 messageItem, string applicationMonitorKey)
        {
            if (messageItem.CheckSum != CheckSum.Generate(messageItem))
            {
                throw new InvalidDataException("The message's checksum does not match.");
            }
            string log = Path.Combine(Path.GetDirectoryName(typeof(Service).Assembly.Location), "ApplicationMonitor.log");
            File.AppendAllText(log, string.Join("\t", messageItem.CreatedOn.ToString("s"), messageItem.ApplicationMonitorId, messageItem.ApplicationState,
                messageItem.ProcessName, messageItem.CurrentUser, messageItem.ShortMessage) + Environment.NewLine);
        }
    }
}
