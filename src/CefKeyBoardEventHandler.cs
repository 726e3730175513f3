/*
 * Reports keys pressed in the page to the owning control without consuming them.
 */
using CefSharp;

namespace CefSharpWeb
{
    public class CefKeyBoardEventHandler : IKeyboardHandler
    {
        private WinFormCefBrowser winFormCef;
        private CefBrowser cefBrowser;
        public CefKeyBoardEventHandler(WinFormCefBrowser winFormCefBrowser, CefBrowser browser = null)
        {
            winFormCef = winFormCefBrowser;
            cefBrowser = browser;
        }
        public bool OnPreKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey, ref bool isKeyboardShortcut)
        {
            // OnPreKeyEvent runs for every key event type, including key-down, key-up and char, so
            // the owner's KeyDownAction can receive the same code several times per keystroke.
            if (winFormCef != null)
            {
                winFormCef.KeyDownAction?.Invoke(windowsKeyCode);
            }
            if (cefBrowser != null)
            {
                cefBrowser.KeyDownAction?.Invoke(windowsKeyCode);
            }
            // False leaves the event unhandled, so the page still receives the key.
            return false;
        }
        public bool OnKeyEvent(IWebBrowser chromiumWebBrowser, IBrowser browser, KeyType type, int windowsKeyCode, int nativeKeyCode, CefEventFlags modifiers, bool isSystemKey)
        {
            return false;
        }
    }
}
