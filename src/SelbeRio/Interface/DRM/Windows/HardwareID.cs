/*
 * Builds a Windows hardware identifier by running wmic for several device properties and joining
 * the Base64-encoded results.
 */
using System;
using System.Diagnostics;
using System.Collections.Generic;
using System.IO;
using System.Text;
using UnityEngine;
using SelbeRio.Interface.DRM.Helpers;

namespace SelbeRio.Interface.DRM.Windows {
	public class HardwareID : IPlatformID 
	{
		public HardwareID()
		{
			
		}
		
		public string getID()
		{
			string id = string.Empty;
			// The CPU, disk and video values are each followed by a semicolon; the memory value
			// has none and is followed directly by the UUID.
			id += getWMIInfo("CPU","Name") + ";";
			id += getWMIInfo("DiskDrive","SerialNumber") + ";";
			id += getWMIInfo("path Win32_VideoController","Name") + ";";
			id += getWMIInfo("MemoryChip","Capacity");
			id += getWMIInfo("csproduct","UUID");
			return id;
		}
		
		private string getWMIInfo(string devName,string propName)
		{
			string retVal = string.Empty;
			
			string WMIPath = Environment.GetFolderPath(System.Environment.SpecialFolder.System);
			Process WMIProc = Process.Start(new ProcessStartInfo(Path.Combine(WMIPath, "wbem\\wmic.exe")) {
				CreateNoWindow = true,
				Arguments = devName +" GET " + propName,
				UseShellExecute = false,
				WindowStyle = ProcessWindowStyle.Hidden,
				RedirectStandardOutput = true
			});
			
			WMIProc.WaitForExit();
			
			string line;
			List<string> lines = new List<string>();
			while((line = WMIProc.StandardOutput.ReadLine()) != null) 
			{
				// Blank lines and the header line that starts with the property name are dropped;
				// each remaining value is Base64-encoded, and several rows, such as two disks, are
				// joined with commas.
				if(!string.IsNullOrEmpty(line.Trim()) && !line.Trim().StartsWith(propName))
				{
					lines.Add(Base64Encode(line.Trim()));
				}
				
			}
			
			retVal = string.Join(",",lines.ToArray());
			
			
			return retVal;
		}        
		
		
		/// <summary>
		/// Base64 output contains no commas or semicolons, so encoded values cannot mix with the
		/// separators used in getID.
		/// </summary>
		private string Base64Encode(string plainText) {
			var plainTextBytes = System.Text.Encoding.UTF8.GetBytes(plainText);
			return System.Convert.ToBase64String(plainTextBytes);
		}
		
		
		public CodeAuthType getAuthType()
		{
			return CodeAuthType.HW_ID;
		}
	}
}
