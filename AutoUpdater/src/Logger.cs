/*
 * Reports an exception to a remote monitoring web service, building a message from the exception
 * text, the current user and the calling method's name. Any failure while reporting, including a
 * monitor ID that cannot be parsed, is caught and discarded, so reporting errors do not reach the
 * caller.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Security.Cryptography;
using Utility;

namespace AutoUpdater
{
    internal class Logger
    {
        public static void Log(Exception ex, MethodBase method)
        {
            try
            {
                int applicationMonitorId = int.Parse(Settings.ApplicationMonitorId);
                string applicationMonitorKey = Settings.ApplicationMonitorKey;

                var messageItem = new MessageItem_0_1_0
                {
                    ApplicationMonitorId = applicationMonitorId,
                    ApplicationState = MessageItem.Enums.State.Unknown,
                    CreatedOn = DateTime.Now,
                    CurrentUser = Environment.UserName,
                    Attachments = new List<MessageItem_0_1_0.Attachment>(),
                    Message = ex.ToString(),
                    ShortMessage = ex.Message,
                    ProcessName = method.Name
                };
                // The checksum is set last, after every other field of the message has been
                // filled.
                messageItem.CheckSum = CheckSum.Generate(messageItem);

                var service = new ApplicationMonitorLibrary.Service { Url = "http://applicationmonitor.example/ApplicationService.asmx" };
                service.PostMessageAndCheckIn(messageItem, applicationMonitorKey);
            }
            catch (Exception)
            {
            }
        }
    }
}
