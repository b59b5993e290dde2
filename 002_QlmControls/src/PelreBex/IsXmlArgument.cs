/*
 * Builds a UTF-8 XML fragment under a fixed root element and reads the attributes of top-level
 * nodes back into a Hashtable. Callers add elements and attributes through one XmlTextWriter that
 * writes into a MemoryStream, counting elements and attributes as they go. GetByteFragment or
 * GetStringFragment closes the writer, so every Add call must come before them. Load parses text
 * and gathers its attributes, appending any errors to a message instead of throwing.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Xml;

namespace PelreBex
{
	public partial class IsXmlArgument
	{
		const string HEADER = "IsXmlArgument";

		XmlTextWriter xmlW;                 // XML文字列生成オブジェクト
		MemoryStream  ms;                   // 文字列生成オブジェクト
		/// <summary>
		/// Counts AddElement and AddFullElement calls only; the root element is not counted.
		/// </summary>
		int           numElements;          // 要素数
		int			  numAttributes;		// 属性の数

        //-----------
		// 要素の数
		//-----------
		public int NumElements {
			get { return numElements; }
            set { numElements = value; }
		}

	    //----------
		// 属性の数
	    //----------
		public int NumAttributes {
			get { return numAttributes; }
			set { numAttributes = value; }
		} // NumAttributes
        
		//------------------
		// デフォルトの構築
		//------------------
		public IsXmlArgument()
		{
            ms = new MemoryStream();
            Encoding encoding = new UTF8Encoding(false);
            // UTF8Encoding(false) writes no byte order mark, so the output starts directly with
            // '<'.
            xmlW = new XmlTextWriter(ms, encoding);

            // The root stays open until Close ends it, so attributes added before any element land
            // on the root.
            xmlW.WriteStartElement(HEADER);

        } // IsXmlArgument()

		//--------------------
		// フラグメントの取得
		//--------------------
		public byte[] GetByteFragment()
		{
			// Closing ends every open element, including the root, and later writes on this writer
			// fail.
			xmlW.Close();
			string str = ToHexXml(this);
			// The second false means invalid characters are replaced instead of raising an
			// exception.
			return new UTF8Encoding(false, false).GetBytes(str);
		} // GetByteFragment()

		public string GetStringFragment()
		{
			xmlW.Close();
			byte[] data = ms.ToArray();
			return UTF8Encoding.UTF8.GetString(data, 0, data.Length);
		} // GetStringFragment()

		public void AddElement(string tag, string innerText)
		{
			numElements++;
            xmlW.WriteElementString(tag, innerText);
        } // AddElement

		public void AddFullElement(string tag)
		{
			numElements++;
            xmlW.WriteStartElement(tag);
        } // AddFullElement

		public void EndFullElement()
		{
            xmlW.WriteEndElement();
        } // EndFullElement

        public void AddAttribute(string attribute, string val)
        {
            // XmlTextWriter accepts an attribute only while a start tag is still open, so call
            // this right after AddFullElement or the constructor.
            xmlW.WriteAttributeString(attribute, val);
            numAttributes++;

        } // AddAttribute()

        public static Hashtable Load(string fragment, out string errorMessage)
        {
            Hashtable ht = new Hashtable();
            errorMessage = string.Empty;
            try
            {
                XmlDocument xdoc = new XmlDocument();
                // With no resolver, external entities and DTDs are not fetched.
                xdoc.XmlResolver = null;
                // XmlDocument.LoadXml(string) takes the argument as XML text, not as a file path
                // or URI.
                xdoc.LoadXml(fragment);
                // Only top-level siblings are walked, so attributes on nested elements are
                // ignored.
                XmlNode node = xdoc.FirstChild;
                while (node != null)
                {
                    try
                    {
                        if (node.Attributes != null)
                        {
                            foreach (XmlAttribute attr in node.Attributes)
                            {
                                try
                                {
                                    // A duplicate name makes Add throw; the first value stays and
                                    // the message is appended.
                                    ht.Add(attr.Name, attr.Value);
                                }
                                catch (Exception ex)
                                {
                                    errorMessage += ex.Message;
                                }
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        errorMessage += ex.Message;
                    }
                    node = node.NextSibling;
                }
            }
            catch (Exception ex)
            {
                // If parsing fails, the table is returned empty.
                errorMessage += ex.Message;
            }
            return ht;
        }

    } // class IsXmlArgument
} // namespace PelreBex
