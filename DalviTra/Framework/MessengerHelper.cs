/*
 * Process-wide message hub. Register appends a recipient, id and handler triple to one locked
 * list. Send calls every handler whose id equals the sent one, passing the data and an optional
 * reply callback in a MsgBase.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DalviTra;

/// <summary>
/// 消息中心：按消息编号注册处理方法，发送时交给所有注册了该编号的处理方法
/// </summary>
public static class MessengerHelper
{
    /// <summary>
    /// Handlers run in registration order, and duplicates are kept.
    /// </summary>
    private static readonly List<Tuple<object, object, Action<MsgBase>>> handlers = new List<Tuple<object, object, Action<MsgBase>>>();

    /// <summary>
    /// 注册消息
    /// </summary>
    /// <param name="recipient">接收者</param>
    /// <param name="msgId">消息编号</param>
    /// <param name="action">处理方法</param>
    public static void Register(object recipient, object msgId, Action<MsgBase> action)
    {
        lock (handlers)
        {
            handlers.Add(Tuple.Create(recipient, msgId, action));
        }
    }

    /// <summary>
    /// 发送消息
    /// </summary>
    /// <param name="msgId">消息编号</param>
    /// <param name="data">数据</param>
    /// <param name="callBack">接收者的回复</param>
    public static void Send(object msgId, object data = null, Action<object> callBack = null)
    {
        List<Action<MsgBase>> targets;
        lock (handlers)
        {
            // Matching handlers are copied under the lock and run outside it. The list is
            // therefore not held while handlers run, and handlers registered during this Send are
            // not called by it.
            targets = handlers.Where(h => h.Item2.Equals(msgId)).Select(h => h.Item3).ToList();
        }
        MsgBase msg = new MsgBase { msgId = msgId, data = data, callBack = callBack };
        foreach (var action in targets)
        {
            // Send never calls callBack itself; only a handler can.
            action(msg);
        }
    }
}

namespace DalviTra
{
    /// <summary>
    /// 消息内容
    /// </summary>
    public class MsgBase
    {
        public object msgId;
        public object data;
        public Action<object> callBack;
    }
}
