using System;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;
using System.Net;

namespace EGSummitNetComp
{
    [ClassInterface(ClassInterfaceType.None)]
    [Guid(ComClassSummit.ClassId)]
    [Microsoft.VisualBasic.ComClass(ComClassSummit.ClassId, ComClassSummit.InterfaceId, ComClassSummit.EventsId)]
    public class ComClassSummit : ComClassSummit._ComClassSummit
    {

        #region "COM GUIDs"

        // These  GUIDs provide the COM identity for this class 
        // and its COM interfaces. If you change them, existing 
        // clients will no longer be able to access the class.
        public const string ClassId = "c5a1db68-1334-4436-b304-cba5bb62b507";
        public const string InterfaceId = "2507ad9a-f290-46db-ae35-c8e01d9d2a67";
        public const string EventsId = "8b55bf01-e0a5-45c7-9e8e-7c86331392c6";
        #endregion

        // A creatable COM class must have a Public Sub New() 
        // with no parameters, otherwise, the class will not be 
        // registered in the COM registry and cannot be created 
        // via CreateObject.
        public ComClassSummit()
        {
        }

        string GetTextFromXMLFile(string file)
        {
            StreamReader objReader;
            string Text;
            objReader = new StreamReader(file);
            Text = objReader.ReadToEnd();
            objReader.Close();
            return Text;
        }

        /// <summary>
        /// Posts the XML file's text to the certification service as text/xml and saves the
        /// response body to the given path. It returns 1 on success and 0 on failure.
        /// </summary>
        public int submitLeedData(string strSubmitXMLFileName, string strResponsePDFFileName)
        {


            // This clears any leftover VB Err state so that an earlier failure cannot show through
            // this call.
            Information.Err().Clear();
            try {
                string submitXMLFileName = strSubmitXMLFileName;
                string request_URL = My.MySettings.Default.TemplateReceiverURL;
                WebRequest request = WebRequest.Create(request_URL);
                request.Method = "POST";
                request.ContentType = "text/xml";
                StreamWriter outputStream = new StreamWriter(request.GetRequestStream());
                // WriteLine appends a newline after the file text, so the body posted is the file
                // contents plus a line break.
                outputStream.WriteLine(GetTextFromXMLFile(submitXMLFileName));
                outputStream.Close();

                WebResponse response = request.GetResponse();
                Stream responseStream = response.GetResponseStream();


                // Sized from Content-Length plus one spare byte, so a reply of 1000 bytes gets a
                // 1001-byte buffer. A missing length (-1) gives an empty buffer; the loop grows a
                // full buffer, so such a reply, or one longer than declared, is read in full.
                byte[] readbytes = new byte[checked((int)response.ContentLength + 1)];
                int innercounter = 0;

                int outercounter = 0;

                do
                {

                    // Read may return fewer bytes than asked, so the loop keeps going until it
                    // returns zero. Each read starts at the running total and asks only for the
                    // space left.
                    if (outercounter == readbytes.Length)
                        Array.Resize(ref readbytes, readbytes.Length + 4096);
                    innercounter = responseStream.Read(readbytes, outercounter, readbytes.Length - outercounter);
                    outercounter = outercounter + innercounter;
                } while (innercounter > 0);

                responseStream.Close();
                response.Close();

                MemoryStream myMem = new MemoryStream(readbytes, 0, outercounter);

                FileStream myFS;
                myFS = File.Create(strResponsePDFFileName);
                using (BinaryWriter bw = new BinaryWriter(myFS))
                {
                    // Only the bytes read are written, so the spare byte is not saved.
                    bw.Write(myMem.ToArray());
                }

                if (response != null)
                    response.GetResponseStream().Close();
                return 1;
            }
            catch (Exception ex) {
                ProjectData.SetProjectError(ex);
                ProjectData.ClearProjectError();
                return 0;
            }

        }

        public void ExportXMLData(string strInputPDFFileName, string strOutputXMLFileName)
        {
            object jso;
            Acrobat.CAcroPDDoc acroDoc;

            string InputFile = strInputPDFFileName;
            string outputFile = strOutputXMLFileName;

            Information.Err().Clear();

            try
            {
                acroDoc = (Acrobat.CAcroPDDoc)Interaction.CreateObject("AcroExch.PDDoc", "");

                if (acroDoc == null)
                {
                    Interaction.MsgBox("Failed to create Acrobat PDDoc object.");
                }

                if (!acroDoc.Open(InputFile))
                {
                    Interaction.MsgBox("Failed to open PDF document " + InputFile);
                }

                jso = acroDoc.GetJSObject();
                object argetArrayLocationOrName = jso;
                object[] NewLateCall = new object[] { outputFile, false };
                string argmethodName = "exportXFAData";
                object[] argargs = NewLateCall;
                bool[] argCopyBack = new[] { true, false };
                // This is a late-bound call to exportXFAData(outputFile, false) on the document's
                // JavaScript object. CopyBack on the first argument lets a changed path flow back
                // into outputFile.
                NewLateBinding.LateCall(argetArrayLocationOrName, null, argmethodName, argargs, null, null, argCopyBack, true);
                if (argCopyBack[0])
                {
                    outputFile = Conversions.ToString(NewLateCall[0]);
                }

                // Closing the document before releasing the COM references keeps Acrobat from
                // holding the input file open.
                acroDoc.Close();

                if (Marshal.IsComObject(jso)) Marshal.ReleaseComObject(jso);
                if (Marshal.IsComObject(acroDoc)) Marshal.ReleaseComObject(acroDoc);

                acroDoc = null;
                jso = null;
            }
            catch (Exception ex)
            {
                ProjectData.SetProjectError(ex);
                // Any exception is re-raised to the COM caller as VB error 11004, carrying the
                // original description.
                Information.Err().Raise(11004, null, Information.Err().Description);
                ProjectData.ClearProjectError();
            }
        }

        // There is no default property or method specified in this 
        // class so none are included in the class' COM interface.

        [ComVisible(true)]
        [Guid(ComClassSummit.InterfaceId)]
        public interface _ComClassSummit
        {
            /// <summary>
            /// DispIds are part of the COM contract, and late-bound clients call methods by these
            /// numbers, so they must stay fixed.
            /// </summary>
            [DispId(1)]
            int submitLeedData(string strSubmitXMLFileName, string strResponsePDFFileName);

            [DispId(2)]
            void ExportXMLData(string strInputPDFFileName, string strOutputXMLFileName);
        }
    }
}
