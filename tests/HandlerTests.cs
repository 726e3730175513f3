/*
 * Checks the download and context menu handlers against hand-made fakes of the CefSharp callback
 * and menu interfaces. Every browser, frame and parameter argument is null, so each test sees only
 * what the handler writes back into its fake.
 */
using System;
using CefSharp;
using Xunit;

namespace CefSharpWeb.Tests
{
    public class HandlerTests
    {
        /// <summary>
        /// Records the path and dialog flag passed to Continue and sets IsDisposed on Dispose. A
        /// test can then check whether and how the handler continued, and whether it released the
        /// callback.
        /// </summary>
        private class DownloadCallback : IBeforeDownloadCallback
        {
            public bool IsDisposed { get; set; }
            public string DownloadPath;
            public bool ShowDialog;
            public void Continue(string downloadPath, bool showDialog)
            {
                DownloadPath = downloadPath;
                ShowDialog = showDialog;
            }
            public void Dispose() { IsDisposed = true; }
        }

        private class MenuModel : IMenuModel
        {
            public bool Cleared;
            public void Clear() { Cleared = true; }
        }

        [Fact]
        public void DownloadGoesToTheUsersDownloadsFolderWithTheSaveDialog()
        {
            var callback = new DownloadCallback();
            new DownLoadHandler().OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "report.pdf" }, callback);
            Assert.Equal("C:\\Users\\" + Environment.UserName + "\\Downloads\\report.pdf", callback.DownloadPath);
            Assert.True(callback.ShowDialog);
            Assert.True(callback.IsDisposed);
        }

        [Fact]
        public void DisposedDownloadCallbackIsNotContinued()
        {
            // The callback starts out disposed, so the handler must leave it alone. DownloadPath
            // staying null shows that Continue was never called.
            var callback = new DownloadCallback { IsDisposed = true };
            new DownLoadHandler().OnBeforeDownload(null, null, new DownloadItem { SuggestedFileName = "report.pdf" }, callback);
            Assert.Null(callback.DownloadPath);
        }

        [Fact]
        public void ContextMenuIsCleared()
        {
            var model = new MenuModel();
            new MenuHandlerNo().OnBeforeContextMenu(null, null, null, null, model);
            Assert.True(model.Cleared);
        }
    }
}
