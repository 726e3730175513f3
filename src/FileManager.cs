using System;
using System.IO;

namespace CefSharpWeb
{
    public static class FileManager
    {
        /// <summary>
        /// The current user's browser cache folder, under local application data.
        /// </summary>
        public static string GetBrowserCachePath()
        {
            return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "CefSharpWeb", "Cache");
        }
    }
}
