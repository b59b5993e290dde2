// Stand-in for Acrobat, the host program: the document's JavaScript object, with the one method
// that EGSummitNetComp calls late-bound, exportXFAData. It reads the XFA packets from the PDF's
// /AcroForm /XFA entry (one stream, or an array of name and stream pairs) and writes the form data.
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using UglyToad.PdfPig;
using UglyToad.PdfPig.Parser.Parts;
using UglyToad.PdfPig.Tokens;

namespace Acrobat
{
    public class JSObject
    {
        private const string XdpNamespace = "http://ns.adobe.com/xdp/";
        private const string XfaDataNamespace = "http://www.xfa.org/schema/xfa-data/1.0/";

        private readonly PdfDocument document;

        internal JSObject(PdfDocument document)
        {
            this.document = document;
        }

        /// <summary>
        /// Writes the form data to cPath: with bXDP the datasets packet in an XDP wrapper, otherwise
        /// the XML data alone (the element that xfa:data holds).
        /// </summary>
        public void exportXFAData(string cPath, bool bXDP)
        {
            XmlDocument xdp = new XmlDocument();
            xdp.LoadXml(ReadXfa());
            XmlNamespaceManager ns = new XmlNamespaceManager(xdp.NameTable);
            ns.AddNamespace("xfa", XfaDataNamespace);
            XmlElement datasets = (XmlElement)xdp.SelectSingleNode("//xfa:datasets", ns);
            if (datasets == null)
                throw new InvalidOperationException("The document holds no XFA form data.");

            XmlDocument output = new XmlDocument();
            output.AppendChild(output.CreateXmlDeclaration("1.0", "UTF-8", null));
            if (bXDP)
            {
                XmlElement root = output.CreateElement("xdp", "xdp", XdpNamespace);
                root.AppendChild(output.ImportNode(datasets, true));
                output.AppendChild(root);
            }
            else
            {
                XmlNode data = datasets.SelectSingleNode("xfa:data", ns);
                XmlElement formData = data == null ? null : data.ChildNodes.OfType<XmlElement>().FirstOrDefault();
                if (formData == null)
                    throw new InvalidOperationException("The document's XFA datasets hold no data.");
                output.AppendChild(output.ImportNode(formData, true));
            }
            output.Save(cPath);
        }

        // The XFA entry is either the whole XDP in one stream or the XDP split into packets; the
        // packets are joined in order, which gives the same XDP.
        private string ReadXfa()
        {
            Structure structure = document.Structure;
            DictionaryToken acroForm;
            IToken xfa;
            if (!structure.Catalog.CatalogDictionary.TryGet(NameToken.AcroForm, structure.TokenScanner, out acroForm)
                || !acroForm.TryGet(NameToken.Create("XFA"), out xfa))
                throw new InvalidOperationException("The document is no XFA form.");

            StringBuilder text = new StringBuilder();
            ArrayToken packets = Resolve<ArrayToken>(xfa);
            if (packets == null)
                text.Append(Decode(xfa));
            else
                for (int i = 1; i < packets.Length; i += 2)
                    text.Append(Decode(packets[i]));
            return text.ToString();
        }

        private string Decode(IToken token)
        {
            StreamToken stream = Resolve<StreamToken>(token);
            if (stream == null)
                throw new InvalidOperationException("An XFA packet is not a stream.");
            byte[] bytes = stream.Decode(document.Structure.FilterProvider, document.Structure.TokenScanner).ToArray();
            return Encoding.UTF8.GetString(bytes).TrimStart('\uFEFF');
        }

        private T Resolve<T>(IToken token) where T : class, IToken
        {
            T value;
            return DirectObjectFinder.TryGet(token, document.Structure.TokenScanner, out value) ? value : null;
        }
    }
}
