using System;
using System.Collections;
using System.Text;
using System.IO;
using System.Xml;
using System.Xml.XPath;

namespace PelreBex
{
    // A class for XML configuration files.
    // This class contains exception handling and 
    // debug statements.
    public class IsXmlUtils
    {
        /// <summary>
        /// Passed as the source name to most IsTrace calls; the Read*Property and
        /// WriteArrayProperty methods pass their own method name instead.
        /// </summary>
        const string THIS_FILE = "IsXmlUtils";
        /// <summary>
        /// Placed between a property name and its zero-based index to name array items, so item 2
        /// of "Port" is stored in the attribute "Port__2".
        /// </summary>
        public const string INSTANCE_SEPARATOR = "__";
        public IsXmlUtils()
        {
        }
        // The IsXmlUtil* classes wrap the native XmlNode class with error handling and debug messages.
        public static string GetStringAttribute(XmlNode xmlNode, string strAttribute, string strDefault)
        {
            // Returns strDefault when the node is null or lacks the attribute; a present but empty
            // attribute returns "" rather than the default, unlike the numeric and boolean getters
            // below.
            string strAttr = strDefault;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    strAttr = xmlNode.Attributes[strAttribute].Value;
                }
            }
            catch (Exception exception)
            {
                // Any exception, for instance from a node type whose Attributes collection is
                // null, is logged and the default is returned.
                IsTrace.Warning(exception, strAttribute, 5, THIS_FILE);
            }
            return strAttr;
        }
        public static DateTime GetDateAttribute(XmlNode xmlNode, string strAttribute, string dateFormat)
        {
            // There is no default parameter: DateTime.MinValue comes back for a missing attribute
            // and whenever IsDate.StringToDate throws, so callers test for MinValue.
            DateTime dateAttr = DateTime.MinValue;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    dateAttr = IsDate.StringToDate(xmlNode.Attributes[strAttribute].Value, dateFormat);
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 125, THIS_FILE);
            }
            return dateAttr;
        }
        public static bool GetBoolAttribute(XmlNode xmlNode, string strAttribute, bool bDefault)
        {
            string strBool;
            // The default survives a null node, a missing attribute and empty text; if
            // IsBoolean.StringToBool throws, the default is also kept after the warning.
            bool bReturn = bDefault;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    strBool = xmlNode.Attributes[strAttribute].Value;
                    if (strBool.Length > 0)
                    {
                        bReturn = IsBoolean.StringToBool(strBool);
                    }
                }
            }
            catch (System.Exception exception)
            {
                // The warning text names node and attribute, e.g. "Server.Enabled"; xmlNode is not
                // null here because the null check short-circuits before anything can throw.
                IsTrace.Warning(exception, string.Format("{0}.{1}", xmlNode.Name, strAttribute), 10, THIS_FILE);
            }
            return bReturn;
        }
        public static IsBool GetIsBoolAttribute(XmlNode xmlNode, string strAttribute, IsBool bDefault)
        {
            string strBool;
            // Same rules as GetBoolAttribute, but the text goes through IsBool.Parse, so only
            // spellings that parser accepts change the result.
            IsBool isBoolReturn = bDefault;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    strBool = xmlNode.Attributes[strAttribute].Value;
                    if (strBool.Length > 0)
                    {
                        isBoolReturn = IsBool.Parse(strBool);
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 15, THIS_FILE);
            }
            return isBoolReturn;
        }
        public static uint GetUInt32Attribute(XmlNode xmlNode, string strAttribute, uint nDefault)
        {
            string strUInt;
            uint uiReturn = nDefault;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    strUInt = xmlNode.Attributes[strAttribute].Value;
                    if (strUInt.Length > 0)
                    {
                        // uint.Parse uses the current culture; "42" gives 42, while "-1" throws
                        // OverflowException and "4.2" throws FormatException, both of which leave
                        // nDefault in place.
                        uiReturn = uint.Parse(strUInt);
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 20, THIS_FILE);
            }
            return uiReturn;
        }
        public static int GetInt32Attribute(XmlNode xmlNode, string strAttribute, int nDefault)
        {
            string strInt;
            int iReturn = nDefault;
            try
            {
                if (xmlNode != null && xmlNode.Attributes[strAttribute] != null)
                {
                    strInt = xmlNode.Attributes[strAttribute].Value;
                    if (strInt.Length > 0)
                    {
                        // Example: "1,000" throws FormatException under the default integer style
                        // and "3000000000" overflows Int32, so both return nDefault after a
                        // warning.
                        iReturn = int.Parse(strInt);
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 25, THIS_FILE);
            }
            return iReturn;
        }
        public static void SetBoolAttribute(XmlNode xmlNode, string strAttribute, bool bValue)
        {
            XmlAttribute attribute = null;
            string strValue = null;
            try
            {
                // Only an attribute that already exists is overwritten; if the node lacks it
                // nothing is written and no warning is raised, which is the difference from
                // AddBoolAttribute.
                if (xmlNode != null)
                {
                    attribute = xmlNode.Attributes[strAttribute];
                    if (attribute != null)
                    {
                        // Uses the same conversion as AddBoolAttribute, so both paths store
                        // identical text for the same value.
                        strValue = IsBoolean.BoolToString(bValue);
                        attribute.Value = strValue;
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 30, THIS_FILE);
            }
        }
        public static void SetIsBoolAttribute(XmlNode xmlNode, string strAttribute, IsBool bValue)
        {
            XmlAttribute attribute = null;
            string strValue = null;
            try
            {
                if (xmlNode != null)
                {
                    attribute = xmlNode.Attributes[strAttribute];
                    if (attribute != null)
                    {
                        // Stored through IsBool.ToString, matching AddIsBoolAttribute;
                        // GetIsBoolAttribute reads it back through IsBool.Parse.
                        strValue = bValue.ToString();
                        attribute.Value = strValue;
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 35, THIS_FILE);
            }
        }
        public static void SetUInt32Attribute(XmlNode xmlNode, string strAttribute, uint nValue)
        {
            XmlAttribute attribute = null;
            string strValue = null;
            try
            {
                if (xmlNode != null)
                {
                    attribute = xmlNode.Attributes[strAttribute];
                    if (attribute != null)
                    {
                        // The unsigned value goes through IsNumber.In32ToString, the same
                        // conversion AddUInt32Attribute uses; a missing attribute is again left
                        // absent.
                        strValue = IsNumber.In32ToString(nValue);
                        attribute.Value = strValue;
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 40, THIS_FILE);
            }
        }
        public static void SetStringAttribute(XmlNode xmlNode, string strAttribute, string strValue)
        {
            XmlAttribute attribute = null;
            try
            {
                if (xmlNode != null)
                {
                    attribute = xmlNode.Attributes[strAttribute];
                    if (attribute != null)
                    {
                        // strValue is written as given, with no conversion, and only if the
                        // attribute already exists.
                        attribute.Value = strValue;
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, strAttribute, 45, THIS_FILE);
            }
        }
        public static void AddStringAttribute(XmlDocument doc, XmlNode xmlNode, string strAttribute, string strValue)
        {
            XmlAttribute newAttribute = null;
            try
            {
                // An existing attribute has its value replaced and the method returns; otherwise a
                // new attribute is created from doc and appended, so repeated calls never produce
                // duplicates. doc must be the document owning xmlNode, because
                // XmlAttributeCollection.Append rejects an attribute created by another document.
                // A null xmlNode does nothing.
                if (xmlNode != null)
                {
                    XmlAttribute attr = xmlNode.Attributes[strAttribute];
                    if (attr != null)
                    {
                        attr.Value = strValue;
                        return;
                    }
                    newAttribute = doc.CreateAttribute(strAttribute);
                    newAttribute.Value = strValue;
                    xmlNode.Attributes.Append(newAttribute);
                }
            }
            catch
            {
                // If the try body throws, a fresh attribute is created and appended once more
                // without a guard, so a second failure here propagates to the caller.
                newAttribute = doc.CreateAttribute(strAttribute);
                newAttribute.Value = strValue;
                xmlNode.Attributes.Append(newAttribute);
            }
        }
        public static void AddUInt32Attribute(XmlDocument doc, XmlNode xmlNode, string strAttribute, uint uValue)
        {
            XmlAttribute newAttribute = null;
            try
            {
                if (xmlNode != null)
                {
                    XmlAttribute attr = xmlNode.Attributes[strAttribute];
                    if (attr != null)
                    {
                        // Same update-or-create steps as AddStringAttribute, with the number
                        // converted by IsNumber.In32ToString for the update, the new attribute and
                        // the retry.
                        attr.Value = IsNumber.In32ToString(uValue);
                        return;
                    }
                    newAttribute = doc.CreateAttribute(strAttribute);
                    newAttribute.Value = IsNumber.In32ToString(uValue);
                    xmlNode.Attributes.Append(newAttribute);
                }
            }
            catch
            {
                newAttribute = doc.CreateAttribute(strAttribute);
                newAttribute.Value = IsNumber.In32ToString(uValue);
                xmlNode.Attributes.Append(newAttribute);
            }
        }
        public static void AddBoolAttribute(XmlDocument doc, XmlNode xmlNode, string strAttribute, bool bValue)
        {
            // The stored text is the plain string from IsBoolean.BoolToString.
            string strAttrValue = IsBoolean.BoolToString(bValue);
            // The text is computed once before the try so the update, the create and the retry in
            // the catch all store the same string.
            try
            {
                if (xmlNode != null)
                {
                    XmlAttribute attr = xmlNode.Attributes[strAttribute];
                    if (attr != null)
                    {
                        attr.Value = strAttrValue;
                    }
                    else
                    {
                        XmlAttribute newAttribute = doc.CreateAttribute(strAttribute);
                        // Setting InnerText on an attribute stores the same text as setting Value.
                        newAttribute.InnerText = strAttrValue;
                        xmlNode.Attributes.Append(newAttribute);
                    }
                }
            }
            catch
            {
                XmlAttribute newAttribute = doc.CreateAttribute(strAttribute);
                newAttribute.InnerText = strAttrValue;
                xmlNode.Attributes.Append(newAttribute);
            }
        }
        public static void AddIsBoolAttribute(XmlDocument doc, XmlNode xmlNode, string strAttribute, IsBool bValue)
        {
            XmlAttribute newAttribute = null;
            try
            {
                if (xmlNode != null)
                {
                    XmlAttribute attr = xmlNode.Attributes[strAttribute];
                    if (attr != null)
                    {
                        // Same update-or-create pattern, with the text taken from bValue.ToString;
                        // the catch block again retries creation without a guard.
                        attr.Value = bValue.ToString();
                    }
                    else
                    {
                        newAttribute = doc.CreateAttribute(strAttribute);
                        newAttribute.InnerText = bValue.ToString();
                        xmlNode.Attributes.Append(newAttribute);
                    }
                }
            }
            catch
            {
                newAttribute = doc.CreateAttribute(strAttribute);
                newAttribute.InnerText = bValue.ToString();
                xmlNode.Attributes.Append(newAttribute);
            }
        }
        public static XmlNode SelectSingleNode(XmlDocument doc, XmlNode nodeParent, string xpath, bool bCreate)
        {
            string[] strArray = null;
            // The first lookup always evaluates xpath against the whole document, not against
            // nodeParent; nodeParent only matters when the path is missing and bCreate is true.
            // There is no try block, so an invalid XPath or element name throws to the caller.
            XmlNode node = doc.SelectSingleNode(xpath);
            if (node == null && bCreate)
            {
                // Creation walks the path one '/'-separated step at a time, reusing each step that
                // already exists under the current parent and creating an element for each that
                // does not. Example: with <Config/> present and xpath "Config/Server/Port", Config
                // is found, Server and Port are created, and Port is returned.
                char[] delimStart = new char[] { '/' };
                strArray = xpath.Split(delimStart);
                if (nodeParent == null)
                {
                    // With no parent the walk starts at the document itself, so the first step is
                    // found or created as the document element.
                    nodeParent = doc;
                }
                for (int i = 0; i < strArray.Length; i++)
                {
                    node = nodeParent.SelectSingleNode(strArray[i]);
                    if (node == null)
                    {
                        // New elements are created with an empty namespace URI.
                        node = doc.CreateNode(XmlNodeType.Element, strArray[i], "");
                        nodeParent.AppendChild(node);
                    }
                    // Each step becomes the parent of the next, so after the loop node is the
                    // deepest element of the path.
                    nodeParent = node;
                }
            }
            // Null comes back only when the path is absent and bCreate is false.
            return node;
        }
        public static XmlNode AddNode(XmlDocument doc, XmlNode nodeParent, string name)
        {
            XmlNode node = null;
            try
            {
                // The element is created with an empty namespace URI before it is attached.
                node = doc.CreateNode(XmlNodeType.Element, name, "");
                // With no parent the node is appended to the document itself; an XmlDocument holds
                // only one document element, so this works only while the document has no element
                // yet, and otherwise the exception is logged and the created node is returned
                // unattached.
                if (nodeParent == null)
                {
                    doc.AppendChild(node);
                }
                else
                {
                    nodeParent.AppendChild(node);
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, "AddNode failed.", 50, THIS_FILE);
            }
            return node;
        }
        public static XmlNode FindAttribute(XmlNode startNode, string strAttribute)
        {
            try
            {
                // Only the direct children of startNode are scanned, in document order, and the
                // first child carrying the attribute is returned; grandchildren are not searched.
                for (XmlNode currentNode = startNode.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
                {
                    try
                    {
                        // Text and comment children have a null Attributes collection; the
                        // resulting exception is swallowed here so the scan moves on to the next
                        // sibling.
                        if (currentNode.Attributes[strAttribute] != null)
                        {
                            return currentNode;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exception)
            {
                // Reached when startNode is null; the method logs and returns null.
                IsTrace.Warning(exception, 55, THIS_FILE);
            }
            return null;
        }
        public static XmlNode FindAttribute(XmlNode startNode, string strAttribute, string strValue)
        {
            try
            {
                for (XmlNode currentNode = startNode.FirstChild; currentNode != null; currentNode = currentNode.NextSibling)
                {
                    try
                    {
                        XmlAttribute attr = currentNode.Attributes[strAttribute];
                        // The value match ignores case using the current culture, so strValue
                        // "TRUE" matches an attribute value "true"; the attribute name lookup
                        // itself stays case-sensitive.
                        if (attr != null && string.Compare(attr.Value, strValue, true) == 0)
                        {
                            return currentNode;
                        }
                    }
                    catch
                    {
                    }
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 60, THIS_FILE);
            }
            return null;
        }
        public static XmlDocument LoadDocument(string strFileName)
        {
            string strDecrypt = null;
            StreamReader sr = null;
            XmlDocument docTemp = null;
            IsTrace.PerformBenchmark("LoadDocument", 65, THIS_FILE);
            try
            {
                // The XmlDocument exists before the file is opened, so a missing or unreadable
                // file still yields an empty, non-null document; callers should check
                // DocumentElement rather than null.
                docTemp = new XmlDocument();
                // The whole file is read as text first and then parsed with LoadXml, so the parser
                // sees a string and not the raw bytes.
                sr = File.OpenText(strFileName);
                strDecrypt = sr.ReadToEnd();
                // Clearing the resolver stops the parser from fetching external DTDs or entities
                // referenced by the file.
                docTemp.XmlResolver = null;
                docTemp.LoadXml(strDecrypt);
            }
            catch (XmlException exception)
            {
                IsTrace.Warning(exception, 70, THIS_FILE);
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 75, THIS_FILE);
            }
            // The reader is closed after the catch blocks rather than in a finally; this line is
            // reached on every path because the two catch blocks together handle every exception.
            if (sr != null)
            {
                sr.Close();
            }
            return docTemp;
        }
        public static string GetAttributeFromXmlFile(string strXmlFile, string xpath, string attribute)
        {
            try
            {
                // The file is parsed afresh on every call, so repeated lookups pay the load each
                // time; GetAttributeFromXPath works on one navigator that is already loaded.
                XPathDocument doc = new XPathDocument(strXmlFile);
                if (doc != null)
                {
                    XPathNodeIterator iter = doc.CreateNavigator().Select(xpath);
                    // Only the first node the XPath selects is used.
                    if (iter.MoveNext())
                    {
                        XPathNavigator sub = iter.Current;
                        // The attribute name is matched with an empty namespace. If the attribute
                        // is missing, MoveToAttribute returns false and leaves the navigator on
                        // the element, so Value then returns the element's text content rather
                        // than "".
                        sub.MoveToAttribute(attribute, string.Empty);
                        return sub.Value;
                    }
                }
            }
            catch
            {
            }
            // Reached when no node matches or when loading or evaluating fails, since the catch
            // discards every exception.
            return string.Empty;
        }
        public static XPathNodeIterator GetXPathNodeIterator(string strXmlFile, string xpath)
        {
            try
            {
                XPathDocument doc = new XPathDocument(strXmlFile);
                if (doc != null)
                {
                    // The iterator starts before its first node, so callers call MoveNext before
                    // reading Current; null means the load or XPath failed, while an empty
                    // iterator means nothing matched.
                    return doc.CreateNavigator().Select(xpath);
                }
            }
            catch
            {
            }
            return null;
        }
        public static string GetAttributeFromXPath(XPathNavigator nav, string xpath, string attribute)
        {
            string value = string.Empty;
            try
            {
                // Works like GetAttributeFromXmlFile on a navigator the caller already holds,
                // returning "" when nothing matches; the same element-text result applies when the
                // attribute is missing, and failures are logged instead of dropped.
                XPathNodeIterator it = nav.Select(xpath);
                if (it.MoveNext())
                {
                    XPathNavigator sub = it.Current;
                    sub.MoveToAttribute(attribute, string.Empty);
                    value = sub.Value;
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 80, THIS_FILE);
            }
            return value;
        }
        public static bool ReadBoolProperty(XmlAttributeCollection dictAttributes, string strObject, string strProperty)
        {
            try
            {
                // strObject is used only to build the "object.property" text of the error. A
                // missing attribute returns false without logging, while a value on which
                // StringToBool throws is logged as an error and also returns false, so callers
                // cannot tell the two apart.
                XmlAttribute attr = dictAttributes[strProperty];
                if (attr != null)
                {
                    return IsBoolean.StringToBool(attr.Value);
                }
                return false;
            }
            catch (Exception exception)
            {
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Error(exception, err, 85, "ReadBoolProperty");
                return false;
            }
        }
        public static string ReadStringProperty(XmlAttributeCollection dictAttributes, string strObject, string strProperty)
        {
            try
            {
                XmlAttribute attr = dictAttributes[strProperty];
                if (attr != null)
                {
                    // An existing but empty attribute returns "", the same as a missing one.
                    return attr.Value;
                }
                return string.Empty;
            }
            catch (Exception exception)
            {
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Error(exception, err, 90, "ReadStringProperty");
                return string.Empty;
            }
        }
        public static uint ReadUInt32Property(XmlAttributeCollection dictAttributes, string strObject, string strProperty)
        {
            try
            {
                XmlAttribute attr;
                attr = dictAttributes[strProperty];
                if (attr != null)
                {
                    // A missing attribute gives 0; text such as "-5" or "abc" throws in
                    // uint.Parse, is logged as an error, and also gives 0.
                    return uint.Parse(attr.Value);
                }
                return 0;
            }
            catch (Exception exception)
            {
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Error(exception, err, 95, "ReadUInt32Property");
                return 0;
            }
        }
        public static ushort ReadUInt16Property(XmlAttributeCollection dictAttributes, string strObject, string strProperty)
        {
            try
            {
                XmlAttribute attr;
                attr = dictAttributes[strProperty];
                if (attr != null)
                {
                    // ushort.Parse limits the value to 0..65535, so "70000" raises
                    // OverflowException and returns 0 after the error is logged.
                    return ushort.Parse(attr.Value);
                }
                return 0;
            }
            catch (Exception exception)
            {
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Error(exception, err, 100, "ReadUInt16Property");
                return 0;
            }
        }
        public static string[] ReadArrayProperty(XmlAttributeCollection dictAttributes, string strObject, string strProperty, int minItems)
        {
            string strPropertyTotal = string.Empty;
            ArrayList arrayList = new ArrayList();
            int cnt;
            string[] arrReturnValue;
            string strTotal = string.Empty;
            int i;
            try
            {
                // Reads strProperty__0, strProperty__1 and so on, stopping at the first index with
                // no attribute, so a gap ends the list even if higher indexes exist.
                for (i = 0; ; i++)
                {
                    strPropertyTotal = string.Format("{0}{1}{2}", strProperty, INSTANCE_SEPARATOR, i);
                    strTotal = string.Empty;
                    if (dictAttributes[strPropertyTotal] == null)
                    {
                        break;
                    }
                    strTotal = dictAttributes[strPropertyTotal].Value;
                    if (strTotal == null)
                    {
                        break;
                    }
                    // Empty items are skipped rather than stored, so later items move down one
                    // place in the result.
                    if (strTotal.Length > 0)
                    {
                        arrayList.Add(strTotal);
                    }
                }
            }
            catch (Exception exception)
            {
                // An exception ends the scan early; items collected before it are still returned.
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Error(exception, err, 105, "ReadArrayProperty");
            }
            // When minItems exceeds the number of items found, the array is padded with null
            // entries; a negative or smaller minItems keeps the found count. Example: Port__0="a",
            // Port__1="", Port__2="c" and no Port__3, with minItems 4, give ["a", "c", null,
            // null].
            cnt = arrayList.Count;
            if (minItems > -1 && minItems > cnt)
            {
                cnt = minItems;
            }
            arrReturnValue = new string[cnt];
            arrayList.CopyTo(arrReturnValue);
            return arrReturnValue;
        }
        public static void WriteArrayProperty(XmlDocument doc, XmlAttributeCollection dictAttributes, string strObject, string strProperty, string[] values)
        {
            string strPropertyTotal = string.Empty;
            int iPos;
            XmlAttribute attrNew;
            try
            {
                // values[i] goes to strProperty__i, creating the attribute from doc when absent;
                // doc must own the element of the collection for Append to succeed. A null values
                // array is logged as a warning.
                for (iPos = 0; iPos < values.Length; iPos++)
                {
                    strPropertyTotal = string.Format("{0}{1}{2}", strProperty, INSTANCE_SEPARATOR, iPos);
                    if (dictAttributes[strPropertyTotal] == null)
                    {
                        attrNew = doc.CreateAttribute(strPropertyTotal);
                        dictAttributes.Append(attrNew);
                    }
                    // Attributes at indexes from values.Length upward are left untouched, so
                    // writing a shorter array after a longer one leaves the old trailing items for
                    // ReadArrayProperty to read back, and empty strings written here are skipped
                    // on reading.
                    dictAttributes[strPropertyTotal].Value = values[iPos];
                }
            }
            catch (Exception exception)
            {
                string err = string.Format("{0}.{1}", strObject, strProperty);
                IsTrace.Warning(exception, err, 110, "WriteArrayProperty");
            }
        }
        public static void ClearArrayProperty(string[] arr)
        {
            try
            {
                // Blanks each slot to "" in place and keeps the length; a null array is logged
                // rather than thrown. Written back through WriteArrayProperty, these blanks
                // overwrite existing items and are skipped when read again.
                int iMax = arr.Length;
                for (int i = 0; i < iMax; i++)
                {
                    arr[i] = string.Empty;
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 115, THIS_FILE);
            }
        }
        public static string GetAttribute(XPathNavigator sub, string attribute)
        {
            string strAttribute = string.Empty;
            // On success the navigator is moved back to its parent element, so the caller's
            // navigator ends where it began; when the attribute is absent MoveToAttribute does not
            // move it and "" is returned. A null navigator is not caught and throws.
            if (sub.MoveToAttribute(attribute, string.Empty))
            {
                strAttribute = sub.Value;
                sub.MoveToParent();
            }
            return strAttribute;
        }
        public static string GetNodeInnerText(XmlNode parentNode, string nodeName)
        {
            string strNodeInnerText = string.Empty;
            try
            {
                // nodeName is evaluated as an XPath relative to parentNode and only the first
                // match is used; InnerText joins all descendant text. A missing node gives "".
                XmlNode node = parentNode.SelectSingleNode(nodeName);
                if (node != null)
                {
                    strNodeInnerText = node.InnerText;
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 120, THIS_FILE);
            }
            return strNodeInnerText;
        }
        public static int GetNodeInnerText(XmlNode parentNode, string nodeName, int defaultValue)
        {
            int strNodeInnerText = defaultValue;
            try
            {
                XmlNode node = parentNode.SelectSingleNode(nodeName);
                if (node != null)
                {
                    // int.Parse allows surrounding whitespace, so " 12 " gives 12, but "12abc"
                    // throws and the warning leaves defaultValue in place.
                    strNodeInnerText = int.Parse(node.InnerText);
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 121, THIS_FILE);
            }
            return strNodeInnerText;
        }
        public static bool GetNodeInnerText(XmlNode parentNode, string nodeName, bool defaultValue)
        {
            bool strNodeInnerText = defaultValue;
            try
            {
                XmlNode node = parentNode.SelectSingleNode(nodeName);
                if (node != null)
                {
                    // A missing node keeps defaultValue; otherwise the text goes to
                    // IsBoolean.StringToBool, and only an exception from it brings back the
                    // default.
                    strNodeInnerText = IsBoolean.StringToBool(node.InnerText);
                }
            }
            catch (Exception exception)
            {
                IsTrace.Warning(exception, 121, THIS_FILE);
            }
            return strNodeInnerText;
        }
        public static bool HasBOM(string xml, out Encoding encoding)
        {
            Byte[] bom;

            Boolean hasBom = false;

            // The string is encoded as UTF-8 before its first bytes are compared, so a leading
            // U+FEFF character becomes the three UTF-8 mark bytes and the method reports UTF-8.
            bom = Encoding.UTF8.GetBytes(xml);
            // When no pattern matches, encoding stays Encoding.Default and false is returned.
            encoding = Encoding.Default;

            // The patterns are tried in this order and the first match sets both encoding and the
            // result.
            if (bom.Length >= 3 && bom[0] == 0x2b && bom[1] == 0x2f && bom[2] == 0x76)
            {
                //UTF-7
                encoding = Encoding.UTF7;
                hasBom = true;
            }
            else if (bom.Length >= 3 && bom[0] == 0xef && bom[1] == 0xbb && bom[2] == 0xbf)
            {
                //UTF-8
                encoding = Encoding.UTF8;
                hasBom = true;
            }
            else if (bom.Length >= 2 && bom[0] == 0xff && bom[1] == 0xfe)
            {
                //UTF-16LE
                encoding = Encoding.Unicode;
                hasBom = true;
            }
            else if (bom.Length >= 2 && bom[0] == 0xfe && bom[1] == 0xff)
            {
                //UTF-16BE
                encoding = Encoding.BigEndianUnicode;
                hasBom = true;
            }
            else if (bom.Length >= 4 && bom[0] == 0 && bom[1] == 0 && bom[2] == 0xfe && bom[3] == 0xff)
            {
                //UTF-32BE
                encoding = new UTF32Encoding(bigEndian: true, byteOrderMark: true);
                hasBom = true;
            }

            return hasBom;
        }
        public static string ReplaceLowOrderASCIICharacters(string tmp)
        {
            string strClean;
            int iPos;
            StringBuilder sb = new StringBuilder();
            char ch;
            int i;

            strClean = tmp;
            for (iPos = 0; iPos < strClean.Length; iPos++)
            {
                ch = strClean[iPos];
                i = ch;
                if ((i >= 0 && i <= 8) || i == 11 || i == 12 || (i >= 14 && i < 32))
                {
                    continue;
                }
                sb.Append(ch);
            }
            // A null argument is not checked and throws when Length is read.
            return sb.ToString();
        }
    }
}
