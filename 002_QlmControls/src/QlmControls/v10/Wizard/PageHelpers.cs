using System;
using System.Drawing;
using System.Windows.Forms;

using QlmLicenseLib;

// The outlined helpers that the wizard's pages call: showing a page, the pages' icons and a step
// of their designer code.

namespace QlmControls.v10
{
    // ------------------------------------------------------------------ navigation from a page

    internal static class PageNavigation
    {
        /// <summary>Makes the page the wizard's current one (the current page itself stays).</summary>
        public static void ShowIfPresent(QlmWizardPage page)
        {
            if (page != null)
                page.ShowPage();
        }
    }

    internal static class IconColorizer
    {
        /// <summary>The page's icon as the wizard scales it.</summary>
        public static Image Apply(QlmWizardControl w, Image image) { return image == null ? null : w.ScaleImageToDpi(image); }
    }

    // ------------------------------------------------------------------ designer steps of the pages

    internal static class TextBoxUnderlineSetter
    {
        public static void Apply(ActivationTextBox t, bool underline)
        {
            if (underline)
                t.TextBorderStyle = BorderStyle.FixedSingle;
        }
    }
}
