// Stand-in for Acrobat, the host program: its interop's PDF document object (CAcroPDDoc, made
// by ProgId "AcroExch.PDDoc") with the members that EGSummitNetComp calls. It opens the PDF with
// PdfPig, and its JavaScript object exports the XFA form data that the PDF holds.
using System;
using System.IO;
using System.Runtime.InteropServices;
using UglyToad.PdfPig;

namespace Acrobat
{
    /// <summary>
    /// The document interface as the interop names it.
    /// </summary>
    public interface CAcroPDDoc
    {
        bool Open(string szFullPath);

        object GetJSObject();

        bool Close();
    }

    /// <summary>
    /// The creatable document class. Mono's Interaction.CreateObject finds it by its ProgId.
    /// </summary>
    [ComVisible(true)]
    [ProgId("AcroExch.PDDoc")]
    [ClassInterface(ClassInterfaceType.None)]
    public class AcroPDDoc : CAcroPDDoc
    {
        private PdfDocument document;

        public bool Open(string szFullPath)
        {
            Close();
            try
            {
                // The bytes are read first, so the file is not held open.
                document = PdfDocument.Open(File.ReadAllBytes(szFullPath));
                return true;
            }
            catch (Exception)
            {
                document = null;
                return false;
            }
        }

        public object GetJSObject()
        {
            return document == null ? null : new JSObject(document);
        }

        public bool Close()
        {
            if (document == null)
                return false;
            document.Dispose();
            document = null;
            return true;
        }
    }
}
