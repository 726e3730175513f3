/*
 * Declares what a host can do with a browser control without knowing its type: load addresses,
 * bind .NET objects for page scripts, run script, set cookies, reload, focus and dispose.
 */
using System;

namespace CefSharpWeb
{
    /// <summary>
    /// Contract shared by CefBrowser and WinFormCefBrowser, so a host can hold either variant.
    /// </summary>
    public interface ICefBrowser
    {
        Action<int> KeyDownAction { get; set; }
        void LoadUrl(string url, string token = null, bool ifShowLoading = false);
        /// <summary>
        /// The example binds a Greeter this way under the name greeter, and page scripts call it by
        /// that name.
        /// </summary>
        void RegisterAsyncJsObject(string name, object objectToBind);
        void RegisterSyncJsObject(string name, object objectToBind);
        void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
        object EvaluateScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1);
        void SetCookie(string url, string key, string value);
        void ReLoad(bool ignoreCache = false);
        void GetFocus();
        void Dispose();
    }
}
