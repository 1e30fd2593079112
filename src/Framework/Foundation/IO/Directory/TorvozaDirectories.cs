/*
 * Works out the per-machine, roaming, local, documents and temp folders. The first four end in a
 * company folder name read from the machine registry, with a built-in fallback. The constructor
 * runs Init once; Init applies optional per-user registry overrides to the roaming and local
 * roots, stores every path in fields, and creates all of them except the per-machine one. The
 * sub-directory methods join a subfolder onto those stored roots. The static properties instead
 * read the shared install folder from the registry each time they are accessed.
 */
using System;
using System.IO;
using System.Diagnostics;

using Microsoft.Win32;	//needed to set the path to the common files

namespace Torvoza.Framework.Foundation.IO.Directory
{
	/// <summary>
	/// TorvozaDirectories class helps you find any directory on a Windows Computer when creating Torvoza Applications
	/// </summary>
	
	public class TorvozaDirectories
	{
		#region Const definition
		//Section names
		private const string VGISharedFolderSectionName			= "HKEY_LOCAL_MACHINE\\SOFTWARE\\Torvoza\\Shared Folder";
		private const string VGIFolderSectionName				= "HKEY_LOCAL_MACHINE\\SOFTWARE\\Torvoza";

		//Key names
		private const string VGISharedFolderKeyName				= "Application";
		private const string VGISharedBinFolder					= "Bin";
        private const string VGISharedAppFolder                 = "Apps";
		private const string TemplatesDataSubFolder				= "Templates";
		private const string InstallDirKeyName					= "InstallDir";
		private const string AppDataCompanyKeyName				= "AppDataCompanyName";
		private const string PersonalCompanyKeyName				= "PersonalCompanyName";
		private const string DefaultAppDataCompanyName			= "Torvoza";
		private const string DefaultPersonalCompanyName			= "Torvoza"; 

		//Override folders
		private const string lpctszOverrideRootFolder			= "HKEY_CURRENT_USER\\SOFTWARE\\Torvoza";
		private const string lpctszOverrideRoaming				= "VGIFolder_OverrideRoaming";
		private const string lpctszOverrideLocal				= "VGIFolder_OverrideLocal";
		#endregion

        #region Data members
		/// <summary>
		/// Optional sink for folder-creation traces. While it is null, CreateFolderIfNotPresent
		/// writes nothing.
		/// </summary>
		private   TextWriterTraceListener	traceListener	= null;

		/// <summary>
		/// Only Init sets these five roots, once, from the constructor. The properties return them
		/// unchanged.
		/// </summary>
		private string strAllUsersDirectory			= null;
		private string strLocalAppDataDirectory		= null;
		private string strAppDataDirectory			= null;
		private string strPersonalDirectory			= null;
		private string strTempDirectory				= null;
		#endregion

		/// <summary>
		/// Text placed at the start of every trace line. TorvozaFiles copies its own StackFrame
		/// here before each call. When empty, a tick-count prefix is used instead.
		/// </summary>
		private string stackFrame = "";

		#region Construction
		public TorvozaDirectories()
		{
			Init();
		}

		public TorvozaDirectories(TextWriterTraceListener traceListener)
		{
			this.traceListener = traceListener;

			Init();
		}
		#endregion

		#region Properties

		/// <summary>
		/// This is not cached, and it is read again on every access. If the key exists but the
		/// value is missing, the empty default comes back. If the key itself is absent,
		/// Registry.GetValue returns null instead.
		/// </summary>
		public static string CommonFilesDirectory
		{
			get
			{
				//Query in registry what is the Volume's installation folder 

				//Gets the shared folder where Bin & Apps folder are for installation
				return (string)Registry.GetValue(VGISharedFolderSectionName, VGISharedFolderKeyName, string.Empty);
			}
		}

        /// <summary>
        /// With an empty CommonFilesDirectory, Path.Combine gives just "Apps". With C:\Shared it
        /// gives C:\Shared\Apps.
        /// </summary>
        public static string SharedApplicationDirectory
        {
            get
            {
                string strDirectory = Path.Combine(CommonFilesDirectory, TorvozaDirectories.VGISharedAppFolder);
                return strDirectory;
            }
        }

        public static string SharedBinaryDirectory
        {
            get
            {
                string strDirectory = Path.Combine(CommonFilesDirectory, TorvozaDirectories.VGISharedBinFolder);
                return strDirectory;
            }
        }

		public string AllUsersDirectory
		{
			get
			{
				return strAllUsersDirectory;
			}
		}
		
		public string AppDataDirectory
		{
			get
			{
				return strAppDataDirectory;
			}
		}

		public string LocalAppDataDirectory
		{
			get
			{
				return strLocalAppDataDirectory;
			}
		}

		public string DocumentDirectory
		{
			get
			{
				return strPersonalDirectory;
			}
		}

		public string TempDirectory
		{
			get
			{
				return strTempDirectory;
			}
		}

		public string StackFrame
		{
			get{return this.stackFrame;}
			set{this.stackFrame = value;}
		}
		#endregion

		#region Methode

		public string GetAllUsersSubDirectory(string subFolder)
		{
			return Path.Combine(strAllUsersDirectory, subFolder);
		}

		/// <summary>
		/// Only joins paths and creates nothing. For example, subFolder "GNSS" gives
		/// &lt;CommonApplicationData&gt;\&lt;company&gt;\Templates\GNSS.
		/// </summary>
		public string GetDataTemplatesSubDirectory(string subFolder)
		{
			return Path.Combine(GetAllUsersSubDirectory(TemplatesDataSubFolder), subFolder);
		}

		/// <summary>
		/// Creation errors are swallowed inside CreateFolderIfNotPresent, so the returned path may
		/// not exist.
		/// </summary>
		public string GetAppDataSubDirectory(string subFolder)
		{
			string strDirectory = Path.Combine(this.strAppDataDirectory, subFolder);

			this.CreateFolderIfNotPresent(strDirectory);

			return strDirectory;
		}

		public string GetLocalAppDataSubDirectory(string subFolder)
		{
			string strDirectory = Path.Combine(this.strLocalAppDataDirectory, subFolder);

			CreateFolderIfNotPresent(strDirectory);			
			return strDirectory;
		}

		public string GetPersonalSubDirectory(string subFolder)
		{
			string strDirectory = Path.Combine(this.strPersonalDirectory, subFolder);

			CreateFolderIfNotPresent(strDirectory);			
			return strDirectory;
		}

		public string GetTemporarySubDirectory(string subFolder)
		{
			string strDirectory =  Path.Combine(this.strTempDirectory, subFolder);

			CreateFolderIfNotPresent(strDirectory);
			
			return strDirectory;
		}
		
		/// <summary>
		/// Never lets an exception out. A failed check or creation is caught and, when a listener
		/// is set, traced. Directory.CreateDirectory also creates any missing parent folders.
		/// </summary>
		public void CreateFolderIfNotPresent(string strFolder)
		{
			string strInfo = StackFrame;

			if (string.IsNullOrEmpty(strInfo))
			{
				// With ticks 12345 and folder C:\X, the traced line reads 12345,,,"Creating
				// folder: C:\X".
				strInfo = System.DateTime.Now.Ticks.ToString() + ",,";
			}

			try
			{
				if (!System.IO.Directory.Exists(strFolder))
				{
					//Trace arguments used due to the fact that the files need these directories before they can write to the trace servder
					if (traceListener != null)
					{
						// The attempt is traced before creation. If CreateDirectory then throws,
						// the failure text is appended to this same string, so the failure line
						// repeats the folder name.
						strInfo += ",\"Creating folder: " + strFolder + "\"";      
						traceListener.WriteLine(strInfo);
					}				
				
					System.IO.Directory.CreateDirectory(strFolder);
				}
			}
			catch
			{
				if (traceListener != null)
				{
					strInfo += ",\"Create folder FAILED!\"";
					traceListener.WriteLine(strInfo);
				}
			}
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Returns empty on any exception. A missing per-user key makes GetValue return null, which
		/// Init treats the same as empty.
		/// </summary>
		private string GetFolderOverride(string strFolder)
		{
			try
			{
				return (string)Registry.GetValue(TorvozaDirectories.lpctszOverrideRootFolder, strFolder, string.Empty);
			}
			catch
			{
			}

			return string.Empty;
		}

		/// <summary>
		/// The overrides replace the roaming and local roots before the company name is appended.
		/// An override therefore names the parent of the company folder, not the final folder.
		/// </summary>
		private void Init()
		{
			string strAllUsersData	= Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
			string strUserAppData	= Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
			string strLocalAppData	= Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);

			//Read overrides from HKEY_CURRENT_USER\SOFTWARE\Torvoza
			string strRoamingDir	= GetFolderOverride(lpctszOverrideRoaming);
			string strLocalDir		= GetFolderOverride(lpctszOverrideLocal);

			//Apply the overrides only is not empty
			if (!string.IsNullOrEmpty(strRoamingDir))
			{
				strUserAppData = strRoamingDir;
			}

			if (!string.IsNullOrEmpty(strLocalDir))
			{
				strLocalAppData = strLocalDir;
			}

			string strMyDocuments	= Environment.GetFolderPath(Environment.SpecialFolder.Personal);
			strTempDirectory		= Path.GetTempPath();

			// The app-data and documents company names are read separately, so the documents
			// folder name can differ from the other three. Each falls back to its default when the
			// value or key is missing.
			string strCompanyName	= (string)Registry.GetValue(VGISharedFolderSectionName, AppDataCompanyKeyName, string.Empty);

			if (string.IsNullOrEmpty(strCompanyName))
			{
				strCompanyName = DefaultAppDataCompanyName;
			}

			strAllUsersDirectory	= Path.Combine(strAllUsersData, strCompanyName);
			strAppDataDirectory		= Path.Combine(strUserAppData,  strCompanyName);
			strLocalAppDataDirectory= Path.Combine(strLocalAppData, strCompanyName);

			strCompanyName	        = (string)Registry.GetValue(VGISharedFolderSectionName, PersonalCompanyKeyName, string.Empty);

			if (string.IsNullOrEmpty(strCompanyName))
			{
				strCompanyName = DefaultPersonalCompanyName;
			}
			strPersonalDirectory	= Path.Combine(strMyDocuments,  strCompanyName);

			// The per-machine folder is the only root that Init does not create.
			CreateFolderIfNotPresent(strTempDirectory);
			CreateFolderIfNotPresent(strLocalAppDataDirectory);
			CreateFolderIfNotPresent(strPersonalDirectory);
			CreateFolderIfNotPresent(strAppDataDirectory);
        }
		#endregion
	}
}
