/*
 * Leaves dragging to CEF's default behavior: OnDragEnter returns false, so drops are not blocked,
 * and changes to draggable regions are ignored.
 */
using CefSharp;
using System.Collections.Generic;

namespace CefSharpWeb
{
    public class DragHandler : IDragHandler
    {
        public bool OnDragEnter(IWebBrowser browserControl, IBrowser browser, IDragData dragData, CefSharp.Enums.DragOperationsMask mask)
        {
            return false;
        }

        public void OnDraggableRegionsChanged(IWebBrowser chromiumWebBrowser, IBrowser browser, IFrame frame, IList<DraggableRegion> regions)
        {
         
        }
    }
}
