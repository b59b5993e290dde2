// Stand-in for the WebView2 browser control (Microsoft.Web.WebView2.WinForms.WebView2). The real control
// needs the native WebView2 runtime, which does not exist under Mono; a browser engine is not rebuilt here.
// This control keeps the members that the project sets (Source, CreationProperties, DefaultBackgroundColor,
// ZoomFactor, BeginInit/EndInit) and shows the address of the page it was asked to show.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control, ISupportInitialize
    {
        private Uri source;
        private Color defaultBackgroundColor = Color.White;

        public WebView2()
        {
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.OptimizedDoubleBuffer, true);
        }

        /// <summary>The address of the page shown.</summary>
        public Uri Source
        {
            get { return source; }
            set
            {
                source = value;
                Text = value == null ? string.Empty : value.ToString();
                Invalidate();
            }
        }

        public CoreWebView2CreationProperties CreationProperties { get; set; }

        public Color DefaultBackgroundColor
        {
            get { return defaultBackgroundColor; }
            set { defaultBackgroundColor = value; BackColor = value; }
        }

        public double ZoomFactor { get; set; } = 1.0;

        public void BeginInit()
        {
        }

        public void EndInit()
        {
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor.A == 0 ? Color.Black : ForeColor,
                TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.WordBreak);
        }
    }

    /// <summary>
    /// Options for the browser environment that the control creates.
    /// </summary>
    public class CoreWebView2CreationProperties
    {
    }
}
