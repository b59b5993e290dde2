/*
 * Static helpers read, write and delete Windows registry values. Each one first checks the
 * readable or writeable switch in IsUtil, and when that switch is off it returns a default without
 * touching the registry. Overloads that take a top key and a subkey path open the subkey and hand
 * it to the overload that takes an open key, so both kinds share one read or write path. Failures
 * are caught and logged through IsDebug with a number per call site and exception type instead of
 * being thrown, so callers see null, an empty string or their own default. The Convert methods
 * turn registry values into display strings and back.
 */
using Microsoft.Win32;
using System;
using System.Globalization;

namespace PelreBex
{
    public class IsRegistryKey
    {
        private const string className = "IsRegistryKey";
        private const string m_strExceptionSeparator = "&#";

        public IsRegistryKey()
        {
        }

        /// <summary>
        /// Opens the subkey writable and delegates to the open-key overload. A missing subkey gives
        /// null from OpenSubKey and nothing is written, so this never creates keys. Exceptions from
        /// opening are not caught here.
        /// </summary>
        public static void SetValue(RegistryKey topkey, string subkey, string name, object keyValue)
        {
            if (!IsUtil.Registry_IsWriteable())
                return;
            RegistryKey objKey = topkey.OpenSubKey(subkey, true);
            if (objKey != null)
                IsRegistryKey.SetValue(objKey, name, keyValue);
        }

        /// <summary>
        /// Writes the value under name on a key that is already open and writable. A null value
        /// writes nothing. Values whose runtime type is Int32 go through Convert.ToInt32 first, and
        /// every other value is passed as it is, so RegistryKey infers the registry type from the
        /// CLR type.
        /// </summary>
        public static void SetValue(RegistryKey key, string name, object keyValue)
        {
            if (!IsUtil.Registry_IsWriteable())
                return;
            try
            {
                if (keyValue != null)
                {
                    string strType = keyValue.GetType().Name;
                    if (IsStringUtil.eqNoCaseTrim((object)strType, (object)"Int32"))
                        key.SetValue(name, (object)Convert.ToInt32(keyValue));
                    else
                        key.SetValue(name, keyValue);
                }
            }
            catch (ArgumentNullException ex)
            {
                // Each exception type logs with its own number, 5 through 30, so the log shows
                // which failure occurred. The final catch-all keeps any other failure from
                // escaping.
                IsDebug.LogException((Exception)ex, "Could not set value of registry key " + key.Name + name, 5, m_strExceptionSeparator);
            }
            catch (ArgumentException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not set value of registry key " + key.Name + name, 10, m_strExceptionSeparator);
            }
            catch (ObjectDisposedException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not set value of registry key " + key.Name + name, 15, m_strExceptionSeparator);
            }
            catch (UnauthorizedAccessException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not set value of registry key " + key.Name + name, 20, m_strExceptionSeparator);
            }
            catch (System.Security.SecurityException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not set value of registry key " + key.Name + name, 25, m_strExceptionSeparator);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not set value of registry key " + key.Name + name, 30, m_strExceptionSeparator);
            }
        }

        /// <summary>
        /// Opens the subkey read-only. Returns null when reading is switched off, when the subkey
        /// does not exist, or when opening throws. The caller owns the returned key.
        /// </summary>
        public static RegistryKey GetKey(RegistryKey topkey, string subkey)
        {
            if (!IsUtil.Registry_IsReadable())
                return (RegistryKey)null;
            try
            {
                return topkey.OpenSubKey(subkey, false);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not find key " + subkey, 120, m_strExceptionSeparator);
            }
            return (RegistryKey)null;
        }

        /// <summary>
        /// Opens the subkey read-only and then delegates to the open-key overload. A missing subkey
        /// or any exception gives null.
        /// </summary>
        public static object GetValue(RegistryKey topkey, string subkey, string name)
        {
            if (!IsUtil.Registry_IsReadable())
                return (object)null;
            try
            {
                RegistryKey registryKey = topkey.OpenSubKey(subkey, false);
                if (registryKey != null)
                    return IsRegistryKey.GetValue(registryKey, name);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get key value for " + subkey + name, 35, m_strExceptionSeparator);
            }
            return (object)null;
        }

        /// <summary>
        /// Returns the raw boxed value, or null when the name is absent or the read fails. obj
        /// starts as null, so after a caught exception the method still returns null.
        /// </summary>
        public static object GetValue(RegistryKey key, string name)
        {
            object obj = (object)null;
            if (!IsUtil.Registry_IsReadable())
                return (object)null;
            try
            {
                obj = key.GetValue(name);
            }
            catch (ArgumentException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not get key value for ", 40, "!!!");
            }
            catch (ObjectDisposedException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not get key value for ", 45, "!!!");
            }
            catch (System.Security.SecurityException ex)
            {
                IsDebug.LogException((Exception)ex, "Could not get key value for ", 50, "!!!");
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get key value for ", 55, "!!!");
            }
            return obj;
        }

        /// <summary>
        /// Goes through GetKey, which already returns null on failure, so a missing subkey gives
        /// string.Empty rather than null.
        /// </summary>
        public static string GetStringValue(RegistryKey topkey, string subkey, string name)
        {
            if (!IsUtil.Registry_IsReadable())
                return string.Empty;
            try
            {
                RegistryKey key = IsRegistryKey.GetKey(topkey, subkey);
                if (key != null)
                    return IsRegistryKey.GetStringValue(key, name);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get string value for " + topkey.Name + subkey + name, 60, "!");
            }
            return string.Empty;
        }

        public static string GetStringValue(RegistryKey key, string name)
        {
            string str = string.Empty;
            if (!IsUtil.Registry_IsReadable())
                return string.Empty;
            try
            {
                // A stored value that is not a string makes this cast throw InvalidCastException.
                // The exception is caught and str stays empty, so a DWORD value reads as an empty
                // string.
                str = (string)IsRegistryKey.GetValue(key, name);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get string value for " + key.Name + name, 65, m_strExceptionSeparator);
            }
            if (str == null)
                str = string.Empty;
            return str;
        }

        public static int GetIntValue(RegistryKey topkey, string subkey, string name, int nDefault)
        {
            if (!IsUtil.Registry_IsReadable())
                return nDefault;
            try
            {
                RegistryKey key = IsRegistryKey.GetKey(topkey, subkey);
                if (key != null)
                    return IsRegistryKey.GetIntValue(key, name, nDefault);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get int value for " + topkey.Name + subkey + name, 70, m_strExceptionSeparator);
            }
            return nDefault;
        }

        /// <summary>
        /// num starts at nDefault, so a failed read or a failed cast returns the default.
        /// </summary>
        public static int GetIntValue(RegistryKey key, string name, int nDefault)
        {
            int num = nDefault;
            if (!IsUtil.Registry_IsReadable())
                return nDefault;
            try
            {
                object registryKeyValue = IsRegistryKey.GetValue(key, name);
                // The unboxing cast succeeds only for a stored Int32. A string or any other type
                // throws InvalidCastException, which is logged, and num stays nDefault. For
                // example, a REG_SZ value "5" returns the default, not 5.
                num = registryKeyValue != null ? (int)registryKeyValue : nDefault;
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get int value for ", 75, "!!!");
            }
            return num;
        }

        /// <summary>
        /// Uses a default of 0, so callers cannot tell a missing value from a stored 0.
        /// </summary>
        public static int GetIntValue(RegistryKey key, string name)
        {
            return IsRegistryKey.GetIntValue(key, name, 0);
        }

        public static bool GetBoolValue(RegistryKey topkey, string subkey, string name, bool bDefault)
        {
            if (!IsUtil.Registry_IsReadable())
                return bDefault;
            try
            {
                RegistryKey key = IsRegistryKey.GetKey(topkey, subkey);
                if (key != null)
                    return IsRegistryKey.GetBoolValue(key, name, bDefault);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get string value for " + topkey.Name + subkey + name, 80, "!");
            }
            return bDefault;
        }

        /// <summary>
        /// Unlike GetIntValue, this leaves the conversion to IsObjectUtil.ObjectToBool. A missing
        /// value keeps bDefault.
        /// </summary>
        public static bool GetBoolValue(RegistryKey key, string name, bool bDefault)
        {
            bool bDefault1 = bDefault;
            if (!IsUtil.Registry_IsReadable())
                return bDefault;
            try
            {
                object registryKeyValue = IsRegistryKey.GetValue(key, name);
                if (registryKeyValue != null)
                    bDefault1 = IsObjectUtil.ObjectToBool(registryKeyValue);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not get string value for " + key.Name + name, 85, m_strExceptionSeparator);
            }
            return bDefault1;
        }

        /// <summary>
        /// Deletes the named value, not the key, from a subkey opened writable. A missing subkey
        /// does nothing. A missing value makes DeleteValue throw, and the exception is logged here.
        /// </summary>
        public static void Delete(RegistryKey topkey, string subkey, string name)
        {
            if (!IsUtil.Registry_IsWriteable())
                return;
            try
            {
                RegistryKey objKey = topkey.OpenSubKey(subkey, true);
                if (objKey != null)
                    objKey.DeleteValue(name);
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not delete registry key value.", 90, "!");
            }
        }

        /// <summary>
        /// Builds a display string by checking the value's runtime type name. For Int32 it puts 0x
        /// in front of the value's text, string arrays are joined by ConvertMultiStringToString,
        /// and byte arrays go through ConvertBinaryToString. Null and every other type give an
        /// empty string.
        /// </summary>
        public static string ConvertToString(object oValue)
        {
            string str1 = string.Empty;
            string str2 = "NULL";
            try
            {
                if (oValue != null)
                    str2 = oValue.GetType().Name;
                if (IsStringUtil.eqNoCaseTrim((object)str2, (object)"Int32"))
                {
                    str2 = "REG_DWORD";
                    if (oValue != null)
                        str1 = "0x" + oValue;
                }
                else if (IsStringUtil.eqNoCaseTrim((object)str2, (object)"NULL"))
                {
                    str2 = "REG_NONE";
                    if (oValue != null)
                        str1 = oValue.ToString();
                }
                else if (IsStringUtil.eqNoCaseTrim((object)str2, (object)"string[]"))
                {
                    // The Type.Name of a string array is String[], and it matches here because the
                    // comparison ignores case.
                    str2 = "REG_MULTI_SZ";
                    str1 = IsRegistryKey.ConvertMultiStringToString(oValue);
                }
                else if (IsStringUtil.eqNoCaseTrim((object)str2, (object)"Byte[]"))
                {
                    str2 = "REG_BINARY";
                    str1 = IsRegistryKey.ConvertBinaryToString(oValue);
                }
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not build key string.", 95, m_strExceptionSeparator);
            }
            return str1;
        }

        /// <summary>
        /// Appends each byte as 0x followed by uppercase hex, with no padding or separator, so {
        /// 10, 255 } gives 0xA0xFF. Input that is not a byte array fails, is logged, and yields an
        /// empty string.
        /// </summary>
        public static string ConvertBinaryToString(object oValue)
        {
            string result = string.Empty;
            try
            {
                byte[] byteArray = (byte[])oValue;
                int Length = byteArray.Length;
                for (int startIndex = 0; startIndex < Length; startIndex++)
                {
                    string byteData = "0x" + Convert.ToString(byteArray[startIndex], 16).ToUpper();
                    result = result + byteData;
                }
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not convert binary value to string.", 100);
            }
            return result;
        }

        /// <summary>
        /// Parses pairs of hex digits that have no prefix, so "0AFF" gives { 0x0A, 0xFF }. Fewer
        /// than two characters returns null, and a null string throws before the try. The array is
        /// sized to Length / 2 up front. With an odd length such as "ABC", 0xAB is stored, then
        /// Substring(2, 2) throws and is logged, and the partly filled array is returned.
        /// </summary>
        public static byte[] ConvertStringToBinary(string strValue)
        {
            int Length = strValue.Length;
            if (Length < 2)
                return (byte[])null;
            byte[] numArray1 = new byte[Length / 2];
            try
            {
                int index1 = 0;
                int index2 = 0;
                while (index1 < Length)
                {
                    int value = int.Parse(strValue.Substring(index1, 2), NumberStyles.AllowHexSpecifier);
                    numArray1[index2] = Convert.ToByte(value);
                    index1 += 2;
                    index2++;
                }
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not convert binary value to string.", 105);
            }
            return numArray1;
        }

        /// <summary>
        /// Writes each element followed by a newline, so { "a", "b" } gives "a\nb\n". A null
        /// element adds only the newline. Input that is not an array fails, is logged, and returns
        /// an empty string.
        /// </summary>
        public static string ConvertMultiStringToString(object oValue)
        {
            string str = string.Empty;
            try
            {
                System.Array numArray = (System.Array)oValue;
                for (int index = 0; index < numArray.Length; index++)
                {
                    object item = IsObjectUtil.GetArrayValue(numArray, index);
                    str = str + (item == null ? null : item.ToString());
                    str = str + "\n";
                }
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not convert binary value to string.", 110);
            }
            return str;
        }

        /// <summary>
        /// Splits text in the format that ConvertMultiStringToString produces, making two passes.
        /// The first pass counts newlines to size the array, and the second cuts out the text
        /// before each newline. Only segments that end with a newline are stored, so "a\nb" gives {
        /// "a" }. An empty segment leaves its slot null, so "a\n\nb\n" gives { "a", null, "b" }.
        /// Null input returns null.
        /// </summary>
        public static object ConvertStringToMultiString(string strValue)
        {
            object obj = (object)null;
            try
            {
                int index2 = 0;
                int index1 = 0;
                // Moving index2 past each match stops IndexOf from finding the same newline again.
                while ((index2 = strValue.IndexOf("\n", index2)) != -1)
                {
                    ++index1;
                    ++index2;
                }
                System.Array instance = System.Array.CreateInstance(typeof(string), index1);
                index1 = 0;
                int startIndex1 = 0;
                index2 = 0;
                while ((index2 = strValue.IndexOf("\n", index2)) != -1)
                {
                    string str = strValue.Substring(startIndex1, index2 - startIndex1);
                    index2 += IsStringUtil.Length("\n");
                    startIndex1 = index2;
                    if (IsStringUtil.Length(str) > 0)
                        instance.SetValue((object)str, index1);
                    ++index1;
                }
                obj = (object)instance;
            }
            catch (Exception ex)
            {
                IsDebug.LogException(ex, "Could not convert string to binary.", 115);
            }
            return obj;
        }
    }
}
