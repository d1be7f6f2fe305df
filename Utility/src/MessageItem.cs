using System;
using System.Collections.Generic;

namespace Utility
{
    [Serializable]
    [Obsolete]
    public class MessageItem
    {

        /// <summary>
        /// Set by message aggregator
        /// </summary>
        public int ApplicationMonitorId { get; set; }

        /// <summary>
        /// This processName can be changed by the client. Do not use this as unique key
        /// </summary>
        public string ProcessName { get; set; }
        public Enums.State ApplicationState { get; set; }
        public String Message { get; set; }
        public String ShortMessage { get; set; }
        public DateTime CreatedOn { get; set; }
        public string CheckSum { get; set; }
        /// <summary>
        /// the user that sent the message
        /// </summary>
        public string CurrentUser { get; set; }
        public class Enums
        {
            public enum State : byte
            {
                Error,
                Success,
                Warning,
                Unknown
            }
        }
    }

    [Serializable]
    public class MessageItem_0_1_0 : MessageItem
    {
        public MessageItem_0_1_0()
        {
            Attachments = new List<Attachment>();
        }
        public string MessageItemVersion
        {
            get { return "0.1.0"; }
        }
        public string ExceptionType { get; set; }
        public string ExceptionCode { get; set; }
        public List<Attachment> Attachments { get; set; }
        [Serializable]
        public class Attachment
        {
            public byte[] FileContent { get; set; }
            public string MimeType { get; set; }
            /// <summary>
            /// Name with Extension
            /// </summary>
            public string FileName { get; set; }
        }
    }
}
