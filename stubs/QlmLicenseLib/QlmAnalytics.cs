// Stand-in for the licensing library (QlmLicenseLib): usage analytics. Publishing and
// unpublishing would reach the licence server, which refuses; a refused publication is kept as
// pending analytics XML in the data folder until it is taken with GetAndResetXml.
using System;
using System.IO;
using System.Xml;
using System.Xml.Linq;

namespace QlmLicenseLib
{
    public class QlmAnalytics
    {
        private readonly QlmLicense license;

        internal QlmAnalytics(QlmLicense license)
        {
            this.license = license;
        }

        public string QlmVersion
        {
            get { return typeof(QlmAnalytics).Assembly.GetName().Version.ToString(); }
        }

        private string PendingFile
        {
            get { return Path.Combine(license.DataFolder, "Analytics.xml"); }
        }

        /// <summary>
        /// Returns the pending analytics XML and its instance id, and removes it from the store.
        /// </summary>
        public string GetAndResetXml(out string instanceId)
        {
            instanceId = string.Empty;
            string file = PendingFile;
            if (!File.Exists(file))
            {
                return string.Empty;
            }
            string xml = File.ReadAllText(file);
            File.Delete(file);
            ProcessXmlResult(xml, out instanceId);
            return xml;
        }

        /// <summary>
        /// Reads the instance id from an analytics XML.
        /// </summary>
        public bool ProcessXmlResult(string xml, out string instanceId)
        {
            instanceId = string.Empty;
            if (string.IsNullOrEmpty(xml))
            {
                return false;
            }
            try
            {
                XElement root = XDocument.Parse(xml).Root;
                instanceId = (string)root.Element("instanceId") ?? (string)root.Attribute("instanceId") ?? string.Empty;
                return !string.IsNullOrEmpty(instanceId);
            }
            catch (XmlException)
            {
                return false;
            }
        }

        public bool PublishAnalytics(string productName, string qlmVersion, string computerName, string computerID, string activationKey, string computerKey,
            bool isEvaluation, string productVersion, string appVersion, string appDeviceToken, ref string response)
        {
            SavePending(new XElement("analytics",
                new XElement("productName", productName ?? string.Empty),
                new XElement("qlmVersion", qlmVersion ?? string.Empty),
                new XElement("computerName", computerName ?? string.Empty),
                new XElement("computerID", computerID ?? string.Empty),
                new XElement("activationKey", activationKey ?? string.Empty),
                new XElement("computerKey", computerKey ?? string.Empty),
                new XElement("isEvaluation", isEvaluation),
                new XElement("productVersion", productVersion ?? string.Empty),
                new XElement("appVersion", appVersion ?? string.Empty),
                new XElement("appDeviceToken", appDeviceToken ?? string.Empty)).ToString());
            response = LicenseServer.RefusedResponse(license.DefaultWebServiceUrl);
            return false;
        }

        public bool PublishAnalytics(string xml, string productName, string qlmVersion, string computerName, string computerID, string activationKey, string computerKey,
            bool isEvaluation, string productVersion, string appVersion, string appDeviceToken)
        {
            SavePending(xml);
            return false;
        }

        private void SavePending(string xml)
        {
            Directory.CreateDirectory(license.DataFolder);
            File.WriteAllText(PendingFile, xml);
        }

        public bool UnpublishAnalytics(string xml, out string response)
        {
            response = LicenseServer.RefusedResponse(license.DefaultWebServiceUrl);
            return false;
        }
    }
}
