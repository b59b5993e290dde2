// Stand-in for the licensing library (QlmLicenseLib): a product of a licence bundle and the
// features that it holds.
using System;
using System.Collections.Generic;
using System.Linq;

namespace QlmLicenseLib
{
    public class QlmFeatureInfo
    {
        public int FeatureCode { get; set; }
        public string Description { get; set; } = string.Empty;
        public bool Included { get; set; }
        public int Quantity { get; set; }
    }

    public class BundleProduct
    {
        public string name = string.Empty;
        public string activationKey = string.Empty;
        public bool canDeactivate;
        public DateTime expiryDate = DateTime.MinValue;
        public string settingsFile = string.Empty;
        public int numLicenses;
        public List<QlmFeatureInfo> features = new List<QlmFeatureInfo>();

        /// <summary>
        /// Returns the features that the bundle includes.
        /// </summary>
        public List<QlmFeatureInfo> GetFeatures()
        {
            return features.Where(f => f.Included).ToList();
        }
    }
}
