/*
 * Display callbacks for CEF, shared by both browser controls. Each instance is tied to one control
 * through the constructor used, and the other field stays null. Only the fullscreen change is
 * forwarded. Every other callback does nothing, and those returning bool give false, so CEF keeps
 * its own handling.
 */
using CefSharp;
using CefSharp.Enums;
using CefSharp.Structs;
using System;
using System.Collections.Generic;

namespace CefSharpWeb
{
    public class CefDisplayEventHandler : IDisplayHandler
    {
        public WinFormCefBrowser winformCefBrowser;
        public CefBrowser cefBrowser;
        public CefDisplayEventHandler(WinFormCefBrowser browser)
        {
            winformCefBrowser = browser;
        }
        public CefDisplayEventHandler(CefBrowser browser)
        {
            cefBrowser = browser;
        }
        public void OnAddressChanged(IWebBrowser chromiumWebBrowser, AddressChangedEventArgs addressChangedArgs)
        {
            
        }

        public bool OnAutoResize(IWebBrowser chromiumWebBrowser, IBrowser browser, Size newSize)
        {
            return false;
        }

        public bool OnConsoleMessage(IWebBrowser chromiumWebBrowser, ConsoleMessageEventArgs consoleMessageArgs)
        {
            return false;
        }

        public bool OnCursorChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IntPtr cursor, CursorType type, CursorInfo customCursorInfo)
        {
            return false;
        }

        public void OnFaviconUrlChange(IWebBrowser chromiumWebBrowser, IBrowser browser, IList<string> urls)
        {
            
        }

        public void OnFullscreenModeChange(IWebBrowser chromiumWebBrowser, IBrowser browser, bool fullscreen)
        {
            // Both calls are null-conditional, so the control that was not passed in, or an unset
            // action, is skipped. true means the page is entering fullscreen.
            cefBrowser?.DisplayStateAction?.Invoke(fullscreen);
            winformCefBrowser?.DisplayAction?.Invoke(fullscreen);
        }

        public void OnLoadingProgressChange(IWebBrowser chromiumWebBrowser, IBrowser browser, double progress)
        {
           
        }

        public void OnStatusMessage(IWebBrowser chromiumWebBrowser, StatusMessageEventArgs statusMessageArgs)
        {
           
        }

        public void OnTitleChanged(IWebBrowser chromiumWebBrowser, TitleChangedEventArgs titleChangedArgs)
        {
           
        }

        public bool OnTooltipChanged(IWebBrowser chromiumWebBrowser, ref string text)
        {
            return false;
        }
    }
}
