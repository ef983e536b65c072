/*
 * Collects serial numbers from every file with the exact extension ".psn" in the relative
 * "SerialNumbers" folder into one sorted list with no repeats. Static helpers read and write such
 * a list through the IO class's decrypt and encrypt calls. The List getter rebuilds the list from
 * disk on each read, so every access repeats the folder scan, and a file that fails to load adds
 * nothing. SetupFileID pairs a device type name with a firmware version and defines when two such
 * pairs match.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using AuxiliaryLibrary.Tools;
using System.Windows.Forms;

namespace DataNetBase.Production
{
	/// <summary>
	/// Represents one table of serial number (~ serial number range) in serial numbers files 
	/// </summary>
	public class SerialNumberCoordinator
	{
		public const string k_DirPath = "SerialNumbers";
		public const string k_FileExtention = ".psn";

		private List<string> m_List;

		public SerialNumberCoordinator()
		{
			loadExistFiles();
		}

		public List<string> List
		{
			get
			{
				// Reloads on every get, so files added or removed since construction show up, but
				// all of them are read and decrypted again each time.
				loadExistFiles();

				return m_List;
			}
		}

		private void loadExistFiles()
		{
			
			m_List = new List<string>();

			if (Directory.Exists("SerialNumbers"))
			{
				String[] files = Directory.GetFiles("SerialNumbers");
				FileInfo fi;
				foreach (String file in files)
				{
					fi = new FileInfo(file);
					// The comparison is ordinal and case-sensitive, so a file ending in ".PSN" is
					// ignored.
					if (fi.Extension.Equals(".psn"))
					{
						try
						{
							m_List.AddRange(LoadListFromFile(file));
						}
						catch { }
					}

				}
				// Runs only when the folder exists; a missing folder leaves the list empty.
				deleteDuplicates();
			}
		}

		private void deleteDuplicates()
		{
			// Sorting puts equal entries next to each other, so one pass over neighbours removes
			// every repeat: ["b","a","b"] sorts to ["a","b","b"] and ends as ["a","b"]. An empty
			// list skips the loop because Count - 1 is -1.
			m_List.Sort();

			int i = 0;

			while (i < (m_List.Count - 1))
			{
				if (m_List[i] == m_List[i + 1])
				{
					// i is not advanced after a removal, because the next entry has moved into
					// position i+1 and may be another copy.
					m_List.RemoveAt(i);
				}
				else
				{
					i++;
				}
			} 
		}

		public static String FileDialogFilter()
		{
			// Yields SerialNumbers\*.psn|*.psn, where the part before the bar is the text shown in
			// the dialog and the part after it is the pattern.
			return k_DirPath + "\\*" + k_FileExtention + "|*" + k_FileExtention;
		}

		/// <summary>
		/// Returns an empty list when opening or decrypting the file throws, so a failed read looks
		/// the same as an empty file.
		/// </summary>
		public static List<String> LoadListFromFile(String i_FilePath)
		{
			List<String> snList = new List<string>();

			try
			{
				IO io = new IO(i_FilePath);
				snList = io.DecryptAndDeserialize<List<String>>();
			}
			catch { }

			return snList;
		}

		/// <summary>
		/// True only when the encrypt-and-serialize call returned without throwing; any exception
		/// is swallowed and gives false.
		/// </summary>
		public static Boolean SaveListToFile(String i_FilePath, List<String> i_List)
		{
			Boolean isSaved = false;
			try
			{
				IO io = new IO(i_FilePath);
				io.EncryptAndSerialize<List<String>>(i_List);

				isSaved = true;
			}
			catch { }

			 return isSaved;
		}
	}


	[Serializable]
	public class SetupFileID : IEquatable<SetupFileID>
	{
		public SetupFileID(System.Version fwVersion, string deviceTypeName)
		{
			FirmwareVersion = fwVersion;
			DeviceTypeName = deviceTypeName;			
		}

		public string DeviceTypeName { get; protected set; }
		public System.Version FirmwareVersion { get; protected set; }

		public override string ToString()
		{
			return this.DeviceTypeName + Environment.NewLine + this.FirmwareVersion.ToString() + Environment.NewLine;
		}

		public bool Equals(SetupFileID other)
		{
			// When this name contains "MF-LT-4x3", that text is removed from this name, and both
			// "MF-LTS-4x3" and "MK-LTS-4x3" are removed from the other name. So "MF-LT-4x3" and
			// "MK-LTS-4x3" with the same firmware version count as equal.
			if (DeviceTypeName.Contains("MF-LT-4x3"))
			{
				return FirmwareVersion == other.FirmwareVersion &&
					DeviceTypeName.Replace("MF-LT-4x3", "") == other.DeviceTypeName.Replace("MF-LTS-4x3", "").Replace("MK-LTS-4x3", "");
			}

			// Otherwise names must match exactly, and the Version == operator compares versions by
			// value.
			return DeviceTypeName == other.DeviceTypeName &&
				FirmwareVersion == other.FirmwareVersion;
		}

	}
}
