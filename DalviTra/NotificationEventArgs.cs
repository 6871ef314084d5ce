/*
 * Event arguments carrying an optional text message, with a generic subclass that adds a typed
 * Data payload.
 */
namespace DalviTra
{
    using System;

    public class NotificationEventArgs : EventArgs
    {
        public NotificationEventArgs()
        {
        }
        public NotificationEventArgs(string message)
        {
            this.Message = message;
        }
        public string Message { get; set; }
    }

    public class NotificationEventArgs<TOutgoing> : NotificationEventArgs
    {
        public NotificationEventArgs()
        {
        }
        public NotificationEventArgs(string message)
            : base(message)
        {

        }
        /// <summary>
        /// Chains to the message constructor first, then stores the payload.
        /// </summary>
        public NotificationEventArgs(string message, TOutgoing data)
            : this(message)
        {
            this.Data = data;
        }
        public TOutgoing Data { get; set; }
    }
}
