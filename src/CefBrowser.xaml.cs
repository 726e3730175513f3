/*
 * Hosts a Chromium page inside a WPF UserControl, with the CefSharp WPF ChromiumWebBrowser placed
 * in MainGrid. The constructor and LoadUrl run the same sequence: ShowLoading for the spinner,
 * InitState to start CEF once per process, then CreateWebBrowser, which builds a browser only when
 * none exists. Dispose forgets the browser, so the next LoadUrl rebuilds one; while a browser
 * exists, LoadUrl just navigates it. A token cookie goes through the global cookie manager and is
 * remembered in CookieCache. Script calls, JS object registration and focus go straight to the
 * current browser.
 */
using CefSharp;
using CefSharp.JavascriptBinding;
using CefSharp.Wpf;
using System;
using System.Collections.Generic;
using System.Timers;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace CefSharpWeb
{
    public partial class CefBrowser : UserControl, ICefBrowser
    {
        /// <summary>
        /// Null before CreateWebBrowser and after Dispose. LoadUrl uses that null to choose between
        /// rebuilding and navigating, and most public methods skip silently while it is null.
        /// </summary>
        private ChromiumWebBrowser browser;
        /// <summary>
        /// Holds only the object from the latest Register call of either kind; objects bound
        /// earlier are not kept here.
        /// </summary>
        public object RegisterObject;
        /// <summary>
        /// Built lazily on the first visible ShowLoading and reused for every later spinner.
        /// </summary>
        private Storyboard loadingStory;
        /// <summary>
        /// Maps cookie name to the last value sent by SetCookie. Keys carry no domain, so LoadUrl's
        /// token check compares against the last token set for any url.
        /// </summary>
        public Dictionary<string, string> CookieCache = new Dictionary<string, string>();
        /// <summary>
        /// Set at creation and by LoadUrl, but not by navigation inside the page, because
        /// OnAddressChanged does nothing; links the user follows leave it unchanged.
        /// </summary>
        public string CurrentUrl;
        /// <summary>
        /// Receives the Windows key code of each key event seen by CefKeyBoardEventHandler. The
        /// handler reads it when the event arrives, so it can be replaced after construction.
        /// </summary>
        public Action<int> KeyDownAction { get; set; }
        /// <summary>
        /// CefDisplayEventHandler calls this with true when the page enters fullscreen and false
        /// when it leaves.
        /// </summary>
        public Action<bool> DisplayStateAction { get; set; }
        public CefBrowser(string url, bool ifShowLoading = false, Action<int> keyDownAction = null,Action<bool> displayStateAction = null)
        {
            InitializeComponent();
            ShowLoading(ifShowLoading);
            // Must run before CreateWebBrowser, because the browser is built on the CEF runtime
            // that InitState starts.
            InitState();
            CreateWebBrowser(url);
            KeyDownAction = keyDownAction;
            DisplayStateAction = displayStateAction;
        }
        private void CreateWebBrowser(string url)
        {
            // The guard makes repeat calls no-ops while a browser exists; only Dispose, which
            // nulls the field, allows a new one.
            if (browser == null)
            {
                browser = new ChromiumWebBrowser();
                browser.Address = url;
                CurrentUrl = url;
                // The menu handler empties every context menu, the display and keyboard handlers
                // report back to this control, and downloads are routed to the Downloads folder
                // with a dialog.
                browser.MenuHandler = new MenuHandlerNo();
                browser.DisplayHandler = new CefDisplayEventHandler(this);
                browser.KeyboardHandler = new CefKeyBoardEventHandler(null,this);
                browser.DownloadHandler = new DownLoadHandler();
                browser.DragHandler = new DragHandler();
                // Loaded fires when the new browser joins the visual tree, and the spinner's
                // delayed hide starts from there.
                browser.Loaded += WebBrowser_Loaded;
                browser.GotFocus += Browser_GotFocus;
                browser.LostFocus += Browser_LostFocus;
                browser.AllowDrop = true;
                // Clearing first removes any browser left in the grid from before Dispose, so only
                // the new one is shown.
                MainGrid.Children.Clear();
                MainGrid.Children.Add(browser);
                // The input method starts enabled but suspended, the same state Browser_GotFocus
                // restores; Browser_LostFocus turns both off.
                InputMethod.SetIsInputMethodEnabled(browser, true);
                InputMethod.SetIsInputMethodSuspended(browser, true);
            }
        }
       private void Browser_GotFocus(object sender, RoutedEventArgs e)
        {
            // Checks the field because focus events can still arrive after Dispose has nulled it.
            if (browser!=null)
            {
                InputMethod.SetIsInputMethodEnabled(browser, true);
                InputMethod.SetIsInputMethodSuspended(browser, true);
                base.OnGotFocus(e);
            }
           
        }

        private void Browser_LostFocus(object sender, RoutedEventArgs e)
        {
            if (browser != null)
            {
                base.OnLostFocus(e);
                InputMethod.SetIsInputMethodEnabled(browser, false);
                InputMethod.SetIsInputMethodSuspended(browser, false);
            }
        }

        /// <summary>
        /// Sets LodingImage visibility from the flag. When the image is shown, it turns one full
        /// circle per second without end by animating RenderTransform.Angle from 0 to 360, so the
        /// image needs a RenderTransform with an Angle property.
        /// </summary>
        private void ShowLoading(bool ifShowLoading)
        {
            LodingImage.Visibility = ifShowLoading ? Visibility.Visible : Visibility.Collapsed;
            if (LodingImage.Visibility == Visibility.Visible)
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
        /// Collapses the spinner 1.5 seconds after the call rather than at once, and does nothing
        /// if the spinner is already collapsed.
        /// </summary>
        private void HideLoading()
        {
            if (LodingImage.Visibility == Visibility.Visible)
            {
                // System.Timers.Timer elapses on a thread-pool thread, so the UI change is sent
                // through the application dispatcher. AutoReset false makes it fire once.
                Timer timer = new Timer(1500);
                timer.Elapsed += (source, e2) =>
                {
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this!=null&& LodingImage!=null)
                        {
                            LodingImage.Visibility = Visibility.Collapsed;
                            if (loadingStory != null) { loadingStory.Stop(); }
                        }
                    }));
                };
                timer.AutoReset = false;
                timer.Start();
            }
        }
        private void WebBrowser_Loaded(object sender, RoutedEventArgs e)
        {
            HideLoading();
        }
        /// <summary>
        /// With no browser, it repeats the constructor's build steps and then sets the token
        /// cookie. With a browser, it resends the token only when it differs from CookieCache, then
        /// navigates. Example: a second call with the same token and a new url skips SetCookie and
        /// only loads.
        /// </summary>
        public void LoadUrl(string url, string token = null, bool ifShowLoading = false)
        {
            if (browser == null)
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
                    if (!CookieCache.ContainsKey("token") || CookieCache["token"] != token) { SetCookie(url, "token", token); }
                }
                // SetCookieAsync is not awaited, so the cookie is only queued when this navigation
                // starts.
                browser.Load(url);
                CurrentUrl = url;
                if (ifShowLoading)
                {
                    // An existing browser raises no new Loaded event, so the spinner is shown and
                    // its 1.5 second hide is scheduled here.
                    ShowLoading(ifShowLoading);
                    HideLoading();
                }
                else if (LodingImage.Visibility == Visibility.Visible)
                {
                    // When no spinner is requested, one still showing from an earlier call is
                    // collapsed on the dispatcher.
                    Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                    {
                        if (this == null || LodingImage == null) { return; }
                        LodingImage.Visibility = Visibility.Collapsed;
                        if (loadingStory != null) { loadingStory.Stop(); }
                    }));
                }
            }

        }
        /// <summary>
        /// Cef.Initialize runs only when CEF is not yet running in this process, so whichever
        /// CefBrowser or WinFormCefBrowser is created first fixes the cache path and command-line
        /// switches for all later ones. Failures are rethrown to the caller.
        /// </summary>
        private void InitState()
        {
            try
            {
                CefSharpSettings.SubprocessExitIfParentProcessClosed = true;
                if (!Cef.IsInitialized)
                {
                    CefSharp.Wpf.CefSettings settings = new CefSharp.Wpf.CefSettings();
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
        /// Must be called while a browser exists, because the field is used without a check.
        /// LegacyBindingEnabled turns on CefSharp's legacy binding, which exposes registered
        /// objects to page script without an explicit bind call. A null NameConverter keeps .NET
        /// member names as declared. Async registration gives script methods that return promises.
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
        /// Same setup as the async form, but registers with isAsync false, so script calls get
        /// their values back directly.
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
        /// Fire-and-forget: runs the code in the main frame without a result, and drops it silently
        /// when the browser is missing or not yet initialized.
        /// </summary>
        public void ExecuteJavaScriptAsync(string code, string scriptUrl = "about:blank", int startLine = 1)
        {
            if (browser!=null&&browser.IsBrowserInitialized)
            {
                browser?.GetBrowser()?.MainFrame.ExecuteJavaScriptAsync(code, scriptUrl, startLine);
            }
        }
        /// <summary>
        /// Blocks the calling thread until the main frame answers, then returns the response's
        /// Result. Any exception becomes a null return, including the one from Wait on the null
        /// task left when no browser exists. A null return can therefore mean failure or a script
        /// value of null.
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
            if (domain.Contains(":")) {domain = domain.Remove(domain.IndexOf(":"));    }
            Cef.GetGlobalCookieManager().SetCookieAsync("http://" + domain, new Cookie { Domain = domain, Name = key, Value = value });
            if (CookieCache.ContainsKey(key)){CookieCache[key] = value;}
            else{CookieCache.Add(key, value);}
        }
        /// <summary>
        /// The disposed browser stays in MainGrid, but the field is cleared; the next LoadUrl
        /// builds a new browser and clears the grid.
        /// </summary>
        public void Dispose()
        {

            browser?.Dispose();
            browser = null;
        }
        public void GetFocus()
        {
            browser?.Focus();
        }
        /// <summary>
        /// ignoreCache true reloads without using cached resources; the call does nothing without a
        /// browser.
        /// </summary>
        public void ReLoad(bool ignoreCache= false)
        {
            browser?.Reload(ignoreCache);
        }
    }
}
