/*
 * Works with the Windows registry through Microsoft.Win32: it keeps a table of value kinds with
 * display captions, splits full paths such as "HKEY_CURRENT_USER\Software\X" into a root key and a
 * subkey path, and copies, renames, searches and formats registry values. GetTopKey and the two
 * path splitters feed DeconstructKeyPath. GetParentKey, GetWritableKey and FindKey build on
 * DeconstructKeyPath, and RenameValue relies on GetWritableKey. The value-kind table is a static
 * field, so all instances share it, and the last constructor call that passes an array replaces it
 * for everyone.
 */
using System;
using System.Net.Mail;
using System.Resources;
using System.Security;
using System.Data;
using System.Diagnostics;
using Microsoft.Win32;
using System.Windows.Forms;

namespace PelreBex
{
	/******************************************************************************
	| IsRegistry
	|-------------------------------------------------------------------------------
	*/	
	public class IsRegistry
	{
		/****************************************************************************
		* Public Classes
		*****************************************************************************/
		/************************************************
		* DataType
		*-----------------------------------------------
		*/
		public class DataType
		{
			/// <summary>
			/// Holds the RegistryValueKind cast to int, as the parameterless constructor fills it.
			/// </summary>
			public int id;
			public string type;
			public string caption;

			public DataType (int _id, string _type, string _caption)
			{
				id = _id;
				type = _type;
				caption = _caption;
			}

			/// <summary>
			/// Returning the caption lets list controls that display items through ToString show
			/// the caption text.
			/// </summary>
			public override string ToString() 
			{
				return caption;
			}
		}


		/****************************************************************************
		* Private Class Variables 
		*****************************************************************************/	
		private const string strModule = "IsRegistry";
		/// <summary>
		/// Static, so one table is shared by every IsRegistry instance and by both lookup methods.
		/// </summary>
		private static DataType[] theDataTypes;


		/****************************************************************************
		* Constructors
		*****************************************************************************/	
		public IsRegistry(DataType[] _dataTypes)
		{
			// Replaces the shared table unconditionally, including for instances built earlier.
			theDataTypes = _dataTypes;
		}	
		public IsRegistry() 
		{

			// The defaults are filled only when no table exists yet, so a table set earlier
			// through the other constructor is kept.
			if (theDataTypes == null)
			{
				theDataTypes = new DataType[5];
				theDataTypes[0] = new DataType((int)RegistryValueKind.String, "System.String", "GenStr");
				theDataTypes[1] = new DataType((int)RegistryValueKind.ExpandString, "System.String", "GenExpString");
				theDataTypes[2] = new DataType((int)RegistryValueKind.Binary, "System.Byte[]", "GenBinary");
				theDataTypes[3] = new DataType((int)RegistryValueKind.DWord, "System.String", "GenDword");
				theDataTypes[4] = new DataType((int)RegistryValueKind.MultiString, "System.String[]", "GenMulString");
			}
		}

		/***************************************
		* GetDataTypes
		*--------------------------------------
		*/	
		public DataType[] GetDataTypes()
		{
			return theDataTypes;
		}	

		/****************************************
		* LookupDataTypeByCaption
		*---------------------------------------
		*/	
		public DataType LookupDataTypeByCaption(string strDataType)
		{
			try
			{
				// Compares captions case-insensitively and returns the first match, or null when
				// none matches. If the table is null, the exception goes to IsException.Process
				// and null is returned.
				for (int i = 0; i < theDataTypes.Length; i++)
				{
					if (string.Compare(theDataTypes[i].caption, strDataType, true) == 0)
					{
						return theDataTypes[i];
					}
				}
			}
			catch (Exception x)
			{
				IsException.Process("LookupDataTypeByCaption", x);
			}

			return null;
		}	


		/****************************************
		* LookupDataTypeByType
		*---------------------------------------
		*/	
		public DataType LookupDataTypeByType(string strDataType)
		{
			try
			{
				// Case-insensitive first match on the CLR type name. Several entries share
				// "System.String", so a lookup of that type returns the GenStr entry at index 0.
				for (int i = 0; i < theDataTypes.Length; i++)
				{
					if (string.Compare(theDataTypes[i].type, strDataType, true) == 0)
					{
						return theDataTypes[i];
					}
				}
			}
			catch (Exception x)
			{
				IsException.Process("LookupDataTypeByName", x);
			}

			return null;
		}	

	
		/**************************************
		* StripTopKeyFromKeyPath
		*------------------------------------
		*/		
		public static string StripTopKeyFromKeyPath(string strPath)
		{
			// For "HKEY_CURRENT_USER\Software\X" the first backslash is at 17, so "Software\X" is
			// returned.
			int iSlash = strPath.IndexOf(@"\");

			if (iSlash != -1) 
			{
				return strPath.Substring(iSlash+1);
			} 

			// With no backslash the whole input is returned, so "HKEY_USERS" yields "HKEY_USERS"
			// as the subkey.
			return strPath;
		}


		/**************************************
		* GetTopKeyFromKeyPath
		*------------------------------------
		*/		
		public static string GetTopKeyFromKeyPath(string strPath)
		{
			// For "HKEY_CURRENT_USER\Software\X" this returns "HKEY_CURRENT_USER".
			int iBackslash = strPath.IndexOf(@"\");		

			if (iBackslash != -1) 
			{
				return strPath.Substring(0, iBackslash);
			} 

			return strPath;
		}

		/**************************************
		* DeconstructKeyPath
		*--------------------------------------
		* This routine takes a path consisting of the following:
		* TopKey\SubKey1\SubKey2\....SubKeyN
		* 
		* and returns a RegistryKey (TopKey) and a the string: SubKey1\SubKey2\....SubKeyN
		*/		
		public static void DeconstructKeyPath(string strPath, ref RegistryKey key, ref string strSubkey) 
		{			
			// Both helpers split at the first backslash. A bare root name such as "HKEY_USERS"
			// ends up as both the top key and the subkey string.
			strSubkey = StripTopKeyFromKeyPath(strPath);
			string strTopKey = GetTopKeyFromKeyPath(strPath);

			/* Figure out which topkey the user requested
			*/
			key = GetTopKey(strTopKey);
		}	
	

		/*******************************************
		* GetTopKey
		*------------------------------------------
		*/	
		public static RegistryKey GetTopKey(string strTopKey)
		{
			// Names are matched case-insensitively. An unrecognised name returns null, and
			// DeconstructKeyPath passes that on to its callers.
			if (string.Compare(strTopKey, @"HKEY_LOCAL_MACHINE", true) == 0)
			{
				return Registry.LocalMachine;
			}
			else if (string.Compare(strTopKey, @"HKEY_CLASSES_ROOT", true) == 0)
			{
				return Registry.ClassesRoot;
			}
			else if (string.Compare(strTopKey, @"HKEY_CURRENT_CONFIG", true) == 0)
			{
				return Registry.CurrentConfig;
			}
			else if (string.Compare(strTopKey, @"HKEY_CURRENT_USER", true) == 0)
			{
				return Registry.CurrentUser;
			}
			else if (string.Compare(strTopKey, @"HKEY_DYN_DATA", true) == 0)
			{
				return Registry.PerformanceData;
			}
			else if (string.Compare(strTopKey, @"HKEY_USERS", true) == 0)
			{
				return Registry.Users;
			}

			return null;
		}


		/*******************************************
		* GetParentKey
		*------------------------------------------
		*/	
		public static RegistryKey GetParentKey(string strKey, bool bWritable)
		{
			// Assume that a key has the format "topkey\subkey". That is
			// it is a fully qualified path with its top level key first,
			// as returned when RegistryKey.Name is called.

			RegistryKey theParentKey = null;
			string strSubKey = "";

			// strKey must be a full path that starts with a root key name, as RegistryKey.Name
			// returns.
			DeconstructKeyPath(strKey, ref theParentKey, ref strSubKey);
			string strParentPath = Util.GetFilePathParent(strSubKey);
			RegistryKey theChildKey = null;

			try 
			{
				// An unknown root leaves theParentKey null. The resulting exception is swallowed
				// here, so the method returns null, as it also does when the path does not exist.
				theChildKey = theParentKey.OpenSubKey(strParentPath, bWritable);
			}
			catch
			{
			}
	
			return theChildKey;
		}


		/*******************************************
		* GetWritableKey
		*------------------------------------------
		*/	
		public static RegistryKey GetWritableKey(RegistryKey key)
		{
			// Assume that a key has the format "topkey\subkey". That is
			// it is a fully qualified path with its topmost key first, as returned when RegistryKey.Name is called.

			RegistryKey theParentKey = null;
			string strSubKey = "";

			// key.Name gives the full path, so the same key is reopened with write access.
			// Exceptions are not caught here and reach the caller.
			DeconstructKeyPath(key.Name, ref theParentKey, ref strSubKey);

			return theParentKey.OpenSubKey(strSubKey, true);
		}

		/*******************************************
		* RenameValue
		*------------------------------------------
		*/	
		static public bool RenameValue(RegistryKey key, string strNewName, string strOldName)
		{
			bool bResult = true;

			try 
			{
				// Get the data from the old value, unexpanded, and its kind.
				object theValue = key.GetValue(strOldName, null, RegistryValueOptions.DoNotExpandEnvironmentNames);
				// DoNotExpandEnvironmentNames keeps "%VAR%" text literal, so an ExpandString value
				// is copied unexpanded along with its kind.
				RegistryValueKind theKind = key.GetValueKind(strOldName);

				// Create an exact dublicate, but give it the new name.
				RegistryKey theParent = GetWritableKey(key);
				// The new value is written before the old one is deleted, so a failure in the
				// write leaves the original value in place.
				theParent.SetValue(strNewName, theValue, theKind);

				// Delete the old value.
				theParent.DeleteValue(strOldName);
			}
			catch
			{
				// Any exception from reading, reopening, writing or deleting turns into a false
				// result.
				bResult = false;
			}

			return bResult;
		}	


		/*******************************************
		* GetInfo
		*------------------------------------------
		*/	
		static public void GetInfo(object oKey, ref string strValue, ref string strType)
		{
			// A null object keeps the "String" default and is reported as REG_SZ, with strValue
			// left unchanged.
			strType = "String";

			if (oKey != null)
			{
				Type theType = oKey.GetType();
				strType = theType.Name;
			}

			// Types not handled below, such as Int64, keep their CLR name as strType and leave
			// strValue unchanged.
			if (string.Compare(strType, "Int32", true) == 0)
			{
				strType = "REG_DWORD";

				if (oKey != null)
				{
					// The number appears twice, so 16 becomes "[16] 16".
					strValue = string.Format("[{0}] {1}", oKey, oKey);
				}
			}
			else if (string.Compare(strType, "String", true) == 0)
			{
				strType = "REG_SZ";

				if (oKey != null)
				{
					strValue = oKey.ToString();
				}
			}
			else if (string.Compare(strType, "Byte[]", true) == 0)
			{
				strType = "REG_BINARY";

				if (oKey != null)
				{
					// Each byte becomes two lowercase hex digits appended to whatever strValue
					// already held, so {0x0A, 0xFF} adds "0aff".
					foreach (Byte b in (Byte[])oKey)
					{
						string strTmp = string.Format("{0:x2}", b);
						strValue = strValue + strTmp;
					}
				}
			}
			else if (string.Compare(strType, "String[]", true) == 0)
			{
				strType = "REG_MULTI_SZ";

				if (oKey != null)
				{
					// Each string is followed by a space, so {"a","b"} becomes "a b " with a
					// trailing space.
					foreach (string s in (string[])oKey)
					{
						strValue = strValue + s;
						strValue = strValue + " ";
					}
				}
			}

		}



		/*******************************************
		* CopyValues
		*------------------------------------------
		*/	
		static public bool CopyValues(RegistryKey keySrc, RegistryKey keyTgt)
		{
			// Only a null source returns false. A null target throws on the first SetValue.
			if (keySrc == null)
			{
				return false;
			}

			int theCountOfValues = keySrc.ValueCount;
			string[] theValueNames = keySrc.GetValueNames();

			for (int i = 0; i < theCountOfValues; i++)
			{
				string strName = theValueNames[i];
				// Each value keeps its exact kind and its unexpanded data.
				keyTgt.SetValue(strName, keySrc.GetValue(strName, null, RegistryValueOptions.DoNotExpandEnvironmentNames), keySrc.GetValueKind(strName));
			}

			return true;
		}

		/*******************************************
		* CopyKey
		*------------------------------------------
		*/	
		static public bool CopyKey(RegistryKey keyToCopy, RegistryKey keyParent, string strNewKeyName)
		{
			int theCountOfSubKeys = keyToCopy.SubKeyCount;
			string[] theSubKeys = keyToCopy.GetSubKeyNames();
			RegistryKey keyTarget = null;

			// CreateSubKey opens the key if it already exists, so values copied there overwrite
			// same-named ones.
			keyTarget = keyParent.CreateSubKey(strNewKeyName);

			if (keyTarget == null)
			{
				return false;
			}

			CopyValues(keyToCopy, keyTarget);

			for (int i = 0; i < theCountOfSubKeys; i++)
			{
				string strName = theSubKeys[i];

				try
				{
					RegistryKey keySubTmp = keyToCopy.OpenSubKey(strName);
					string strNewSubKeyName = Util.GetFilePathFilename(strName);
					// Recurses depth-first, so each child subtree is fully copied before the next
					// sibling starts.
					CopyKey(keySubTmp, keyTarget, strNewSubKeyName);
				}
				catch (Exception x)
				{
					// A failing child is reported through Alert.show and the loop continues. The
					// method still returns true.
					Alert.show("RegMsgExport" + IsException.GetExceptionString(x));
				}
			}

			return true;
		}


		/*******************************************
		* FindKey
		*------------------------------------------
		*/	
		static public RegistryKey FindKey(string strStartKey, string strNameToFind, string strValueToFind)
		{
			try
			{
				RegistryKey key = null;
				RegistryKey theParentKey = null;
				string strSubKey = string.Empty;
				DeconstructKeyPath(strStartKey, ref theParentKey, ref strSubKey);
				// The start key is opened read-only, and only its direct children are searched,
				// not deeper levels.
				key = theParentKey.OpenSubKey(strSubKey);
				string [] theSubKeys = key.GetSubKeyNames();

				int i = 0;

				while (i < theSubKeys.Length)
				{
					try
					{
						RegistryKey keyTest = key.OpenSubKey(theSubKeys[i]);

						if (keyTest != null)
						{
							// A non-string value makes the cast throw, and the handler below
							// reports it and moves to the next child. A missing value reads as
							// null, which matches only when strValueToFind is also null.
							if (string.Compare((string)(keyTest.GetValue(strNameToFind)), strValueToFind, true) == 0)
							{
								// found it
								return keyTest;
							}
						}
					}
					catch (Exception x)
					{
						IsException.Process("FindKey", x);
					}

					i++;
				}
			}
			catch (Exception x)
			{
				// Failures in opening the start key, such as an unknown root, end up here, and the
				// method returns null.
				IsException.Process("FindKey", x);
			}

			return null;
		}

	}
}
