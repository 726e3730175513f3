// Stand-in for CefSharp.WinForms, which no registry here serves: a WinForms control that keeps its
// address, handlers and bound objects and renders nothing, since Chromium can't be had here.
using System.Windows.Forms;

namespace CefSharp.WinForms
{
    public class CefSettings : CefSettingsBase { }

    public class ChromiumWebBrowser : Control, IWebBrowser
    {
        public ChromiumWebBrowser(string address) { Address = address; }

        public string Address { get; private set; }
        public IContextMenuHandler MenuHandler { get; set; }
        public IDisplayHandler DisplayHandler { get; set; }
        public IKeyboardHandler KeyboardHandler { get; set; }
        public IDownloadHandler DownloadHandler { get; set; }
        public IDragHandler DragHandler { get; set; }
        public JavascriptObjectRepository JavascriptObjectRepository { get; } = new JavascriptObjectRepository();

        // No native browser is created, so it never becomes initialised.
        public bool IsBrowserInitialized { get { return false; } }

        public IBrowser GetBrowser() { return null; }

        public void Load(string url) { Address = url; }

        public void Reload(bool ignoreCache) { }
    }
}
