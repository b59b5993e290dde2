// Stand-in for the certification web service (its template receiver) that EGSummitNetComp's
// submitLeedData posts to. An HttpListener server on this machine: it takes the posted XML and
// answers with a small PDF listing what was posted, or with 400 where the body is not XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using UglyToad.PdfPig.Content;
using UglyToad.PdfPig.Core;
using UglyToad.PdfPig.Fonts.Standard14Fonts;
using UglyToad.PdfPig.Writer;

namespace CertificationService
{
    public class CertificationServer : IDisposable
    {
        private readonly HttpListener listener = new HttpListener();
        private readonly string path;
        private Thread worker;

        /// <summary>
        /// Serves the receiver at url, which must name 127.0.0.1 or localhost and a port.
        /// </summary>
        public CertificationServer(string url)
        {
            Uri uri = new Uri(url);
            if (!uri.IsLoopback)
                throw new ArgumentException("The stand-in serves this machine only.", nameof(url));
            path = uri.AbsolutePath;
            listener.Prefixes.Add(uri.GetLeftPart(UriPartial.Authority) + "/");
        }

        public void Start()
        {
            listener.Start();
            worker = new Thread(Serve) { IsBackground = true };
            worker.Start();
        }

        public void Dispose()
        {
            if (listener.IsListening)
                listener.Stop();
            listener.Close();
        }

        private void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                try
                {
                    Answer(context);
                }
                catch (Exception)
                {
                    context.Response.Abort();
                }
            }
        }

        private void Answer(HttpListenerContext context)
        {
            HttpListenerResponse response = context.Response;
            if (!string.Equals(context.Request.Url.AbsolutePath, path, StringComparison.OrdinalIgnoreCase))
            {
                Reply(response, 404, "text/plain", Encoding.UTF8.GetBytes("Not found"));
                return;
            }
            if (context.Request.HttpMethod != "POST")
            {
                Reply(response, 405, "text/plain", Encoding.UTF8.GetBytes("POST the template XML"));
                return;
            }

            string body;
            using (StreamReader reader = new StreamReader(context.Request.InputStream, context.Request.ContentEncoding ?? Encoding.UTF8))
                body = reader.ReadToEnd();
            XmlDocument template = new XmlDocument();
            try
            {
                template.LoadXml(body);
            }
            catch (XmlException ex)
            {
                Reply(response, 400, "text/plain", Encoding.UTF8.GetBytes("The body is not XML: " + ex.Message));
                return;
            }
            Reply(response, 200, "application/pdf", MakePdf(template));
        }

        private static void Reply(HttpListenerResponse response, int status, string contentType, byte[] body)
        {
            response.StatusCode = status;
            response.ContentType = contentType;
            response.ContentLength64 = body.Length;
            response.OutputStream.Write(body, 0, body.Length);
            response.OutputStream.Close();
        }

        /// <summary>
        /// A receipt: one line for the template's root and one for each element that holds text.
        /// </summary>
        private static byte[] MakePdf(XmlDocument template)
        {
            List<string> lines = new List<string>();
            lines.Add("Template received: " + template.DocumentElement.Name);
            foreach (XmlElement element in template.DocumentElement.SelectNodes("//*[text()[normalize-space()]]"))
                lines.Add(element.Name + ": " + element.InnerText.Trim());

            PdfDocumentBuilder builder = new PdfDocumentBuilder();
            PdfDocumentBuilder.AddedFont font = builder.AddStandard14Font(Standard14Font.Helvetica);
            PdfPageBuilder page = null;
            double y = 0;
            foreach (string line in lines)
            {
                if (page == null || y < 50)
                {
                    page = builder.AddPage(PageSize.A4);
                    y = page.PageSize.Height - 50;
                }
                page.AddText(line, 11, new PdfPoint(50, y), font);
                y -= 16;
            }
            return builder.Build();
        }
    }
}
