using System;
using System.Text;
using System.Xml;

namespace PelreBex
{
	public class XmlUtils
	{
		public static XmlTextWriter MyTextWriter(string fileName, Encoding encoding)
		{
			return new XmlTextWriter(fileName, encoding);
		}

		public static void CloseTextWriter(XmlTextWriter w)
		{
			if (w != null)
				w.Close();
		}

		public static XmlDocument CreateFromValidatingReader()
		{
			return new XmlDocument();
		}

		/// <summary>
		/// The inner text (bInnerText) or the whole XML of the first node that xpath selects
		/// under node; empty when nothing is found.
		/// </summary>
		public static string SingleSelectValue(XmlDocument doc, XmlNode node, string xpath, bool bInnerText)
		{
			XmlNode found = node.SelectSingleNode(xpath);
			if (found == null)
				return string.Empty;
			return bInnerText ? found.InnerText : found.OuterXml;
		}

		/// <summary>
		/// The value of the attribute of the element given as XML text, or strDefault when the
		/// text or the attribute is missing.
		/// </summary>
		public static string Attribute(string strXml, string strName, string strDefault)
		{
			if (String.IsNullOrEmpty(strXml))
				return strDefault;
			XmlDocument doc = new XmlDocument();
			doc.LoadXml(strXml);
			XmlAttribute attribute = doc.DocumentElement.Attributes[strName];
			return attribute == null ? strDefault : attribute.Value;
		}
	}
}
