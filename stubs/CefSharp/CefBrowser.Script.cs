// Stand-in for CefSharp (see CefBrowser.cs): running a script in the shown page, and an object that its scripts call.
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

        /// <summary>
        /// WPF's browser has one object for the page's scripts: window.external, whatever the name
        /// </summary>
        public void RegisterJsObject(string name, object objectToBind)
        {
            webBrowser.ObjectForScripting = objectToBind;
        }
    }
}
