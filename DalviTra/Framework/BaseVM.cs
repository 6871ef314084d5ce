/*
 * Base view model that connects MvvmLight's ViewModelBase to MessengerHelper: subclasses pass in
 * the message ids they want and override ProcessEvent to handle them.
 */
using GalaSoft.MvvmLight;
using System;
using System.Collections.Generic;

namespace DalviTra
{
    /// <summary>
    /// VM基类：注册和处理消息
    /// </summary>
    public partial class BaseVM : ViewModelBase
    {
        /// <summary>
        /// 注册要接收的消息，收到时交给ProcessEvent
        /// </summary>
        protected void Register(List<object> msgIds)
        {
            foreach (var msgId in msgIds)
            {
                // Each id gets its own registration with this view model as recipient, so passing
                // an id twice makes the view model handle that message twice.
                MessengerHelper.Register(this, msgId, ProcessEvent);
            }
        }

        /// <summary>
        /// 处理收到的通知
        /// </summary>
        public virtual void ProcessEvent(MsgBase msg)
        {
        }

        /// <summary>
        /// 发送通知
        /// </summary>
        public void Send(object msgId, object data = null, Action<object> callBack = null)
        {
            MessengerHelper.Send(msgId, data, callBack);
        }
    }
}
