using System;
using System.Drawing;

using Microsoft.Web.WebView2.WinForms;

namespace QlmControls
{
    // The outlined steps of QlmBrowserFrm that set up its browser view.

    internal static partial class cyd
    {
        public static WebView2 rnh() { return new WebView2(); }
    }

    internal static partial class cxq
    {
        public static void rmh(WebView2 view, Uri source) { view.Source = source; }
    }

    internal static partial class cyh
    {
        public static void rnp(WebView2 view, CoreWebView2CreationProperties properties) { view.CreationProperties = properties; }
    }

    internal static partial class cyi
    {
        public static void rnr(WebView2 view, Color color) { view.DefaultBackgroundColor = color; }
    }

    internal static partial class cyj
    {
        public static void rnt(WebView2 view, double zoomFactor) { view.ZoomFactor = zoomFactor; }
    }
}
