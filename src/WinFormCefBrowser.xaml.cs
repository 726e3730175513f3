/*
 * Hosts Chromium in a WPF UserControl through the CefSharp WinForms browser, set as the child of a
 * host element, and offers the same calls as CefBrowser. The constructor and LoadUrl run
 * ShowLoading, InitState and CreateWebBrowser in that order. CreateWebBrowser builds a browser
 * only when none exists, so after Dispose the next LoadUrl rebuilds one. Unlike CefBrowser, the
 * spinner hide is driven by this control's own Loaded event, and a Hidden host is revealed along
 * with it. Dispose detaches the browser from the host and calls DisposedAction before disposing
 * it.
 */
using CefSharp;
using CefSharp.JavascriptBinding;
using CefSharp.WinForms;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using ChromiumWebBrowser = CefSharp.WinForms.ChromiumWebBrowser;

namespace CefSharpWeb
{
    public partial class WinFormCefBrowser : UserControl, ICefBrowser
    {
        /// <summary>
        /// Null before creation and after Dispose; LoadUrl uses that null to choose between
        /// rebuilding and navigating.
        /// </summary>
        private ChromiumWebBrowser browser;
        public object RegisterObject;
        private Storyboard loadingStory;
        /// <summary>
        /// Maps cookie name to the last value set. Keys carry no domain, so LoadUrl's token check
        /// ignores which url the token was set for.
        /// </summary>
        public Dictionary<string,string> CookieCache = new Dictionary<string, string>();
        /// <summary>
        /// Invoked by Dispose after the browser leaves the host and before the browser is disposed.
        /// </summary>
        public Action DisposedAction;
        /// <summary>
        /// Updated only at creation and by LoadUrl, not by navigation inside the page.
        /// </summary>
        public string CurrentUrl;
        /// <summary>
        /// Receives the Windows key code of each key event; the keyboard handler reads it when the
        /// event arrives.
        /// </summary>
        public Action<int> KeyDownAction { get; set; }
        /// <summary>
        /// Receives true on entering fullscreen and false on leaving, through
        /// CefDisplayEventHandler.
        /// </summary>
        public Action<bool> DisplayAction { get; set; }
        public WinFormCefBrowser(string url,bool ifShowLoading = false,Action disposed= null,Action<int> keyDownAction = null, Action<bool> displayAction = null)
        {
            InitializeComponent();
            // DisposedAction is stored first. The key and display actions are set after
            // CreateWebBrowser, which is fine because the handlers read them only at event time.
            DisposedAction = disposed;
            ShowLoading(ifShowLoading);
            // Must precede CreateWebBrowser, because the browser needs the CEF runtime started.
            InitState();
            CreateWebBrowser(url);
            KeyDownAction = keyDownAction;
            DisplayAction = displayAction;
        }


        private void CreateWebBrowser(string url)
        {
            if (browser==null)
            {
                // The WinForms control takes its start address through the constructor rather than
                // through an Address property.
                browser = new ChromiumWebBrowser(url);
                // The keyboard handler gets this control as its WinForms owner, and its CefBrowser
                // owner stays null.
                browser.KeyboardHandler = new CefKeyBoardEventHandler(this);
                browser.DisplayHandler = new CefDisplayEventHandler(this);
                CurrentUrl = url;
                browser.MenuHandler = new MenuHandlerNo();
                browser.DownloadHandler = new DownLoadHandler();
                browser.DragHandler = new DragHandler();
                browser.Dock = System.Windows.Forms.DockStyle.Fill;
                browser.AllowDrop = true;
                // Replacing the host's child puts the new browser on screen in place of any
                // earlier one.
                host.Child = browser;
                // A rebuild while the control is on screen gets no new Loaded event, so the
                // spinner is hidden at once; the handler is kept to one subscription.
                Loaded -= WebBrowser_Loaded;
                Loaded += WebBrowser_Loaded;
                if (IsLoaded) { HideLoading(); }
            }
        }

        /// <summary>
        /// Shows or collapses LodingImage. When the image is shown, a lazily built storyboard turns
        /// its RenderTransform.Angle from 0 to 360 once a second without end, so the image needs a
        /// RenderTransform with an Angle property.
        /// </summary>
        private void ShowLoading(bool ifShowLoading)
        {
            LodingImage.Visibility = ifShowLoading ? Visibility.Visible : Visibility.Collapsed;
            if (LodingImage.Visibility== Visibility.Visible)
            {
                if (loadingStory == null)
                {
                    loadingStory = new Storyboard();
                    loadingStory.RepeatBehavior = RepeatBehavior.Forever;
                    loadingStory.FillBehavior = FillBehavior.Stop;
                    DoubleAnimation animation = new DoubleAnimation();
                    loadingStory.Children.Add(animation);
                    Storyboard.SetTargetProperty(animation, new PropertyPath("RenderTransform.Angle"));
                    animation.Duration = new Duration(TimeSpan.FromSeconds(1));
                    animation.From = 0;
                    animation.To = 360;
                }
                loadingStory.Begin(LodingImage, true);
            }
        }
        /// <summary>
        /// If the spinner is visible, it is collapsed 1.5 seconds later; separately, a Hidden host
        /// is made visible 300 ms later. The two timers run independently, so the host normally
        /// appears before the spinner goes.
        /// </summary>
        private void HideLoading()
        {
            if (LodingImage.Visibility==Visibility.Visible)
            {
                // The timer elapses on a pool thread, so the change goes back to the UI thread
                // through the dispatcher. AutoReset false keeps it to one tick.
                Timer timer = new Timer(1500);
                timer.Elapsed += (source, e2) =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this!=null&&LodingImage!=null)
                        {
                            LodingImage.Visibility = Visibility.Collapsed;
                            if (loadingStory!=null)
                            {loadingStory.Stop();}
                        }
                    }));
                };
                timer.AutoReset = false;
                timer.Start();
            }
            // Only Hidden is checked, so a Collapsed host is left as it is.
            if (host.Visibility==Visibility.Hidden)
            {
                Timer timer2 = new Timer(300);
                timer2.Elapsed += (source, e2) =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        host.Visibility = Visibility.Visible;
                        host.UpdateLayout();
                    }));
                };
                timer2.AutoReset = false;
                timer2.Start();
            }
          
        }
        /// <summary>
        /// Hooked to this control's Loaded event, not the browser's, so it also runs each time the
        /// control is loaded into a visual tree again.
        /// </summary>
        private void WebBrowser_Loaded(object sender, RoutedEventArgs e)
        {
            HideLoading();
        }

        /// <summary>
        /// Either rebuilds a missing browser and then sets the token cookie, or, when a browser
        /// exists, resends the token only if it differs from CookieCache and then navigates.
        /// Example: the same token with a new url gives no SetCookie, only Load.
        /// </summary>
        public void LoadUrl(string url, string token = null, bool ifShowLoading = false)
        {
            if (browser==null)
            {
                ShowLoading(ifShowLoading);
                InitState();
                CreateWebBrowser(url);
                if (!string.IsNullOrEmpty(token))
                {
                    SetCookie(url, "token", token);
                }
            }
            else
            {
                if (!string.IsNullOrEmpty(token))
                {
                    if (!CookieCache.ContainsKey("token") || CookieCache["token"] != token) {SetCookie(url, "token", token);}
                }
                // The cookie call is not awaited, so the cookie is only queued when this load
                // starts.
                browser.Load(url);
                CurrentUrl = url;
                if (ifShowLoading)
                {
                    // No Loaded event follows a navigation, so the spinner's delayed hide is
                    // started here.
                    ShowLoading(ifShowLoading);
                    HideLoading();
                }
                else if (LodingImage.Visibility == Visibility.Visible)
                {
                    // When no spinner is asked for, one left over from earlier is collapsed on the
                    // dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    { 
                        if (this==null || LodingImage==null)
                        {
                            return;
                        }
                        LodingImage.Visibility = Visibility.Collapsed;
                        if (loadingStory != null) {loadingStory.Stop();}
                    }));
                }
            }
         

        }

        /// <summary>
        /// Starts CEF only when it is not already running in this process, so whichever control
        /// runs first decides the cache path and switches for both kinds. Any failure is rethrown.
        /// </summary>
        private void InitState()
        {
            try
            {
                // Set on every call, even when CEF is already running, before the initialization
                // check.
                CefSharpSettings.SubprocessExitIfParentProcessClosed = true;
                if (!Cef.IsInitialized)
                {
                    CefSharp.WinForms.CefSettings settings = new CefSharp.WinForms.CefSettings();
                    settings.CachePath = FileManager.GetBrowserCachePath();
                    settings.CefCommandLineArgs.Add("enable-media-stream", "1");
                    settings.CefCommandLineArgs.Add("allow-file-access-from-files", "1");
                    settings.CefCommandLineArgs.Add("disable-gpu", "1");
                    settings.CefCommandLineArgs.Add("touch-events", "1");
                    Cef.Initialize(settings);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }
        /// <summary>
        /// Needs an existing browser, because the field is used without a check. Legacy binding
        /// exposes the object to page script without an explicit bind step, and a null
        /// NameConverter keeps member names as written in .NET. The async form gives script methods
        /// that return promises.
        /// </summary>
        public void RegisterAsyncJsObject(string name, object objectToBind)
        {
            BindingOptions options = new BindingOptions();
            this.browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            this.browser.JavascriptObjectRepository.NameConverter = null;
            browser.JavascriptObjectRepository.Register(name, objectToBind, isAsync: true, options: options);
            RegisterObject = objectToBind;
        }
        /// <summary>
        /// Like the async form, but registers synchronously, so script gets return values directly.
        /// </summary>
        public void RegisterSyncJsObject(string name, object objectToBind)
        {
            BindingOptions options = new BindingOptions();
            this.browser.JavascriptObjectRepository.Settings.LegacyBindingEnabled = true;
            this.browser.JavascriptObjectRepository.NameConverter = null;
            browser.JavascriptObjectRepository.Register(name, objectToBind, isAsync: false, options: options);
            RegisterObject = objectToBind;
        }
        /// <summary>
        /// Runs the code in the main frame without waiting for a result. The call is dropped
        /// silently before the browser is initialized or after Dispose.
        /// </summary>
        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            if (browser!=null&&browser.IsBrowserInitialized)
            {
                browser?.GetBrowser()?.MainFrame.ExecuteJavaScriptAsync(code, scriptUrl, startLine);
            }
        }
        /// <summary>
        /// Blocks until the main frame answers, then returns the response's Result. Any exception
        /// becomes null, including Wait on the null task left when no browser exists, so callers
        /// can't tell failure apart from a script result of null.
        /// </summary>
        public object EvaluateScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            try
            {
                var evaluation = browser?.GetBrowser()?.MainFrame.EvaluateScriptAsync(code, scriptUrl, startLine);
                evaluation.Wait();
                return evaluation.Result.Result;
            }
            catch
            {
                return null;
            }
        }

        public void SetCookie(string url, string key, string value)
        {
            string domain = url.Replace("https://", "").Replace("http://", "");
            if (domain.Contains("/")) {domain = domain.Remove(domain.IndexOf("/"));    }
            if (domain.Contains(":")) { domain = domain.Remove(domain.IndexOf(":"));    }
            Cef.GetGlobalCookieManager().SetCookieAsync("http://" + domain, new Cookie { Domain = domain, Name = key, Value = value });
            if (CookieCache.ContainsKey(key))
            {
                CookieCache[key] = value;
            }
            else
            {
                CookieCache.Add(key, value);
            }
        }
        /// <summary>
        /// The browser leaves the host before DisposedAction runs and before it is disposed, so the
        /// host never holds a disposed control. Afterwards the field is null, and the next LoadUrl
        /// builds a new browser.
        /// </summary>
        public void Dispose()
        {
           host.Child = null;
            DisposedAction?.Invoke();
            browser?.Dispose();
            browser = null;
            host.UpdateLayout();
        }
        public void GetFocus()
        {
            // Focus goes to the WinForms control inside the host; the layout pass runs even when
            // there is no browser.
            browser?.Focus();
            host.UpdateLayout();
        }
        /// <summary>
        /// ignoreCache true bypasses cached resources; the call does nothing without a browser.
        /// </summary>
        public void ReLoad(bool ignoreCache=false)
        {
            browser?.Reload(ignoreCache);
        }
    }
}
