/*
 * Queries WMI Win32_NetworkAdapter objects, keeps a filtered queue of them in a cache, and turns
 * that queue into one semicolon-separated string of distinct MAC addresses. GetMACAddresses calls
 * GetNetworkAdapters without forcing, so the WMI query runs only when the cache is null or empty,
 * while a forced call rebuilds it. Filtering asks WMIGetNetConnectionStatus for each adapter's
 * status code, taken from DevState, NetConnectionStatus or, on Win9x, the NDIS media info, and
 * IsConnected maps that code to a yes or no. Errors are logged through IsApp rather than thrown.
 */
using System;
using System.Management;
using System.Net.NetworkInformation;
using System.Collections;

namespace PelreBex {

	/// <summary>
	/// A helper class for detecting MAC addresses on a computer.  
	/// </summary>
	public class IsMAC{
		private const string CLASSNAME = "IsMAC";

		//-------------------------------
		// WQL statement for retrieving the network adapters
		private string mfQuery = "SELECT * FROM Win32_NetworkAdapter";

		//-------------------------------
		// cache for queue of MAC
		private Queue mfdatCache;

		//-----------------------------------------
		public Queue GetNetworkAdapters(bool bForce){
			// The cached queue is reused unless it is null, empty or bForce is true, so an empty
			// result triggers a new query on every call.
			if (mfdatCache == null || mfdatCache.Count == 0 || bForce == true) {
				try{
					ManagementObjectSearcher searcher = new ManagementObjectSearcher(mfQuery);
					if ( mfdatCache == null ) {
						mfdatCache = new Queue();
					}
					else {
						// Clearing instead of replacing keeps the same Queue instance that earlier
						// callers may hold, and it is refilled in place.
						mfdatCache.Clear();
					}
					foreach (ManagementObject mgmtObject in searcher.Get()) {
						string mfstrDescr = (string)mgmtObject["Description"];
						string strDeviceID = (string)mgmtObject["DeviceID"];
						bool bValid = false;
						ushort uConnectionStatus = IsMAC.WMIGetNetConnectionStatus(mgmtObject);
						if ( ! IsConnected(uConnectionStatus) ) {
							bValid = true;
						}
						if ( strDeviceID != null && strDeviceID.IndexOf(@"PCI\")!=-1 ) {
							bValid = true; 
						}
						// An adapter is kept when IsConnected returns false for its status code or
						// when its DeviceID contains PCI\; the two tests are independent, so
						// either one is enough.
						if ( bValid ) {
							IsApp.Info(String.Format("Found a valid MAC address for {0} : {1}", mfstrDescr, strDeviceID), 365, CLASSNAME); 
							mfdatCache.Enqueue(mgmtObject);
						}
					}
				}
				catch ( Exception ex ) {
					// If the query fails midway, the queue keeps the adapters already added; if it
					// fails before the queue is created, null is returned.
					IsApp.Error(ex, 370, CLASSNAME); 
				}
			}
			return mfdatCache;
		}
		//-----------------------------------------
		public string GetMACAddresses(){
			string result = string.Empty;
			try{
				Queue adapters = GetNetworkAdapters(false);
				// Keyed by the MAC string itself, so a repeat is found by ContainsKey and the
				// output comes out in Comparer.Default order; adapters reporting B, A, B give
				// "A;B" with one duplicate logged.
				SortedList hashMacs = new SortedList(Comparer.Default, adapters.Count); // avoid duplicates here...
				IEnumerator enumAdapters = adapters.GetEnumerator();
				enumAdapters.Reset();
				while (enumAdapters.MoveNext()) {
					ManagementObject mgmtObject = (ManagementObject)enumAdapters.Current;
					try{
						string strID = Convert.ToString(mgmtObject["Product"]);
						//MS MP cause exception here...
						string strMAC = Convert.ToString(mgmtObject["MacAddress"]);
						// Convert.ToString turns a missing MacAddress into an empty string, so
						// such adapters take the skip branch instead of throwing.
						if ( strMAC.Length > 0 ) {
							if ( hashMacs.ContainsKey(strMAC) == false ) {
								hashMacs.Add(strMAC, strMAC);
							}
							else {
								// duplicates...
								IsApp.Info(String.Concat("Duplicate MAC address: ", strMAC), 395, CLASSNAME); 
							}
						}
						else {
							IsApp.Info(String.Concat("Skipped adding to the list of MAC Addresses: ", strID), 400, CLASSNAME); 
						}
					}
					catch ( Exception ex ) {
						// One failing adapter is logged here and the loop moves on to the next.
						IsApp.Error(ex, 405, CLASSNAME); 
					}
				}
				for (int i = 0; i < hashMacs.Count; i++) {
					if ( i > 0 ) {
						result = String.Concat(result, ";");
					}
					result = String.Concat(result, (string)hashMacs.GetByIndex(i));
				}
			}
			catch ( Exception ex ) {
				// Also catches a null adapter queue from GetNetworkAdapters, which leaves result
				// empty.
				IsApp.m_evtLog.writeEntry(ex, 420, CLASSNAME); 
			}
			return result;
		}
		//-----------------------------------------
		private bool IsConnected(uint uConnectionStatus) {
			// disconnected, hardware not present, disabled, malfunction and media disconnected
			// are not connected; all other states are
			if ( uConnectionStatus == IsMAC.NET_CONNECTION_STATUS_DISCONNECTED || uConnectionStatus == IsMAC.NET_CONNECTION_STATUS_HW_NOT_PRESENT ) {
				return false;
			}
			else if ( uConnectionStatus == IsMAC.NET_CONNECTION_STATUS_HW_DISABLED ) {
				return false;
			}
			else if ( uConnectionStatus == IsMAC.NET_CONNECTION_STATUS_HW_MALFUNCTION ) {
				return false;
			}
			else if ( uConnectionStatus == IsMAC.NET_CONNECTION_STATUS_MEDIA_DISCONNECTED ) {
				return false;
			}

			// Any other code, including 2 (connected) and 3 (disconnecting), counts as connected.
			return true;
		}
		//-----------------------------------------
		public static ushort WMIGetNetConnectionStatus(ManagementObject mgmtObject) {
			// Stays 0, which IsConnected reads as disconnected, when no branch sets it or a read
			// throws.
			ushort result = 0;
			string strDescr = (string)mgmtObject["Description"];
			try{
				// DevState = 22 : net's disabled
				if ( Convert.ToUInt32(mgmtObject["DevState"]) == 22 ) { // Low Power + Disabled
					// Returns before the status log at the end, so disabled adapters are not
					// logged by this method.
					return IsMAC.NET_CONNECTION_STATUS_HW_DISABLED; // 5
				}
				else if ( IsApp.GetOSVersion() >= 502 ) {
					// win2k3 and later...
					result = (ushort)mgmtObject["NetConnectionStatus"];
				}
				else if ( ! IsApp.GetIsWin9x() ) {
					// win2k and later ...
					result = (ushort)mgmtObject["NetConnectionStatus"];
				}
				else {
					// win9x -- use NdisMedia ...
					ManagementObject ndisMedia = IsApp.WMIGetNamedWMIObject(IsAppWMIManagement.WMI_NS_MSNDIS, IsAppWMIManagement.WMI_CLASSNAME_NDIS_LAN_MEDIA_INFO, 
						"InstanceName", strDescr);
					// With no matching NDIS object the result stays 0.
					if ( ndisMedia != null ) {
						bool bContextPresent = (bool)ndisMedia["Context_Present"];
						uint uConnectionStatus = (uint)ndisMedia["Media_Connect_State"];
						// Connected only when the context is present and the state equals the
						// plugged-in value 0; anything else maps to 0.
						if ( bContextPresent && uConnectionStatus == IsMAC.NDIS_MEDIA_CONNECT_STATUS_PLUGGED_IN ) {
							result = IsMAC.NET_CONNECTION_STATUS_CONNECTED;
						}
						else {
							result = IsMAC.NET_CONNECTION_STATUS_DISCONNECTED;
						}
					}
				}
			}
			catch ( Exception ex ) {
				IsApp.m_evtLog.writeEntry(ex, "Failed to read the net connection status", 310, CLASSNAME); 
			}
			// Logged for every status that reaches this point, including after a caught error.
			IsApp.m_evtLog.writeEntry(String.Format("{0} Net Connection Status = {1}", strDescr, result), 315, CLASSNAME); 
			return result;
		}
		//===============================
		// MEMBERS
		//===============================
		public const int NET_CONNECTION_STATUS_DISCONNECTED = (0);
		public const int NET_CONNECTION_STATUS_CONNECTED = (2);
		public const int NET_CONNECTION_STATUS_DISCONNECTING = (3);
		public const int NET_CONNECTION_STATUS_HW_NOT_PRESENT = (4);
		public const int NET_CONNECTION_STATUS_HW_DISABLED = (5);
		public const int NET_CONNECTION_STATUS_HW_MALFUNCTION = (6);
		public const int NET_CONNECTION_STATUS_MEDIA_DISCONNECTED = (7);
		
		// for win9x...
		public const int NDIS_MEDIA_CONNECT_STATUS_PLUGGED_IN = 0;
		public const int NDIS_MEDIA_CONNECT_STATUS_UNPLUGGED = 1;

	}
}
