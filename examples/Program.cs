using System;
using System.Windows;

namespace CefSharpWeb.Example
{
    /// <summary>
    /// Opens the address given as the first argument in a CefBrowser; the page's scripts can call
    /// greeter.Hello(name).
    /// </summary>
    public static class Program
    {
        public class Greeter
        {
            public string Hello(string name) { return "Hello, " + name; }
        }

        [STAThread]
        public static void Main(string[] args)
        {
            var application = new Application();
            var cefBrowser = new CefBrowser(args[0], ifShowLoading: true);
            ICefBrowser browser = cefBrowser;
            browser.RegisterAsyncJsObject("greeter", new Greeter());
            application.Run(new Window { Title = "CefSharpWeb", Content = cefBrowser });
        }
    }
}
