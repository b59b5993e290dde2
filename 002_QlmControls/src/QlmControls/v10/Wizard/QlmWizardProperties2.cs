using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Reflection;
using System.Xml.Serialization;

namespace QlmControls.v10
{
    /// <summary>
    /// The wizard's settings file: the version of the format, the features definition, the
    /// language, and each of the wizard's Qlm* designer properties as a name and an invariant
    /// text value. LoadSettings reads it with XmlSerializer and SaveSettings writes it.
    /// </summary>
    [XmlType(Namespace = "http://bratelor.co/schema/2")]
    [XmlRoot("licensewizard", Namespace = "http://bratelor.co/schema/2", IsNullable = false)]
    public class QlmWizardProperties2 : IDisposable
    {
        [XmlAttribute("version")]
        public string Version { get; set; } = string.Empty;

        [XmlElement("featuresDefinition")]
        public string FeaturesDefinition { get; set; } = string.Empty;

        [XmlElement("locale")]
        public QlmWizardControl.ESupportedLocales CurrentLocale { get; set; }

        [XmlArray("properties")]
        [XmlArrayItem("property")]
        public List<QlmWizardProperty> Properties { get; set; } = new List<QlmWizardProperty>();

        public void Dispose()
        {
            Properties.Clear();
        }
    }

    /// <summary>One designer property of the wizard in the settings file.</summary>
    public class QlmWizardProperty
    {
        [XmlAttribute("name")]
        public string Name { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    public partial class QlmWizardControl
    {
        /// <summary>The format version written into settings files.</summary>
        private static string GetSettingsVersion()
        {
            return "2";
        }

        /// <summary>The Qlm* properties that a settings file carries: public, read/write, convertible to text.</summary>
        private static IEnumerable<PropertyInfo> SettingsProperties()
        {
            foreach (PropertyInfo p in typeof(QlmWizardControl).GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name.StartsWith("Qlm", StringComparison.Ordinal) && p.CanRead && p.CanWrite
                    && p.GetIndexParameters().Length == 0 && p.GetCustomAttribute<XmlIgnoreAttribute>() == null)
                {
                    TypeConverter converter = TypeDescriptor.GetConverter(p.PropertyType);
                    if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
                        yield return p;
                }
            }
        }

        /// <summary>Builds the settings file's content from the wizard's current properties.</summary>
        private static QlmWizardProperties2 BuildProperties(QlmWizardControl wizard)
        {
            var result = new QlmWizardProperties2();
            result.CurrentLocale = wizard.QlmLanguageCode;
            foreach (PropertyInfo p in SettingsProperties())
            {
                object value = p.GetValue(wizard, null);
                if (value == null)
                    continue;
                TypeConverter converter = TypeDescriptor.GetConverter(p.PropertyType);
                result.Properties.Add(new QlmWizardProperty { Name = p.Name, Value = converter.ConvertToInvariantString(value) });
            }
            return result;
        }

        /// <summary>Sets each property that the settings file names on the wizard; unknown names are skipped.</summary>
        private static void ApplyProperties(List<QlmWizardProperty> properties, QlmWizardControl wizard)
        {
            if (properties == null)
                return;
            foreach (QlmWizardProperty property in properties)
            {
                PropertyInfo p = typeof(QlmWizardControl).GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance);
                if (p == null || !p.CanWrite)
                    continue;
                TypeConverter converter = TypeDescriptor.GetConverter(p.PropertyType);
                p.SetValue(wizard, converter.ConvertFromInvariantString(property.Value ?? string.Empty), null);
            }
        }
    }
}
