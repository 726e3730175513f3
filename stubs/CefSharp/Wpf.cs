// Stand-in for CefSharp.Wpf, which no registry here serves: a WPF control that keeps its address,
// handlers and bound objects and renders nothing, since Chromium can't be had here.
using System;
using System.Windows.Controls;

namespace CefSharp.Wpf
{
    public class CefSettings : CefSettingsBase { }

    public class ChromiumWebBrowser : Control, IWebBrowser, IDisposable
    {
        public string Address { get; set; }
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

        public void Dispose() { }
    }
}
