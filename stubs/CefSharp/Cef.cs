// Stand-in for CefSharp, which no registry here serves: the process-wide Cef entry point, its
// settings, cookies and script binding. It keeps what it is handed; Chromium can't be had here,
// so no native browser is ever created.
using System.Collections.Generic;
using System.Threading.Tasks;
using CefSharp.JavascriptBinding;

namespace CefSharp
{
    public static class Cef
    {
        private static CefSettingsBase settings;
        private static readonly CookieManager cookieManager = new CookieManager();

        public static bool IsInitialized { get { return settings != null; } }

        /// <summary>
        /// Only stores the settings. CefSharp starts CEF here, but this stub never launches a
        /// browser process.
        /// </summary>
        public static bool Initialize(CefSettingsBase cefSettings)
        {
            if (IsInitialized) { return false; }
            settings = cefSettings;
            return true;
        }

        public static CookieManager GetGlobalCookieManager()
        {
            return cookieManager;
        }
    }

    public static class CefSharpSettings
    {
        public static bool SubprocessExitIfParentProcessClosed { get; set; }
    }

    public abstract class CefSettingsBase
    {
        public string CachePath { get; set; }
        public Dictionary<string, string> CefCommandLineArgs { get; } = new Dictionary<string, string>();
    }

    public class Cookie
    {
        public string Domain { get; set; }
        public string Name { get; set; }
        public string Value { get; set; }
    }

    public class CookieManager
    {
        private readonly Dictionary<string, Cookie> cookies = new Dictionary<string, Cookie>();

        /// <summary>
        /// Always completes with true and keeps the cookie keyed by url and name. CefSharp instead
        /// hands it to the CEF cookie store and reports whether it was set.
        /// </summary>
        public Task<bool> SetCookieAsync(string url, Cookie cookie)
        {
            cookies[url + " " + cookie.Name] = cookie;
            return Task.FromResult(true);
        }
    }

    public class BindingOptions { }

    public class JavascriptObjectRepository
    {
        private readonly Dictionary<string, object> objects = new Dictionary<string, object>();

        public JavascriptBindingSettings Settings { get; } = new JavascriptBindingSettings();
        public IJavascriptNameConverter NameConverter { get; set; }

        public void Register(string name, object objectToBind, bool isAsync, BindingOptions options)
        {
            objects[name] = objectToBind;
        }
    }

    public interface IWebBrowser { }

    public interface IBrowser
    {
        IFrame MainFrame { get; }
    }

    public interface IFrame
    {
        void ExecuteJavaScriptAsync(string code, string scriptUrl, int startLine);
        Task<JavascriptResponse> EvaluateScriptAsync(string script, string scriptUrl, int startLine);
    }

    public class JavascriptResponse
    {
        public object Result { get; set; }
    }
}

namespace CefSharp.JavascriptBinding
{
    public class JavascriptBindingSettings
    {
        public bool LegacyBindingEnabled { get; set; }
    }

    public interface IJavascriptNameConverter { }
}
