/*
 * Wraps System.Management calls that read Windows Management Instrumentation data, and also
 * repairs the local WMI setup. An object is found in one of two ways: by scanning every instance
 * of a class for a matching property value, or by running a select query and keeping the first
 * hit. Typed getters then read single properties from that object, falling back to zero, false or
 * an empty string. The Write methods read the same way, but they also emit each value as an
 * attribute on the element open in a caller-supplied XmlTextWriter and append a text line to
 * CSystemInventory's output. Exceptions inside each method's try block are caught and reported
 * rather than rethrown.
 */
using System;
using System.IO;
using System.Resources;
using System.Windows.Forms;
using System.Xml;
using System.Security;
using System.Security.Principal;
using System.Diagnostics;
using System.ServiceProcess;
using System.Configuration.Install;
using System.Management;
using QlmLicenseLib;

namespace PelreBex
{
	/// <summary>
	/// Utility functions used to access Windows Management Instrumentation (WMI) information.
	/// </summary>
    public class IsWMIUtils
	{
		public const string INSTANCE_SEPARATOR = "__";
        private const string ThisRedistributableFile = "IsWMIUtils";

		/// <summary>
		/// Every member is static, so an instance carries no state.
		/// </summary>
		public IsWMIUtils()
		{
		}
        
        /// <summary>
        /// Enumerates every instance of strClass in strScope and returns the first whose
        /// strProperty, converted with ToString, equals strValue by ordinal, case-sensitive
        /// comparison, so "C:" does not match "c:". Returns null when nothing matches or when any
        /// step throws, such as a bad scope, an unknown class or a missing property, after
        /// reporting the error with all four arguments.
        /// </summary>
        public static ManagementObject GetManagementObject(string strScope, string strClass, string strProperty, string strValue)
		{
			try
			{
                foreach(ManagementObject mgmtObject in new ManagementClass(strScope, strClass, null).GetInstances())
				{   
					if(mgmtObject.Properties[strProperty].Value.ToString() == strValue)
					{
						return mgmtObject;
					}
				}
			}
            catch (Exception ex)
			{
                string msg = string.Format(fk.jew(20091), strScope, strClass, strProperty, strValue);
				QlmLicenseLib.ExceptionReport.ReportHandledException(ex, msg, 20, fk.jew(20284));
			}
            return null;
		}


		/// <summary>
		/// Retrieves first ManagementObject that matches the passed query.
		/// </summary>
		/// <param name="strClass">
		/// WMI Class that query will be performed on.
		/// </param>
		/// <param name="strQuery">
		/// WMI Query issued.
		/// </param>
        public static ManagementObject GetFirstManagementObject(string strScope, string strClass, string strQuery)
		{
            ManagementObjectSearcher objMgmtObjSearcher = null;
            ManagementScope objMgmtScope = null;
            SelectQuery objQuery;

			try
			{
                // This SelectQuery constructor takes a class name and a where condition, so
                // strQuery filters instances of strClass.
                objQuery = new SelectQuery(strClass, strQuery);
                objMgmtObjSearcher = new ManagementObjectSearcher();

                // An empty scope leaves the searcher on its default scope, while a non-empty one
                // is connected before assignment, so a connection failure lands in the catch. A
                // null scope throws on Length and also ends in the catch, returning null.
                if (strScope.Length > 0)
                {
                    objMgmtScope = new ManagementScope(strScope);
                    objMgmtScope.Connect();
                    objMgmtObjSearcher.Scope = objMgmtScope;
                }

                objMgmtObjSearcher.Query = objQuery;
                // The loop exits on the first result. An empty result set falls through to return
                // null.
                foreach (ManagementObject mgmtObject in objMgmtObjSearcher.Get())
                {
                    return mgmtObject;
                }
			}
            catch (Exception ex)
			{
                string errmsg = string.Format(fk.jew(20265), strScope, strClass, strQuery);

                QlmLicenseLib.ExceptionReport.ReportHandledException(ex, errmsg, 25, fk.jew(20336));
			}
            
            return null;
		}

        /// <summary>
        /// Unboxes strProperty as UInt16. A null object or null value yields 0. A value boxed as
        /// any other type, such as UInt32, makes the unboxing cast throw, which is reported and
        /// also yields 0, so 0 alone does not tell a read value from a failure.
        /// </summary>
        public static UInt16 GetUInt16Property(ManagementObject mgmtObject, string strProperty)
		{
			UInt16 uTemp = 0;

			try
			{
				if (mgmtObject != null)
				{
					object objValue = mgmtObject.Properties[strProperty].Value;
					if(objValue != null)
					{
						uTemp = (UInt16)objValue;
					}
				}
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(19497), strProperty);
                QlmLicenseLib.ExceptionReport.ReportHandledException(ex, msg, 30, fk.jew(19466));
			}
			return uTemp;
		}

        /// <summary>
        /// Follows the same pattern with UInt32. The boxed value must be exactly UInt32, or the
        /// cast throws and 0 is returned after reporting.
        /// </summary>
        public static UInt32 GetUInt32Property(ManagementObject mgmtObject, string strProperty)
		{
			UInt32 uTemp = 0;
			try
			{
				if(mgmtObject != null)
				{
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
					{
                        uTemp = (UInt32)objValue;
					}
				}
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(19577), strProperty);
                QlmLicenseLib.ExceptionReport.ReportHandledException(ex, msg, 35, fk.jew(19733));
			}
			return uTemp;
		}

        /// <summary>
        /// Returns String.Empty when the object or value is null, when the value is not a string,
        /// or when the property is missing, so the caller never receives null.
        /// </summary>
        public static string GetStringProperty(ManagementObject mgmtObject, string strProperty)
		{
			string strTemp = String.Empty;
			try
			{
				if(mgmtObject != null)
				{
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
					{
                        strTemp = (string)objValue;
					}
				}
			}
            catch(Exception ex)
			{
				string msg = String.Format(fk.jew(19778), strProperty);
				QlmLicenseLib.ExceptionReport.ReportHandledException(ex, msg, 40, fk.jew(16914));
				strTemp = String.Empty;
			}
			if(strTemp == null)
			{
				strTemp = String.Empty;
			}
			return strTemp;
		}

		/// <summary>
		/// Returns false both for a genuine false and for any null, missing or non-boolean value.
		/// </summary>
		public static bool GetBoolProperty(ManagementObject mgmtObject, string strProperty)
		{
			bool bTemp = false;
			try
			{
				if(mgmtObject != null)
				{
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
					{
						bTemp = (bool)objValue;
					}
				}
			}
            catch(Exception ex)
			{
                string msg = String.Format(fk.jew(23094), strProperty);
				QlmLicenseLib.ExceptionReport.ReportHandledException(ex, msg, 45, fk.jew(23081));
			}
			return bTemp;
		}

        /// <summary>
        /// Reads the property like GetStringProperty, then writes it as an attribute named after
        /// the property. The text line is appended even when mgmtObject is null, so that case logs
        /// an empty value without adding an attribute.
        /// </summary>
        public static string WriteStringProperty(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
			string strTemp = "";
			try
			{
                if (mgmtObject != null)
                {
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if (objValue != null)
                    {
                        strTemp = (string)objValue;
                    }
                    // Runs even when the value is null, so the attribute is still written, with an
                    // empty string.
                    xwriter.WriteAttributeString(strProperty, strTemp);
                }
				CSystemInventory.addToStringOutput(strProperty + ": " + strTemp, 50, fk.jew(23463));
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(23405), strProperty);
				// Errors go to the inventory text output rather than the exception report. The
				// return still holds any value read before the failure, such as a string read
				// successfully whose attribute write then threw.
				CSystemInventory.addErrorToStringOutput(ex, msg, 55, fk.jew(23463));
			}
			return strTemp;
		}
		/// <summary>
		/// Follows the same flow as WriteStringProperty. The attribute and the text line carry
		/// bool.ToString(), that is "True" or "False".
		/// </summary>
		public static bool WriteBoolProperty(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
			bool bTemp = false; 

			try
			{
                if (mgmtObject != null)
                {
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
                    {
                        bTemp = (bool)objValue;
                    }
                    xwriter.WriteAttributeString(strProperty, bTemp.ToString());
                }
				CSystemInventory.addToStringOutput(strProperty + ": " + bTemp.ToString(), 60, fk.jew(23956));
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(30902), strProperty);
				CSystemInventory.addErrorToStringOutput(ex, msg, 65, fk.jew(23956));
			}

			return bTemp;
		}

        /// <summary>
        /// Follows the same flow for UInt32, written with the default ToString, so 4096 becomes
        /// "4096" and a null value writes "0".
        /// </summary>
        public static UInt32 WriteUInt32Property(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
			UInt32 uintTemp = 0;

			try
			{
                if (mgmtObject != null)
                {
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
                    {
                        uintTemp = (UInt32)objValue;
                    }
                    xwriter.WriteAttributeString(strProperty, uintTemp.ToString());
                }
                CSystemInventory.addToStringOutput(strProperty + ": " + uintTemp.ToString(), 70, fk.jew(32261));
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(32383), strProperty);
				CSystemInventory.addErrorToStringOutput(ex, msg, 75, fk.jew(32261));
			}

			return uintTemp;
		}

        /// <summary>
        /// UInt16 counterpart of WriteUInt32Property, with the same null and failure handling.
        /// </summary>
        public static UInt16 WriteUInt16Property(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
			UInt16 uintTemp = 0;

			try
			{
                if (mgmtObject != null)
                {
                    object objValue = mgmtObject.Properties[strProperty].Value;
                    if(objValue != null)
                    {
                        uintTemp = (UInt16)objValue;
                    }
                    xwriter.WriteAttributeString(strProperty, uintTemp.ToString());
                }
                CSystemInventory.addToStringOutput(strProperty + ": " + uintTemp.ToString(), 80, fk.jew(32670));
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(32643), strProperty);
				CSystemInventory.addErrorToStringOutput(ex, msg, 85, fk.jew(32670));
			}

			return uintTemp;
		}

		/// <summary>
		/// Retrieves and returns value of index from the string array property.
		/// </summary>
		/// <param name="strProperty">
		/// WMI Class property that holds the string array of interest.
		/// </param>
		/// <param name="index">
		/// Zero based index number of string to be retrieved.
		/// </param>
        public static string GetValueOfArrayOfStringsProperty(ManagementObject mgmtObject, string strProperty, int index)
		{
            string strTemp = String.Empty;
            try
            {
                if (mgmtObject != null)
                {
                    // The property must hold an array, or this cast throws. An index outside the
                    // array, such as 3 for a two-element array, makes GetValue throw. Both cases
                    // are logged to the inventory output and return String.Empty.
                    System.Array arrTemp = (System.Array)mgmtObject.Properties[strProperty].Value;
                    if(arrTemp != null)
                    {
                        strTemp = (string)arrTemp.GetValue(index);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = String.Format(fk.jew(32733), strProperty);
                CSystemInventory.addErrorToStringOutput(ex, msg, 90, fk.jew(32116));
            }
            return strTemp;
		}

        /// <summary>
        /// Writes one attribute per array element, each named by formatting the property name, a
        /// fixed separator string and the zero-based index, and logs each name and value pair.
        /// Returns the raw array, or null when the object or value is null or when the cast fails.
        /// </summary>
        public static System.Array WriteArrayOfStringsProperty(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
            string strTemp = null;
			System.Array arrTemp = null;

			try
			{
                if (mgmtObject != null)
                {
                    arrTemp = (System.Array)mgmtObject.Properties[strProperty].Value;
                    if(arrTemp != null)
                    {
                        for (int iIndex = 0; iIndex < arrTemp.Length; iIndex++)
                        {
                            strTemp = (string)arrTemp.GetValue(iIndex);

                            string strProperty2 = String.Format(fk.jew(29364), strProperty, fk.jew(29414), iIndex);
                            xwriter.WriteAttributeString(strProperty2, strTemp);
                            CSystemInventory.addToStringOutput(strProperty2 + ": " + strTemp, 95, fk.jew(32065));
                        }
                    }
                }
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(29411), strProperty);
				// Attributes written before a failing element stay on the writer, and arrTemp was
				// assigned before the loop, so the array is still returned.
				CSystemInventory.addErrorToStringOutput(ex, msg, 100, fk.jew(32065));
			}

			return arrTemp;
		}

        /// <summary>
        /// UInt16 counterpart of WriteArrayOfStringsProperty. Each element must be boxed as UInt16,
        /// or the cast throws at that element and ends the loop.
        /// </summary>
        public static System.Array WriteArrayOfUInt16Property(XmlTextWriter xwriter, ManagementObject mgmtObject, string strProperty)
		{
            System.Array arrTemp = null;
            UInt16 uintTemp;

			try
			{
                if (mgmtObject != null)
                {
                    arrTemp = (System.Array)mgmtObject.Properties[strProperty].Value;
                    if(arrTemp != null)
                    {
                        for (int iIndex = 0; iIndex < arrTemp.Length; iIndex++)
                        {
                            uintTemp = (UInt16)arrTemp.GetValue(iIndex);

                            string strProperty2 = String.Format(fk.jew(29196), strProperty, fk.jew(29304), iIndex);
                            xwriter.WriteAttributeString(strProperty2, uintTemp.ToString());
                            CSystemInventory.addToStringOutput(strProperty2 + ": " + uintTemp.ToString(), 105, fk.jew(29201));
                        }
                    }
                }
			}
            catch (Exception ex)
			{
                string msg = String.Format(fk.jew(29637), strProperty);
				CSystemInventory.addErrorToStringOutput(ex, msg, 110, fk.jew(29201));
			}
			return arrTemp;
		}

        /// <summary>
        /// Returns true when the query runs and its first row yields two properties readable as
        /// strings. Returns false on any exception, after reporting it. A query with no rows also
        /// returns true, since the loop body never runs.
        /// </summary>
        public static bool ValidateWMI(string strSqlStatement)
		{
			bool bRet = true;
			try
			{
				//This will generate an error if WMI is corrupt
				foreach(ManagementObject mgmtObject in new ManagementObjectSearcher(new SelectQuery(strSqlStatement)).Get())
				{
                    string strTemp = (string)mgmtObject.Properties[fk.jew(30115)].Value;
                    strTemp = (string)mgmtObject.Properties[fk.jew(3748)].Value;
					// Only the first row is read; one answered row is enough for a true result.
					break;
				}
			}
			catch (Exception ex)
			{
                QlmLicenseLib.ExceptionReport.ReportHandledException(ex, fk.jew(434), 10, fk.jew(492));
				bRet = false;
			}

			return bRet;
		}

		//----------------------------------------------------------------------
		public static void RecompileWMI()
		{
			string strWindowsFolder;
          
			try
			{
                CSystemInventory.addToStringOutput(fk.jew(318), 15, fk.jew(302));

				// Every path below is built by appending fixed strings to
				// Environment.SystemDirectory, so it resolves against the running machine's system
				// folder.
				string strSystemFolder = Environment.SystemDirectory;
				File.Delete(strSystemFolder + fk.jew(1543));
				File.Delete(strSystemFolder + fk.jew(6941));
				// The service is stopped before the folder below is cleared. The finally block
				// restarts it however this try block ends.
				IsUtilFunctions.StopService(fk.jew(6913), 5000, 1000);

				strWindowsFolder = strSystemFolder + fk.jew(7950);

				IsUtilFunctions.fDeleteDirectory(strWindowsFolder + fk.jew(372), true);
				IsUtilFunctions.fDeleteFile(strWindowsFolder + fk.jew(8062));
				IsUtilFunctions.fDeleteFile(strWindowsFolder + fk.jew(366));
				IsUtilFunctions.fDeleteFile(strWindowsFolder + fk.jew(8033));
				IsUtilFunctions.fDeleteFile(strWindowsFolder + fk.jew(337));

				DirectoryInfo dirInfo = new System.IO.DirectoryInfo(strWindowsFolder);
				// Each of the three passes searches the folder and all its subfolders for one file
				// pattern and deletes every match. The first pass calls File.Delete directly, so a
				// locked or read-only match throws and jumps to the catch, skipping the later
				// passes and the recompile steps.
				FileInfo[] subFiles = dirInfo.GetFiles(fk.jew(344), SearchOption.AllDirectories);

				int iIndex;
            
				iIndex = 0;
				while(iIndex < subFiles.Length)
				{
					File.Delete(subFiles[iIndex].FullName);
					iIndex++;
				}
            
				subFiles = dirInfo.GetFiles(fk.jew(8029), SearchOption.AllDirectories);

				iIndex = 0;
				while(iIndex < subFiles.Length)
				{
					IsUtilFunctions.fDeleteFile(subFiles[iIndex].FullName);
					iIndex++;
				}
            
				subFiles = dirInfo.GetFiles(fk.jew(8009), SearchOption.AllDirectories);

				iIndex = 0;
				while(iIndex < subFiles.Length)
				{
					IsUtilFunctions.fDeleteFile(subFiles[iIndex].FullName);
					iIndex++;
				}

				#region Recompile Microsoft files.
				// Runs five executables from the folder, each with the same argument string, in
				// this order and only after all deletions have finished.
				IsUtilFunctions.StartProcess(strWindowsFolder + fk.jew(4545), fk.jew(10699), true, ProcessWindowStyle.Normal);
				IsUtilFunctions.StartProcess(strWindowsFolder + fk.jew(10589), fk.jew(10699), true, ProcessWindowStyle.Normal);
				IsUtilFunctions.StartProcess(strWindowsFolder + fk.jew(11957), fk.jew(10699), true, ProcessWindowStyle.Normal);
				IsUtilFunctions.StartProcess(strWindowsFolder + fk.jew(10533), fk.jew(10699), true, ProcessWindowStyle.Normal);
				IsUtilFunctions.StartProcess(strWindowsFolder + fk.jew(10522), fk.jew(10699), true, ProcessWindowStyle.Normal);
				#endregion
			}
			catch (Exception ex)
			{
                // Any failure is reported here. Nothing is restored, so files already deleted stay
                // deleted.
                QlmLicenseLib.ExceptionReport.ReportHandledException(ex, fk.jew(11951), 5, fk.jew(302));
			}
            finally
            {
                // Runs on success and on failure alike, including when the try block failed before
                // the service was stopped. An exception thrown here is not caught by this method.
                IsUtilFunctions.StartService(fk.jew(6913), 5000, 1000);
            }
		}
	}
}
