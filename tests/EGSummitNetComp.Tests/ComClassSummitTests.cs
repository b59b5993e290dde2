/*
 * Tests ComClassSummit's submission and XML export. xUnit builds a new instance for each test, so
 * each test gets its own temp folder, created in the constructor and deleted with its contents in
 * Dispose. The constructor also points the TemplateReceiverURL setting at a local address. The
 * submission tests answer on that address, either with a CertificationServer or with a bare
 * HttpListener, then check what submitLeedData returns and which file it writes. The export tests
 * build minimal PDFs with MakePdf and check what ExportXMLData writes or raises.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using CertificationService;
using Microsoft.VisualBasic;
using UglyToad.PdfPig;
using Xunit;

namespace EGSummitNetComp.Tests
{
    public class ComClassSummitTests : IDisposable
    {
        /// <summary>
        /// The chunked-reply test listens on this same host and port, so the two have to change
        /// together.
        /// </summary>
        private const string ReceiverUrl = "http://127.0.0.1:8732/WebServices/TemplateReceiver.aspx";

        /// <summary>
        /// The GUID in the name keeps folders of separate test instances apart.
        /// </summary>
        private readonly string dir = Path.Combine(Path.GetTempPath(), "summit-" + Guid.NewGuid().ToString("N"));
        private readonly ComClassSummit summit = new ComClassSummit();

        public ComClassSummitTests()
        {
            Directory.CreateDirectory(dir);
            // Under Mono the settings come from the test host's config, so the tests point the
            // setting at the stand-in here, as a host's config file does.
            My.MySettings.Default["TemplateReceiverURL"] = ReceiverUrl;
        }

        public void Dispose()
        {
            Directory.Delete(dir, true);
        }

        [Fact]
        public void SubmitSavesTheServedPdfAndReturnsOne()
        {
            string xml = Path.Combine(dir, "template.xml");
            string pdf = Path.Combine(dir, "response.pdf");
            // The served PDF is expected to repeat this project ID as text on its first page.
            File.WriteAllText(xml, "<LEEDTemplate><ProjectID>1000123456</ProjectID></LEEDTemplate>");

            using (CertificationServer server = new CertificationServer(ReceiverUrl))
            {
                server.Start();
                // A return of 1 means success. The server is disposed right after the call, which
                // frees the port for the next test.
                Assert.Equal(1, summit.submitLeedData(xml, pdf));
            }

            // The file ends where the reply did: no spare byte after the end-of-file marker.
            Assert.EndsWith("%%EOF", Encoding.ASCII.GetString(File.ReadAllBytes(pdf)).TrimEnd('\r', '\n'), StringComparison.Ordinal);
            using (PdfDocument document = PdfDocument.Open(pdf))
                Assert.Contains("ProjectID: 1000123456", document.GetPage(1).Text);
        }

        [Fact]
        public void SubmitSavesTheWholeReplyOfAServerThatSendsNoLength()
        {
            string xml = Path.Combine(dir, "template.xml");
            string pdf = Path.Combine(dir, "response.pdf");
            File.WriteAllText(xml, "<LEEDTemplate/>");
            // The reply is 10000 bytes long and comes with no Content-Length, so the client must
            // read until the response ends.
            byte[] reply = Encoding.ASCII.GetBytes(new string('%', 10000));

            using (HttpListener listener = new HttpListener())
            {
                listener.Prefixes.Add("http://127.0.0.1:8732/");
                listener.Start();
                // The listener answers exactly one request on a background task while the test
                // thread submits.
                Task.Run(() =>
                {
                    HttpListenerContext context = listener.GetContext();
                    context.Response.SendChunked = true;
                    context.Response.OutputStream.Write(reply, 0, reply.Length);
                    context.Response.Close();
                });
                Assert.Equal(1, summit.submitLeedData(xml, pdf));
            }
            // Byte-for-byte equality shows the reply was neither cut short nor padded.
            Assert.Equal(reply, File.ReadAllBytes(pdf));
        }

        [Fact]
        public void SubmitReturnsZeroForAMissingFileOrARefusedBody()
        {
            string notXml = Path.Combine(dir, "notes.txt");
            string pdf = Path.Combine(dir, "response.pdf");
            File.WriteAllText(notXml, "not a template");

            using (CertificationServer server = new CertificationServer(ReceiverUrl))
            {
                server.Start();
                // A template path that does not exist gives 0.
                Assert.Equal(0, summit.submitLeedData(Path.Combine(dir, "missing.xml"), pdf));
                // A file that is not a template gives 0 as well.
                Assert.Equal(0, summit.submitLeedData(notXml, pdf));
            }
            // Neither failed call leaves a response file behind.
            Assert.False(File.Exists(pdf));
        }

        [Fact]
        public void ExportWritesTheFormDataThatThePdfHolds()
        {
            string pdf = Path.Combine(dir, "form.pdf");
            string xml = Path.Combine(dir, "data.xml");
            // The AcroForm's XFA entry refers to object 4, which MakePdf fills with this XDP
            // packet holding the form data.
            File.WriteAllBytes(pdf, MakePdf("/AcroForm << /Fields [] /XFA 4 0 R >>",
                "<xdp:xdp xmlns:xdp=\"http://ns.adobe.com/xdp/\"><xfa:datasets xmlns:xfa=\"http://www.xfa.org/schema/xfa-data/1.0/\">"
                + "<xfa:data><form1><Credit>WEc1</Credit><Points>2</Points></form1></xfa:data></xfa:datasets></xdp:xdp>"));

            summit.ExportXMLData(pdf, xml);

            // Skip(1) drops the first line, and trimming each remaining line ignores indentation,
            // so only the form1 element and its children are compared.
            Assert.Equal("<form1><Credit>WEc1</Credit><Points>2</Points></form1>",
                string.Concat(File.ReadAllLines(xml).Skip(1).Select(l => l.Trim())));
        }

        [Fact]
        public void ExportRaisesError11004ForAPdfWithoutForm()
        {
            string pdf = Path.Combine(dir, "plain.pdf");
            // Empty catalog entries mean there is no AcroForm, and the stream is a trivial content
            // stream.
            File.WriteAllBytes(pdf, MakePdf("", "q Q"));

            Assert.ThrowsAny<Exception>(() => summit.ExportXMLData(pdf, Path.Combine(dir, "data.xml")));
            // The error number is read from the Visual Basic Err object after the call has thrown.
            Assert.Equal(11004, Information.Err().Number);
        }

        // A one-page PDF whose catalog holds the given entries and whose fourth object is a stream of text.
        private static byte[] MakePdf(string catalogEntries, string stream)
        {
            // These are objects 1 to 4 in order: the catalog points to the page tree (2), which
            // lists the page (3). /Length counts characters, which equals bytes because the text
            // is ASCII.
            string[] objects =
            {
                "<< /Type /Catalog /Pages 2 0 R " + catalogEntries + " >>",
                "<< /Type /Pages /Kids [3 0 R] /Count 1 >>",
                "<< /Type /Page /Parent 2 0 R /MediaBox [0 0 612 792] >>",
                "<< /Length " + stream.Length + " >>\nstream\n" + stream + "\nendstream",
            };
            StringBuilder pdf = new StringBuilder("%PDF-1.7\n");
            // The subsection "0 5" covers objects 0 to 4, and entry 0 is the free-list head.
            StringBuilder xref = new StringBuilder("xref\n0 5\n0000000000 65535 f \n");
            for (int i = 0; i < objects.Length; i++)
            {
                // Each offset is the builder's length before its object is appended, padded to 10
                // digits. For example, the first object follows "%PDF-1.7\n", 9 characters, so its
                // entry is 0000000009.
                xref.Append(pdf.Length.ToString("D10")).Append(" 00000 n \n");
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            // startxref must hold the xref table's byte offset. ASCII encoding makes the character
            // count equal the byte count.
            int start = pdf.Length;
            pdf.Append(xref).Append("trailer\n<< /Size 5 /Root 1 0 R >>\nstartxref\n").Append(start).Append("\n%%EOF\n");
            return Encoding.ASCII.GetBytes(pdf.ToString());
        }
    }
}
