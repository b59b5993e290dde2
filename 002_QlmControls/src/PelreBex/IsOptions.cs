/*
 * Holds a tree of option nodes. Each node has a hashtable of typed OptionAttribute values keyed by
 * name and an ordered list of child nodes. Attributes are registered with the Add*Attribute
 * methods, which fix the type, default and category, and are then read and written through the
 * GetAttributeValue and SetAttributeValue overloads. Two recursive persistence paths exist: Load
 * and Save use a registry key under HKEY_LOCAL_MACHINE, while LoadFromFile and SaveToFile map each
 * node to an XML element whose attributes are the node's values and whose child elements are its
 * children. Attributes flagged encrypt pass through IsEncryptionUtility with their own key, or
 * with IsApp.ISGUIDE when that key is empty.
 */
using EventLog = System.Diagnostics.EventLog;
using Registry = Microsoft.Win32.Registry;
using RegistryKey = Microsoft.Win32.RegistryKey;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.XPath;

namespace PelreBex
{
  public class IsOptions
  {
    private const string CLASS_NAME = "IsOptions";
    private string m_strName = string.Empty;
    /// <summary>
    /// Keys are attribute names under the default Hashtable comparer, so they are case-sensitive;
    /// because a key can appear once, the Add*Attribute methods return the existing entry for a
    /// repeated name rather than replacing it.
    /// </summary>
    private Hashtable m_hashOptions;
    /// <summary>
    /// Names need not be unique here because AddChild does no check; the GetChild overloads return
    /// the first match in list order.
    /// </summary>
    List<IsOptions> m_children;
    private string m_strCaption = string.Empty;
    /// <summary>
    /// Only stored and returned by Category; no loading or saving path in this class reads it.
    /// </summary>
    private EOptionCategory m_eCategory = EOptionCategory.Default;

    /// <summary>
    /// Appends a new, empty node to the end of the children, even when a child with the same name
    /// already exists. It returns null only if an exception was caught and reported.
    /// </summary>
    public IsOptions AddChild(string name, string caption)
    {
      IsOptions options = null;

      try
      {
        options = new IsOptions();
        m_children.Add(options);
        options.m_strCaption = caption;
        options.m_strName = name;
      }
      catch (System.Exception ex)
      {
        IsError e = new IsError(IsApp.m_evtLog, ex, 20, "IsApp.Isoptions.AddChild");
      }

      return options;
    }

    public EOptionCategory Category
    {
      get
      {
        return m_eCategory;
      }
      set
      {
        m_eCategory = value;
      }
    }
    /// <summary>
    /// Registers one empty string attribute for each XML attribute on the node, using the attribute
    /// name as both key and caption. The values are not read here; LoadFromNode fills them
    /// afterwards from the same element. A name equal to "guide", ignoring case, becomes an
    /// encrypted attribute keyed with IsApp.ISGUIDE.
    /// </summary>
    private void copyAttributes(XmlNode xmlAttributes)
    {
      // The enumerator is disposed in the finally block, the same cleanup that a foreach loop
      // performs.
      IEnumerator iterator = xmlAttributes.Attributes.GetEnumerator();
      try
      {
        while (iterator.MoveNext())
        {
          XmlAttribute xmlAttribute = (XmlAttribute)iterator.Current;
          if (string.Compare(xmlAttribute.Name, "guide", true) != 0)
          {
            AddStringAttribute(xmlAttribute.Name, xmlAttribute.Name, 0, EAttributeType.Default, "");
          }
          else
          {
            AddPasswordAttribute(xmlAttribute.Name, xmlAttribute.Name, 0, EAttributeType.Default, IsApp.ISGUIDE, string.Empty);
          }
        }
      }
      finally
      {
        IDisposable disposable = iterator as IDisposable;
        if (disposable != null)
        {
          disposable.Dispose();
        }
      }
    }
    /// <summary>
    /// Registers the attribute as a string (or fetches it if the name already exists) and marks it
    /// encrypted. Save, SaveToWriter, Load and LoadFromNode then convert its value with
    /// IsEncryptionUtility using strEncryptionKey. An existing attribute of the same name also
    /// receives the flag and the key.
    /// </summary>
    public OptionAttribute AddPasswordAttribute(string strName, string strCaption, int nCategory, EAttributeType eType, string strEncryptionKey, string strDefaultValue)
    {
      OptionAttribute attribute = AddStringAttribute(strName, strCaption, nCategory, eType, strDefaultValue);
      attribute.encryptionKey = strEncryptionKey;
      if (attribute != null)
      {
        attribute.encrypt = true;
      }
      return attribute;
    }
    /// <summary>
    /// When the name is already registered, the existing attribute is returned unchanged, and the
    /// caption, category and default of this call are ignored. dataType comes from the default's
    /// runtime type (System.String), and LoadFromNode compares it with IsApp.ConstTypeString to
    /// decide how to read the XML. With a null default, dataType stays unset and val becomes the
    /// empty string.
    /// </summary>
    public OptionAttribute AddStringAttribute(string strName, string strCaption, int nCategory, EAttributeType eType, string strDefaultValue)
    {
      OptionAttribute attribute = null;

      try
      {
        if (m_hashOptions.ContainsKey(strName))
        {
          return (OptionAttribute)m_hashOptions[strName];
        }

        attribute = new OptionAttribute();
        attribute.caption = strCaption;
        if (strDefaultValue != null)
        {
          attribute.dataType = strDefaultValue.GetType();
          attribute.val = strDefaultValue;
        }
        else
        {
          attribute.val = string.Empty;
        }
        attribute.attributeType = eType;
        attribute.name = strName;
        attribute.category = nCategory;
        m_hashOptions.Add(strName, attribute);
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 25, "IsApp.IsOptions.AddStringAttribute");
      }
      return attribute;
    }
    /// <summary>
    /// The default is boxed to get dataType System.Boolean, which LoadFromNode matches against
    /// IsApp.ConstTypeBool so it can read the value with GetNodeAttributeBool.
    /// </summary>
    public OptionAttribute AddBoolAttribute(string strName, string strCaption, int nCategory, EAttributeType eType, bool bDefaultValue)
    {
      OptionAttribute attribute = null;

      try
      {
        if (m_hashOptions.ContainsKey(strName))
        {
          return (OptionAttribute)m_hashOptions[strName];
        }

        attribute = new OptionAttribute();
        attribute.caption = strCaption;
        attribute.attributeType = eType;
        attribute.dataType = ((object)bDefaultValue).GetType();
        attribute.val = bDefaultValue;
        attribute.category = nCategory;
        m_hashOptions.Add(strName, attribute);
        attribute.name = strName;
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 30, "IsApp.IsOptions.AddBoolAttribute");
      }
      return attribute;
    }
    /// <summary>
    /// The default is boxed to get dataType System.Int32, which LoadFromNode matches against
    /// IsApp.ConstTypeInt; the XML value is then read with GetNodeAttributeInt.
    /// </summary>
    public OptionAttribute AddIntAttribute(string strName, string strCaption, int nCategory, EAttributeType eType, int nDefaultValue)
    {
      OptionAttribute attribute = null;

      try
      {
        if (m_hashOptions.ContainsKey(strName))
        {
          return (OptionAttribute)m_hashOptions[strName];
        }

        attribute = new OptionAttribute();
        attribute.dataType = ((object)nDefaultValue).GetType();
        attribute.category = nCategory;
        attribute.val = nDefaultValue;
        attribute.caption = strCaption;
        attribute.name = strName;
        m_hashOptions.Add(strName, attribute);
        attribute.attributeType = eType;
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 35, "IsApp.IsOptions.AddIntAttribute");
      }
      return attribute;
    }
    /// <summary>
    /// A missing key makes the Hashtable indexer return null, so unknown names are ignored without
    /// an error. No type check is made: an int attribute set to "5" holds a string, and the int
    /// overload of GetAttributeValue then takes its string-parsing branch.
    /// </summary>
    public void SetAttributeValue(string strName, object val)
    {
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[strName];
        if (attribute != null)
        {
          attribute.val = val;
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 40, "IsApp.IsOptions.SetAttributeValue");
      }
    }
    /// <summary>
    /// With create true, an unknown name is first registered as an empty string attribute, or as an
    /// encrypted one when the name is "guide" ignoring case, and then assigned. LoadFromNode's
    /// copyAttributes follows the same rule.
    /// </summary>
    public void SetAttributeValue(string attributeName, object val, bool create)
    {
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[attributeName];
        if (attribute == null)
        {
          if (create)
          {
            if (string.Compare(attributeName, "guide", true) != 0)
            {
              attribute = AddStringAttribute(attributeName, attributeName, 0, EAttributeType.Default, string.Empty);
            }
            else
            {
              attribute = AddPasswordAttribute(attributeName, attributeName, 0, EAttributeType.Default, IsApp.ISGUIDE, string.Empty);
            }
          }
        }

        if (attribute != null)
        {
          attribute.val = val;
        }
      }
      catch (System.Exception ex)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, ex, 40, "IsApp.IsOptions.SetAttributeValue");
      }
    }
    /// <summary>
    /// Returns the stored object as it is, or null when the name is unknown or its value is null.
    /// </summary>
    public object GetAttributeValue(string strName)
    {
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[strName];
        if (attribute != null && attribute.val != null)
        {
          return attribute.val;
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error getting attribute value", 45, "IsApp.IsOptions.GetAttributeValue");
      }
      return null;
    }
    /// <summary>
    /// bDefault is returned only for an unknown name or a null value; any other value goes through
    /// IsConvertUtility.ObjectToBool.
    /// </summary>
    public bool GetAttributeValue(string strName, bool bDefault)
    {
      bool bValue = bDefault;
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[strName];
        if (attribute != null)
        {
          if (attribute.val != null)
          {
            bValue = IsConvertUtility.ObjectToBool(attribute.val);
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error getting attribute value", 50, "IsApp.GetAttributeValue");
      }
      return bValue;
    }
    /// <summary>
    /// The conversion is chosen from the value's runtime type name. For example, the string "42" is
    /// converted with ObjectToInt and gives 42, and a boxed Int32 is also passed to ObjectToInt.
    /// Any other type is unboxed directly; if that throws, the error is reported and nDefault is
    /// returned.
    /// </summary>
    public int GetAttributeValue(string strName, int nDefault)
    {
      int nValue = nDefault;
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[strName];
        if (attribute != null)
        {
          if (attribute.val != null)
          {
            string valueType = Convert.ToString(attribute.val.GetType());
            if (string.Compare(valueType, "System.String", true) == 0)
            {
              nValue = IsConvertUtility.ObjectToInt(Convert.ToString(attribute.val));
            }
            else if (string.Compare(valueType, "System.Int32", true) == 0)
            {
              nValue = IsConvertUtility.ObjectToInt(attribute.val);
            }
            else
            {
              nValue = (int)attribute.val;
            }
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error getting attribute value", 55, "IsApp.GetAttributeValue");
      }
      return nValue;
    }
    /// <summary>
    /// The cast to string throws for a value of another type. That exception is caught, so strValue
    /// keeps strDefault.
    /// </summary>
    public string GetAttributeValue(string strName, string strDefault)
    {
      string strValue = strDefault;
      try
      {
        OptionAttribute attribute = (OptionAttribute)m_hashOptions[strName];

        if (attribute != null && attribute.val != null)
        {
          strValue = (string)attribute.val;
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error getting attribute value", 60, "IsApp.IsOptions.GetAttributeValue");
      }
      // A stored empty string is also replaced, so an attribute holding "" yields strDefault
      // rather than "".
      if (strValue == null || IsStringUtility.StringLength(strValue) <= 0)
      {
        strValue = strDefault;
      }
      return strValue;
    }

    /// <summary>
    /// Exposes the live table itself, so changes made through it affect this node and what it
    /// saves.
    /// </summary>
    public Hashtable Attributes
    {
      get
      {
        return m_hashOptions;
      }
    }

    /// <summary>
    /// Builds a new table holding only the attributes whose category equals nCategory. The table is
    /// keyed by attribute.name, which each Add*Attribute method sets to the same name it is stored
    /// under, so Add sees no duplicates.
    /// </summary>
    public Hashtable GetAttributes(int nCategory)
    {
      Hashtable options = new Hashtable();
      try
      {
        IDictionaryEnumerator iter = m_hashOptions.GetEnumerator();
        iter.Reset();
        while (iter.MoveNext())
        {
          OptionAttribute attribute = (OptionAttribute)iter.Value;
          if (attribute.category == nCategory)
          {
            options.Add(attribute.name, attribute);
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 65, "IsOptions.GetAttributes");
      }

      return options;
    }

    /// <summary>
    /// List.Remove removes only the first entry equal to child; the child's own subtree is not
    /// otherwise touched.
    /// </summary>
    public void RemoveChild(IsOptions child)
    {
      m_children.Remove(child);
    }

    /// <summary>
    /// Uses a case-sensitive string.Compare and returns the first child whose Name matches, or
    /// null.
    /// </summary>
    public IsOptions GetChild(string strName)
    {
      IsOptions options = null;
      try
      {
        foreach (IsOptions childOption in m_children)
        {
          if (string.Compare(childOption.Name, strName) == 0)
          {
            options = childOption;
            break;
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 70, ".IsOptions.GetChild");
      }
      return options;
    }

    /// <summary>
    /// Returns the first child with this name whose attribute converts to non-empty text.
    /// LoadFromNode uses it to test whether any same-named child already has a guide value.
    /// </summary>
    public IsOptions GetChild(string strName, string attribute)
    {
      try
      {
        foreach (IsOptions childOption in m_children)
        {
          if (childOption != null)
          {
            if (string.Compare(childOption.Name, strName) == 0)
            {
              object attrValue = childOption.GetAttributeValue(attribute);
              if (attrValue != null)
              {
                if (IsStringUtility.StringLength(Convert.ToString(attrValue)) > 0)
                {
                  return childOption;
                }
              }
            }
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 75, "IsApp.GetChild");
      }
      return null;
    }

    /// <summary>
    /// The comparison ignores case. A missing attribute converts to the empty string, so a val of
    /// "" matches a child that lacks the attribute.
    /// </summary>
    public IsOptions GetChild(string strName, string attribute, string val)
    {
      try
      {
        foreach (IsOptions childOption in m_children)
        {
          if (childOption != null)
          {
            if (string.Compare(childOption.Name, strName) == 0)
            {
              if (string.Compare(Convert.ToString(childOption.GetAttributeValue(attribute)), val, true) == 0)
              {
                return childOption;
              }
            }
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 80, "QlmLicenseLib.IsOptions.GetChild");
      }
      return null;
    }


    /// <summary>
    /// Returns the live list, so callers can add or remove children directly.
    /// </summary>
    public List<IsOptions> Children
    {
      get
      {
        return m_children;
      }
    }

    /// <summary>
    /// Both collections are created here, and every member that reads or adds to them relies on
    /// that.
    /// </summary>
    public IsOptions()
    {
      m_hashOptions = new Hashtable();
      m_children = new List<IsOptions>();
    }

    /// <summary>
    /// Every node builds the same key path,
    /// SOFTWARE\&lt;IsApp.MANUFACTURER_NAME&gt;\&lt;IsApp.PRODUCT_NAME&gt;, so attribute names
    /// across the whole tree share one set of registry values. Only names already registered in
    /// m_hashOptions are looked up.
    /// </summary>
    public virtual void Load()
    {
      // Nothing is read when IsApp.IsRunningWine() returns false.
      if (!IsApp.IsRunningWine())
      {
        return;
      }

      try
      {
        RegistryKey regKey = Registry.LocalMachine;
        string key = Path.Combine("SOFTWARE\\", IsApp.MANUFACTURER_NAME);
        key = Path.Combine(key, IsApp.PRODUCT_NAME);

        RegistryKey propKey;
        if ((propKey = IsSharedLib.IsRegistryWrapper.RegOpenKeyEx(regKey, key)) != null)
        {

          IDictionaryEnumerator iterator = m_hashOptions.GetEnumerator();
          iterator.Reset();
          while (iterator.MoveNext())
          {
            OptionAttribute attr = (OptionAttribute)iterator.Value;
            // A value that is absent from the registry leaves the attribute's current value, so
            // registered defaults survive.
            object value = IsSharedLib.IsRegistryWrapper.RegQueryValueEx(propKey, attr.name);
            if (value != null)
            {
              attr.val = value;
              if (attr.encrypt)
              {
                // The raw value is replaced by the decrypted text, which is read again as a string
                // because Decrypt takes text.
                string strValue = (string)IsSharedLib.IsRegistryWrapper.RegQueryValueString(propKey, attr.name);
                string encryptionKey = attr.encryptionKey;
                if (IsStringUtility.StringLength(encryptionKey) <= 0)
                {
                  encryptionKey = IsApp.ISGUIDE;
                }
                attr.val = IsEncryptionUtility.Decrypt(strValue, encryptionKey);
              }
            }
          }
          // Children are loaded only when the key could be opened, and each one reads the same
          // key.
          foreach (IsOptions option in m_children)
          {
            option.Load();
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 85, "QlmLicenseLib.IsOptions.Load");
        // After the error is reported it is rethrown, so callers of Load see the failure, unlike
        // Save, which swallows it.
        throw e;
      }
    }

    /// <summary>
    /// Writes only the named attribute of this node, whatever its attributeType, and does not
    /// recurse. The result is false only when IsRunningWine returns false or an exception is
    /// caught. It is true even when the key cannot be opened or the name is unknown.
    /// </summary>
    public virtual bool Save(string strAttribute)
    {
      bool bReturn = true;
      if (!IsApp.IsRunningWine())
      {
        return false;
      }

      try
      {
        RegistryKey regKey = Registry.LocalMachine;
        string key = Path.Combine("SOFTWARE\\", IsApp.MANUFACTURER_NAME);
        key = Path.Combine(key, IsApp.PRODUCT_NAME);

        RegistryKey propKey;
        if ((propKey = IsSharedLib.IsRegistryWrapper.RegOpenKeyEx(regKey, key, true)) != null)
        {
          OptionAttribute attr = (OptionAttribute)m_hashOptions[strAttribute];
          if (attr != null)
          {
            if (attr.encrypt)
            {
              string encryptionKey = attr.encryptionKey;
              if (IsStringUtility.StringLength(encryptionKey) <= 0)
              {
                encryptionKey = IsApp.ISGUIDE;
              }
              // The cast expects a string value; any other type throws here, and the method then
              // returns false.
              string strValue = IsEncryptionUtility.Encrypt((string)attr.val, encryptionKey);
              IsSharedLib.IsRegistryWrapper.RegWriteValue(propKey, attr.name, strValue);
            }
            else
            {
              IsSharedLib.IsRegistryWrapper.RegWriteValue(propKey, attr.name, attr.val);
            }
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 90, "QlmLicenseLib.IsOptions.Save");
        bReturn = false;
      }
      return bReturn;
    }

    /// <summary>
    /// Writes every attribute of type EAttributeType.Default, encrypting those flagged for it, and
    /// then saves each child under the same key. Errors are reported and not rethrown.
    /// </summary>
    public virtual void Save()
    {
      if (!IsApp.IsRunningWine())
      {
        return;
      }

      try
      {
        RegistryKey regKey = Registry.LocalMachine;
        string key = Path.Combine("SOFTWARE\\", IsApp.MANUFACTURER_NAME);
        key = Path.Combine(key, IsApp.PRODUCT_NAME);

        RegistryKey propKey;
        if ((propKey = IsSharedLib.IsRegistryWrapper.RegOpenKeyEx(regKey, key, true)) != null)
        {
          IDictionaryEnumerator iterator = m_hashOptions.GetEnumerator();
          iterator.Reset();
          while (iterator.MoveNext())
          {
            OptionAttribute attr = (OptionAttribute)iterator.Value;
            if (attr.attributeType == EAttributeType.Default)
            {
              if (attr.encrypt)
              {
                string encryptionKey = attr.encryptionKey;
                if (IsStringUtility.StringLength(encryptionKey) <= 0)
                {
                  encryptionKey = IsApp.ISGUIDE;
                }
                string strValue = IsEncryptionUtility.Encrypt((string)attr.val, encryptionKey);
                IsSharedLib.IsRegistryWrapper.RegWriteValue(propKey, attr.name, strValue);
              }
              else
              {
                IsSharedLib.IsRegistryWrapper.RegWriteValue(propKey, attr.name, attr.val);
              }
            }
          }
          foreach (IsOptions option in m_children)
          {
            option.Save();
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, 95, "QlmLicenseLib.IsOptions.Save");
      }
    }

    /// <summary>
    /// Opens the file read-only, and FileShare.ReadWrite lets other processes keep writing it. The
    /// method finds the first element anywhere in the document whose class attribute is "IsApp" and
    /// loads this tree from it. LoadFromNode reports its own errors without throwing, so bLoaded
    /// reflects only opening, parsing and the search.
    /// </summary>
    public virtual bool LoadFromFile(string strFileName)
    {
      bool bLoaded = false;
      try
      {
        IsLog.LogIt(IsApp.m_evtLog, string.Concat("Opening settings file=", strFileName), 125, "IsApp.LoadFromFile");

        // Reading file contents to file stream
        FileStream fileStream = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
        try
        {
          XmlDocument doc = new XmlDocument();
          // With no resolver, the document's DTDs and other external references are not fetched.
          doc.XmlResolver = null;

          // Reading contents of XML file from file stream
          doc.Load(fileStream);

          XmlNode xmlNode = null;
          // The leading // makes the XPath search the whole document, not just the children of the
          // root.
          xmlNode = doc.DocumentElement.SelectSingleNode("//*[@class='IsApp']");

          // Loading options from specified node. 
          LoadFromNode(doc, xmlNode);

          // setting operation completion to success
          bLoaded = true;
        }
        finally
        {
          // Closing file stream if it's not null
          if (fileStream != null)
          {
            fileStream.Dispose();
          }
        }
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error loading settings file=" + strFileName, 100, "IsApp.LoadFromFile");
        // The error is logged and rethrown; the outer finally still writes the closing log entry.
        throw e;
      }
      finally
      {
        IsLog.LogIt(IsApp.m_evtLog, string.Concat("Closed settings file=", strFileName), 125, "IsApp.LoadFromFile");
      }
      return bLoaded;
    }
    /// <summary>
    /// First copies this element's XML attributes into the registered attributes, choosing the
    /// reader from each attribute's dataType. Then, for each child element, it finds or creates the
    /// matching child node and recurses into it, so the option tree grows to mirror the file.
    /// </summary>
    public virtual void LoadFromNode(XmlDocument doc, XmlNode xmlNode)
    {
      string strGuide = "";
      IsOptions newOption = null;
      try
      {
        IDictionaryEnumerator iterator = Attributes.GetEnumerator();
        iterator.Reset();
        while (iterator.MoveNext())
        {
          OptionAttribute option = (OptionAttribute)iterator.Value;
          String dataType = Convert.ToString(option.dataType);
          if (string.Compare(dataType, IsApp.ConstTypeString) == 0)
          {
            // A missing or empty XML attribute keeps the current value, so registered string
            // defaults survive; only a null value becomes the empty string.
            string value = IsXmlUtility.GetNodeAttribute(xmlNode, option.name, "");
            if (IsStringUtility.StringLength(value) > 0)
            {
              option.val = value;
              if (option.encrypt)
              {
                string encryptionKey = option.encryptionKey;
                if (IsStringUtility.StringLength(encryptionKey) <= 0)
                {
                  encryptionKey = IsApp.ISGUIDE;
                }
                option.val = IsEncryptionUtility.Decrypt(Convert.ToString(option.val), encryptionKey);
              }
            }
            else if (option.val == null)
            {
              option.val = string.Empty;
            }
            continue;
          }
          if (string.Compare(dataType, IsApp.ConstTypeInt) == 0)
          {
            // Unlike strings, a missing int attribute is set to 0 (and a missing bool to false),
            // which overwrites the default given to AddIntAttribute or AddBoolAttribute.
            option.val = IsXmlUtility.GetNodeAttributeInt(xmlNode, option.name, 0);
            continue;
          }
          if (string.Compare(dataType, IsApp.ConstTypeBool) == 0)
          {
            option.val = IsXmlUtility.GetNodeAttributeBool(xmlNode, option.name, false);
            continue;
          }
        }

        IEnumerator childrenIterator = xmlNode.ChildNodes.GetEnumerator();
        try
        {
          while (childrenIterator.MoveNext())
          {
            XmlNode childNode = (XmlNode)childrenIterator.Current;
            // For example, take <Server guide="abc">. If some existing child named Server has a
            // non-empty guide, the child whose guide equals "abc" ignoring case is chosen, and a
            // new child is created when there is none. If no Server child has a guide, the first
            // Server child is reused.
            strGuide = IsXmlUtility.GetNodeAttribute(childNode, IsApp.ATTRIBUTE_GUIDE, string.Empty);

            newOption = GetChild(childNode.Name, IsApp.ATTRIBUTE_GUIDE);

            if (newOption == null)
            {
              newOption = GetChild(childNode.Name);
            }
            else
            {
              newOption = GetChild(childNode.Name, IsApp.ATTRIBUTE_GUIDE, strGuide);
            }

            if (newOption == null)
            {
              newOption = AddChild(childNode.Name, childNode.Name);
              if (newOption != null)
              {
                // A new child gets a string attribute for every XML attribute on the element, plus
                // IsApp.ATTRIBUTE_GUIDE defaulted to strGuide. AddStringAttribute returns the
                // existing entry if copyAttributes has already registered that name.
                newOption.copyAttributes(childNode);
                newOption.AddStringAttribute(IsApp.ATTRIBUTE_GUIDE, IsApp.ATTRIBUTE_GUIDE, 0, EAttributeType.Default, strGuide);
              }
            }
            // The recursive call fills the values that copyAttributes only registered, and it
            // continues into deeper elements.
            newOption.LoadFromNode(doc, childNode);
          }
        }
        finally
        {
          IDisposable disposable = childrenIterator as IDisposable;
          if (disposable != null)
          {
            disposable.Dispose();
          }
        }
      }
      catch (System.Exception e)
      {
        // Any exception ends this node's load, skipping its remaining children; it is reported and
        // not rethrown.
        IsError errorOut = new IsError(IsApp.m_evtLog, e);
      }
    }

    /// <summary>
    /// XmlTextWriter creates or overwrites the file. The method writes the XML declaration, a root
    /// element named IsApp.DOC_FILE, and then this node's attributes and children inside it. The
    /// result is true only when every write completes. The finally block flushes and closes the
    /// writer and logs the "Saved" message in both cases.
    /// </summary>
    public virtual bool SaveToFile(string strFileName)
    {
      bool bSaved = false;
      XmlTextWriter writer = null;
      try
      {
        IsLog.LogIt(IsApp.m_evtLog, string.Concat("About to save config file=", strFileName), 130, "IsApp.SaveToFile");
        writer = new XmlTextWriter(strFileName, Encoding.UTF8);
        writer.Formatting = Formatting.Indented;
        writer.Indentation = 4;

        // Starting to write the file.
        writer.WriteProcessingInstruction("xml", "version=\"1.0\" encoding=\"utf-8\"");
        writer.WriteStartElement(IsApp.DOC_FILE);
        SaveToWriter(writer);

        // Ending writing elements.
        writer.WriteEndElement();

        // Return that file saved succesfully.
        bSaved = true;
      }
      catch (System.Exception e)
      {
        IsError errorOut = new IsError(IsApp.m_evtLog, e, "Error saving settings file=" + strFileName, 140, "IsApp.SaveToFile");
      }
      finally
      {
        if (writer != null)
        {
          writer.Flush();
          writer.Close();
        }
        IsLog.LogIt(IsApp.m_evtLog, string.Concat("Saved config file=", strFileName), 135, "IsApp.SaveToFile");
      }

      return bSaved;
    }
    /// <summary>
    /// Writes this node's attributes before any child elements, because XmlWriter accepts
    /// attributes only before element content. Only attributes of type EAttributeType.Default with
    /// non-null values are written. Hashtable enumeration order is unspecified, so the attribute
    /// order in the file can vary.
    /// </summary>
    public virtual void SaveToWriter(XmlTextWriter xwriter)
    {
      string encryptValue;

      try
      {
        IDictionaryEnumerator iterator = m_hashOptions.GetEnumerator();
        iterator.Reset();
        while (iterator.MoveNext())
        {
          OptionAttribute option = (OptionAttribute)iterator.Value;
          // Each attribute is guarded on its own, so one that fails to convert or encrypt is
          // reported and the rest are still written.
          try
          {
            if (option.attributeType == EAttributeType.Default)
            {
              if (option.val != null)
              {
                if (option.encrypt)
                {
                  encryptValue = string.Empty;
                  if (option.val != null)
                  {
                    string encryptionKey = option.encryptionKey;
                    if (IsStringUtility.StringLength(encryptionKey) <= 0)
                    {
                      encryptionKey = IsApp.ISGUIDE;
                    }
                    // The encrypted text is written in place of the plain value; LoadFromNode
                    // decrypts it with the same key rule.
                    encryptValue = IsEncryptionUtility.Encrypt((string)option.val, encryptionKey);
                  }
                  xwriter.WriteAttributeString(option.name, encryptValue);
                  continue;
                }
                xwriter.WriteAttributeString(option.name, Convert.ToString(option.val));
              }
            }
          }
          catch (Exception exception)
          {
            IsError error2 = new IsError(IsApp.m_evtLog, exception, "IsOptions.SaveToWriter() name=" + option.name, 0x69, "QlmLicenseLib.IsOptions.SaveToWriter");
          }
        }
        foreach (IsOptions option2 in m_children)
        {
          try
          {
            // The child's Name becomes the element name, and LoadFromNode matches elements back to
            // children by that name, so it must be a valid XML name. If it is not, that child is
            // reported and skipped.
            xwriter.WriteStartElement(option2.Name);
            option2.SaveToWriter(xwriter);
            xwriter.WriteEndElement();
          }
          catch (System.Exception exception)
          {
            IsError errorChild = new IsError(IsApp.m_evtLog, exception, 110, "QlmLicenseLib.IsOptions.SaveToWriter");
          }
        }
      }
      catch (System.Exception exc)
      {
        IsError errorMain = new IsError(IsApp.m_evtLog, exc, 115, "QlmLicenseLib.IsOptions.SaveToWriter");
      }
    }


    /// <summary>
    /// Set only through AddChild, so the root node's caption stays the empty string.
    /// </summary>
    public string Caption
    {
      get
      {
        return m_strCaption;
      }
    }
    /// <summary>
    /// Used as the XML element name when saving and as the match key in GetChild.
    /// </summary>
    public string Name
    {
      get
      {
        return m_strName;
      }
    }
  }

}
