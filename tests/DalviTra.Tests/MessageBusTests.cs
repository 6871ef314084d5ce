/*
 * Checks MessengerHelper routing: a handler registered for one event id receives only sends of
 * that id, with the data and the callback passed through. A ResumeShowShareDisk send must make
 * TeachingDataVM ask the browser, through SetWebBrowserAllowBack, with a callback attached. The
 * assembly attribute turns off parallel runs, because the message registry, HttpHelper.ServerUrl
 * and the shape selection are used as static state by these tests.
 */
using DalviTra;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DalviTra.Tests
{
    public class MessageBusTests
    {
        [Fact]
        public void ResumeShowShareDisk_AsksTheBrowserWhetherToReload()
        {
            // The answer itself reloads the page in WPF, which Mono lacks: only the question is checked.
            var page = TeachingDataVM.Instance;
            var asked = new System.Collections.Generic.List<MsgBase>();
            // The test instance is the owner of the registration, and the handler only collects
            // what is sent.
            MessengerHelper.Register(this, CommonEvents.SetWebBrowserAllowBack, msg => asked.Add(msg));

            MessengerHelper.Send(HomeEvents.ResumeShowShareDisk);

            Assert.Single(asked);
            Assert.NotNull(asked[0].callBack);
        }

        [Fact]
        public void Send_ReachesOnlyHandlersOfThatIdWithDataAndCallback()
        {
            var received = new System.Collections.Generic.List<MsgBase>();
            object answer = null;
            MessengerHelper.Register(this, PrepareEvents.IsGuideButtonSelected, msg =>
            {
                received.Add(msg);
                // msg.callBack is the lambda passed to Send, so answering "ok" here sets answer in
                // the test.
                msg.callBack("ok");
            });

            // same underlying value, other message type
            MessengerHelper.Send(WindowMessageType.Close, false, a => answer = a);
            // Nothing arrives, which shows that handlers are keyed on the enum type as well as its
            // number.
            Assert.Empty(received);

            MessengerHelper.Send(PrepareEvents.IsGuideButtonSelected, true, a => answer = a);
            Assert.Single(received);
            Assert.Equal(PrepareEvents.IsGuideButtonSelected, received[0].msgId);
            Assert.Equal(true, received[0].data);
            Assert.Equal("ok", answer);
        }
    }
}
