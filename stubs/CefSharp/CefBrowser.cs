// Stand-in for CefSharp and the program's CefSharpWeb browser (a Chromium renderer, not served):
// a plain control that shows the page in WPF's own WebBrowser so the code runs.
using System;
using System.Windows.Controls;

namespace CefSharpWeb
{
    public partial class CefBrowser : ContentControl
    {
        private readonly WebBrowser webBrowser = new WebBrowser();

        public CefBrowser()
        {
            Content = webBrowser;
        }

        public void Load(string url)
        {
            webBrowser.Navigate(new Uri(url));
        }
    }
}
