// Stand-in for CefSharp, which no registry here serves: the handler interfaces that src/ implements
// and the types in their signatures. Chromium can't be had here, so nothing ever calls them.
using System;
using System.Collections.Generic;
using CefSharp.Enums;
using CefSharp.Structs;

namespace CefSharp
{
    public interface IDisplayHandler
    {
        void OnAddressChanged(IWebBrowser chromiumWebBrowser, AddressChangedEventArgs addressChangedArgs);
        bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, Size newSize);
        bool OnConsoleMessage(IWebBrowser chromiumWebBrowser, ConsoleMessageEventArgs consoleMessageArgs);
        bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CursorType type, CursorInfo customCursorInfo);
        void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls);
        void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen);
        void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress);
        void OnStatusMessage(IWebBrowser chromiumWebBrowser, StatusMessageEventArgs statusMessageArgs);
        void OnTitleChanged(IWebBrowser chromiumWebBrowser, TitleChangedEventArgs titleChangedArgs);
        bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text);
    }

    public interface IKeyboardHandler
    {
        bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut);
        bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey);
    }

    public interface IDownloadHandler
    {
        void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback);
        void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback);
    }

    public interface IDragHandler
    {
        bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, DragOperationsMask mask);
        void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions);
    }

    public interface IContextMenuHandler
    {
        void OnBeforeContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model);
        bool OnContextMenuCommand(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, CefMenuCommand commandId, CefEventFlags eventFlags);
        void OnContextMenuDismissed(IWebBrowser browserControl, IBrowser browser, IFrame frame);
        bool RunContextMenu(IWebBrowser browserControl, IBrowser browser, IFrame frame, IContextMenuParams parameters, IMenuModel model, IRunContextMenuCallback callback);
    }

    /// <summary>
    /// Carries only the suggested file name. CefSharp's DownloadItem also exposes details such as
    /// the URL and progress.
    /// </summary>
    public class DownloadItem
    {
        public string SuggestedFileName { get; set; }
    }

    public interface IBeforeDownloadCallback : IDisposable
    {
        bool IsDisposed { get; }
        void Continue(string downloadPath, bool showDialog);
    }

    /// <summary>
    /// Only Clear is declared here. CefSharp's IMenuModel also adds, removes and inspects menu
    /// items.
    /// </summary>
    public interface IMenuModel
    {
        void Clear();
    }

    public interface IDownloadItemCallback { }
    public interface IContextMenuParams { }
    public interface IRunContextMenuCallback { }
    public interface IDragData { }
    public class DraggableRegion { }
    public class AddressChangedEventArgs : EventArgs { }
    public class ConsoleMessageEventArgs : EventArgs { }
    public class StatusMessageEventArgs : EventArgs { }
    public class TitleChangedEventArgs : EventArgs { }
    /// <summary>
    /// These enums have no members, unlike CefSharp's, which name key event types, modifier flags
    /// and menu commands.
    /// </summary>
    public enum KeyType { }
    public enum CefEventFlags { }
    public enum CefMenuCommand { }
}

namespace CefSharp.Enums
{
    public enum CursorType { }
    public enum DragOperationsMask { }
}

namespace CefSharp.Structs
{
    /// <summary>
    /// Empty here, whereas CefSharp's Size carries a width and a height.
    /// </summary>
    public struct Size { }
    public struct CursorInfo { }
}
