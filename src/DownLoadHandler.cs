/*
 * Sends each download to the Downloads folder under C:\Users for the current Windows account and
 * shows a save dialog where the user can change the location.
 */
using CefSharp;
using System;
using System.Security.Principal;

namespace CefSharpWeb
{
    public class DownLoadHandler: IDownloadHandler
    {
        public void OnBeforeDownload(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IBeforeDownloadCallback callback)
        {
            if (!callback.IsDisposed)
            {
                // The callback is disposed once Continue returns; a callback that is already
                // disposed is skipped.
                using (callback)
                {
                    var name = WindowsIdentity.GetCurrent().Name;
                    name = name.Substring(name.LastIndexOf('\\') + 1);
                    callback.Continue("C:\\Users\\"+name+"\\Downloads\\" + downloadItem.SuggestedFileName, showDialog: true);
                }
            }
        }

        public void OnDownloadUpdated(IWebBrowser chromiumWebBrowser, IBrowser browser, DownloadItem downloadItem, IDownloadItemCallback callback)
        {
         
        }

        public bool OnDownloadUpdated(DownloadItem downloadItem)
        {
            return false;
        }
    }
}
