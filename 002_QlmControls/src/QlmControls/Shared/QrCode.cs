using System;
using System.Drawing;

using QRCoder;

namespace QlmControls
{
    /// <summary>
    /// Draws text as a QR code: QRCoder encodes it, and the modules are painted in the colour given
    /// on white, scaled to the size asked for.
    /// </summary>
    internal class QrCode
    {
        public Bitmap GetBitmap(string text, Color color, int height, int width)
        {
            using (QRCodeGenerator generator = new QRCodeGenerator())
            using (QRCodeData data = generator.CreateQrCode(text ?? string.Empty, QRCodeGenerator.ECCLevel.M))
            {
                int modules = data.ModuleMatrix.Count;
                Bitmap bmp = new Bitmap(Math.Max(1, width), Math.Max(1, height));
                using (Graphics g = Graphics.FromImage(bmp))
                using (SolidBrush brush = new SolidBrush(color))
                {
                    g.Clear(Color.White);
                    float cellW = (float)bmp.Width / modules;
                    float cellH = (float)bmp.Height / modules;
                    for (int y = 0; y < modules; y++)
                        for (int x = 0; x < modules; x++)
                            if (data.ModuleMatrix[y][x])
                                g.FillRectangle(brush, x * cellW, y * cellH, cellW, cellH);
                }
                return bmp;
            }
        }
    }

    /// <summary>
    /// Texts and logging of the QR code dialog.
    /// </summary>
    internal static class QlmControlsEng
    {
        /// <summary>The name of this computer, shown as its model/serial field.</summary>
        public static string GetSerialNumber()
        {
            return Environment.MachineName;
        }

        public static string GetOkText()
        {
            return Properties.Resources.ButtonOK;
        }

        /// <summary>Writes a trace line at the given level.</summary>
        public static void Log(int level, string format, string text)
        {
            System.Diagnostics.Trace.WriteLine(string.Format(format, text), "QlmControls:" + level);
        }
    }
}
