// Stand-in for the Sensors Analytics SDK (an analytics service, not served): a plain client
// that writes each event to the trace instead of sending it.
using DalviTraModel.Common;
using System.Diagnostics;
using System.Linq;

namespace SensorsAnalytics
{
    public class SensorsHelp
    {
        public void SendEvent(BaseInfo info)
        {
            Trace.WriteLine("SensorsAnalytics " + info.EventName + ": " + string.Join(", ", info.Properties.Select(p => p.Key + "=" + p.Value)));
        }
    }
}
