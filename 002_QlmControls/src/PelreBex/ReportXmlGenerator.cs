using System;
using System.IO;
using System.Text;
using System.Threading;
using System.Xml;
using System.Globalization;

namespace PelreBex
{
    /// <summary>
    ///  ReportXmlGenerator - produces an xml file containing a log of the app
    /// </summary>
    public class ReportXmlGenerator
    {
        const string strClassName = "ReportXmlGenerator";

        /// <summary>
        /// Type of messages
        /// </summary>
        public enum EType
        {
            EInformation,
            EWarning,
            EError
        };

        /// <summary>
        /// File to write to.
        /// </summary>
        XmlTextWriter m_xmlWriter;
        /// <summary>
        /// XML document when reading back in.
        /// </summary>
        XmlDocument m_xmlDocument;
        /// <summary>
        /// path to images
        /// </summary>
        private string m_strImagePath;
        /// <summary>
        /// The report file name - public since HTML report generator 
        /// needs to know it
        /// </summary>
        public string m_strFileName;
        /// <summary>
        /// Number of warnings so far.
        /// </summary>
        int m_nWarnings;
        /// <summary>
        /// Number of errors so far.
        /// </summary>
        int m_nErrors;
        /// <summary>
        /// Number of messages so far.
        /// </summary>
        int m_nMessages;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="strFileName">Report file path</param>
        /// <param name="imagePath">Path to graphics to use</param>
        public ReportXmlGenerator(
            string strFileName,
            string imagePath)
        {
            // The constructor only stores the paths. No file is touched until Initialize runs.
            m_strImagePath = imagePath;
            m_strFileName = strFileName;
        }

        /// <summary>
        /// Create a new report.
        /// </summary>
        public void Initialize()
        {
            // Write the beginning of the file
            try
            {
                if (m_xmlWriter != null)
                {
                    m_xmlWriter.Close();
                    // Before a new writer replaces the existing one, the report already on disk is
                    // read and its status is updated with an empty code and description. This only
                    // happens on a second or later call to Initialize.
                    AppendStatus(string.Empty, string.Empty);
                }

                // Create the report file
                m_xmlWriter = new XmlTextWriter(m_strFileName, Encoding.UTF8);
                m_xmlWriter.Formatting = Formatting.Indented;
                m_xmlWriter.Indentation = 4;
                m_xmlWriter.WriteProcessingInstruction(StringResolver.jxd(36043), StringResolver.jxd(36047));
                string strImageDir = Path.GetDirectoryName(m_strFileName);
                string strTitle = StringResolver.jxd(36059);
                CultureInfo culture = Thread.CurrentThread.CurrentUICulture;
                // Culture names are compared case-insensitively. Only these two cultures add a
                // suffix to the stylesheet name; every other culture uses the base name.
                if (String.Compare(culture.Name, StringResolver.jxd(36048), true) == 0)
                {
                    strTitle = strTitle + StringResolver.jxd(36140);
                }
                else if (String.Compare(culture.Name, StringResolver.jxd(36128), true) == 0)
                {
                    strTitle = strTitle + StringResolver.jxd(36133);
                }
                strTitle = String.Concat(strTitle, StringResolver.jxd(36121));

                // The stylesheet is looked up in the report file's own directory, not under the
                // image path.
                string strStyleSheet = String.Format(StringResolver.jxd(36109), Path.Combine(strImageDir, strTitle));
                m_xmlWriter.WriteProcessingInstruction(StringResolver.jxd(36124), strStyleSheet);
                // The root stays open for the messages that AddMessage writes; closing the writer
                // (on the next Initialize) closes it.
                m_xmlWriter.WriteStartElement(StringResolver.jxd(36059));
                m_xmlWriter.Flush();
            }
            catch (XmlException e)
            {
                // Each exception type is logged with its own code (5 to 30), and none is rethrown,
                // so the caller carries on even when the report could not be created.
                ExceptionLogger.lsl(e, 5, StringResolver.jxd(36214));
            }
            catch (ArgumentException e)
            {
                ExceptionLogger.lsl(e, 10, StringResolver.jxd(36214));
            }
            catch (UnauthorizedAccessException e)
            {
                ExceptionLogger.lsl(e, 15, StringResolver.jxd(36214));
            }
            catch (DirectoryNotFoundException e)
            {
                ExceptionLogger.lsl(e, 20, StringResolver.jxd(36214));
            }
            catch (IOException e)
            {
                ExceptionLogger.lsl(e, 25, StringResolver.jxd(36214));
            }
            catch (Exception e)
            {
                ExceptionLogger.lsl(e, 30, StringResolver.jxd(36214));
            }
        }

        /// <summary>
        /// XML read back
        /// </summary>
        /// <returns>TRUE on success</returns>
        private bool ParseXml()
        {
            // The document is parsed only once. Later calls reuse the copy in memory and do not
            // see later changes to the file. A failed parse leaves the field null, so the next
            // call tries again.
            if (m_xmlDocument == null)
            {
                try
                {
                    m_xmlDocument = new XmlDocument();
                    // The whole file is read into one string before parsing, so the reader stays
                    // open until the text has loaded.
                    StreamReader sr = new StreamReader(m_strFileName);
                    string s = sr.ReadToEnd();
                    m_xmlDocument.LoadXml(s);
                    sr.Close();
                }
                catch (XmlException e)
                {
                    ExceptionLogger.lsl(e, 35, StringResolver.jxd(36314));
                    m_xmlDocument = null;
                }
                catch (Exception e)
                {
                    ExceptionLogger.lsl(e, 40, StringResolver.jxd(36314));
                    m_xmlDocument = null;
                }
            }
            return (m_xmlDocument != null);
        }

        /// <summary>
        /// Update the status element with status info
        /// </summary>
        /// <param name="strStatusCode">Status code</param>
        /// <param name="strStatusDescription">Status description</param>
        private void AppendStatus(
            string strStatusCode,
            string strStatusDescription)
        {
            // If the report cannot be read back, the status is left untouched and no error reaches
            // the caller.
            if (!ParseXml())
            {
                return;
            }

            // Get the status node
            XmlNode Pre = NodeSelector.lwj(m_xmlDocument, null, StringResolver.jxd(33290), true);
            if (Pre != null)
            {
                XmlNode statusCodeNode = NodeSelector.lwj(m_xmlDocument, Pre, StringResolver.jxd(33376), true);
                statusCodeNode.InnerText = strStatusCode;

                XmlNode statusDescriptionNode = NodeSelector.lwj(m_xmlDocument, Pre, StringResolver.jxd(33382), true);
                statusDescriptionNode.InnerText = strStatusDescription;

                XmlNode resultNode = NodeSelector.lwj(m_xmlDocument, Pre, StringResolver.jxd(33374), true);
                XmlNode outputsNode = NodeSelector.lwj(m_xmlDocument, null, StringResolver.jxd(33572), false);
                // The overall result depends only on whether the outputs node exists and has at
                // least one child, not on the error or warning counters.
                if (outputsNode != null && outputsNode.HasChildNodes)
                {
                    resultNode.InnerText = StringResolver.jxd(33657);
                }
                else
                {
                    resultNode.InnerText = StringResolver.jxd(33655);
                }
            }
        }

        /// <summary>
        /// Get a message icon for a given type
        /// </summary>
        /// <param name="eType">Type of a message</param>
        /// <returns>Name of an icon</returns>
        private string GetIconForType(
            EType eType)
        {
            // Besides choosing the icon, this method also updates the counters. Any type other
            // than information or warning is counted as an error.
            string strImage = string.Empty;
            if (eType == EType.EInformation)
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(32866));
            }
            else if (eType == EType.EWarning)
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(32848));
                // Seen and handled a warning
                m_nWarnings++;
            }
            else
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(32844));
                // Seen and handled an error
                m_nErrors++;
            }

            return strImage;
        }

        /// <summary>
        /// Insert a new message into a new .xml file
        /// </summary>
        /// <param name="eType">EType</param>
        /// <param name="strDescription">What happened.</param>
        /// <param name="strComment">More info.</param>
        public void AddMessage(
            EType eType,
            string strDescription,
            string strComment)
        {
            // Messages are numbered from 1, so the first AddMessage call writes 1 and the second
            // writes 2.
            m_nMessages++;

            // Initialize must have run first, otherwise the writer is null.
            m_xmlWriter.WriteStartElement(StringResolver.jxd(32908));
            m_xmlWriter.WriteAttributeString(StringResolver.jxd(33006), XmlConvert.ToString(m_nMessages));

            // Put the description in
            m_xmlWriter.WriteStartElement(StringResolver.jxd(33010));
            m_xmlWriter.WriteString(strDescription);
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteStartElement(StringResolver.jxd(32935));
            m_xmlWriter.WriteString(string.Empty);
            m_xmlWriter.WriteEndElement();

            // Work out which icon and where it is
            string strImage = string.Empty;
            if (eType == EType.EInformation)
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(33138));
            }
            else if (eType == EType.EWarning)
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(33133));
                // The counters are incremented here in the same way GetIconForType does for
                // InsertMessage, so both paths count warnings and errors alike.
                m_nWarnings++;
            }
            else
            {
                strImage = Path.Combine(m_strImagePath, StringResolver.jxd(33113));
                m_nErrors++;
            }

            // Put the icon in
            m_xmlWriter.WriteStartElement(StringResolver.jxd(33101));
            m_xmlWriter.WriteString(strImage);
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteStartElement(StringResolver.jxd(34558));

            // The detail element repeats the description, comment and icon element names used by
            // the message itself. It holds a fixed description and the caller's comment.
            m_xmlWriter.WriteStartElement(StringResolver.jxd(33010));
            m_xmlWriter.WriteString(StringResolver.jxd(33227));
            m_xmlWriter.WriteEndElement();

            // Now the comment
            m_xmlWriter.WriteStartElement(StringResolver.jxd(32935));
            m_xmlWriter.WriteString(strComment);
            m_xmlWriter.WriteEndElement();

            // Used the actual icon
            m_xmlWriter.WriteStartElement(StringResolver.jxd(33101));
            m_xmlWriter.WriteString(strImage);
            m_xmlWriter.WriteEndElement();

            // This closes the detail element, and the next line closes the message element, so the
            // nesting matches the start calls above.
            m_xmlWriter.WriteEndElement();

            m_xmlWriter.WriteEndElement();
        }

        /// <summary>
        /// Insert a new message into a file already opened.
        /// </summary>
        /// <param name="eType">EType</param>
        /// <param name="strDescription">What happened.</param>
        /// <param name="strComment">More info.</param>
        public void InsertMessage(
            EType eType,
            string strDescription,
            string strComment)
        {
            // Messages are added to the document parsed in memory, not through the writer, so this
            // works on a report that was created earlier.
            if (!ParseXml())
            {
                return;
            }

            XmlNode InfoSet = NodeSelector.lwj(m_xmlDocument, null, StringResolver.jxd(34604), true);
            if (InfoSet != null)
            {
                // Get the message count
                if (InfoSet.HasChildNodes)
                {
                    // The number is taken from the current child count before the new message is
                    // added. With 3 existing children, the new message is given 3.
                    m_nMessages = InfoSet.ChildNodes.Count;
                }
                else
                {
                    m_nMessages = 0;
                }

                XmlNode Message = ChildNodeFinder.lyl(m_xmlDocument, InfoSet, StringResolver.jxd(34793));
                // The number is written as a culture-sensitive ToString here, whereas AddMessage
                // uses XmlConvert.
                AttributeSetter.mjz(m_xmlDocument, Message, StringResolver.jxd(40080), m_nMessages.ToString());
                m_nMessages++;

                ChildNodeFinder.lyl(m_xmlDocument, Message, StringResolver.jxd(34774)).InnerText = strDescription;
                ChildNodeFinder.lyl(m_xmlDocument, Message, StringResolver.jxd(34785)).InnerText = string.Empty;

                // Work out which icon and where it is
                string strImage = GetIconForType(eType);
                // Put the icon in
                XmlNode Icon = ChildNodeFinder.lyl(m_xmlDocument, Message, StringResolver.jxd(40110));
                Icon.InnerText = strImage;
                XmlNode Detail = ChildNodeFinder.lyl(m_xmlDocument, Message, StringResolver.jxd(40101));
                Icon.InnerText = strImage;

                ChildNodeFinder.lyl(m_xmlDocument, Detail, StringResolver.jxd(34774)).InnerText = StringResolver.jxd(40001);
                ChildNodeFinder.lyl(m_xmlDocument, Detail, StringResolver.jxd(34785)).InnerText = strComment;
                ChildNodeFinder.lyl(m_xmlDocument, Detail, StringResolver.jxd(40110)).InnerText = strImage;
            }
        }

        public int MessageCount
        {
            get
            {
                // This reports the stored count. After two AddMessage calls it
                // returns 2, and after an InsertMessage into a node with 3 children it returns 4.
                return m_nMessages;
            }
        }

        public int NumErrors
        {
            get
            {
                return m_nErrors;
            }
        }

        public int NumWarnings
        {
            get
            {
                return m_nWarnings;
            }
        }

        public string FileName
        {
            get
            {
                return m_strFileName;
            }
        }
    }
}
