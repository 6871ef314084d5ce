// Stand-in for CefSharp (see CefBrowser.cs): running a script in the shown page.
namespace CefSharp { }

namespace CefSharpWeb
{
    public partial class CefBrowser
    {
        public void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine)
        {
            if (webBrowser.Document != null)
            {
                webBrowser.InvokeScript("eval", code);
            }
        }
    }
}
