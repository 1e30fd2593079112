using System;
using System.IO;
using System.Diagnostics;

using Microsoft.Win32;


namespace Torvoza.Framework.Foundation.IO.Directory
{
	/// <summary>
	/// Cet objet sert a connaitre les path pour acceder aux differents fichiers dans le volume, pour soi et pour les autres utilisateurs. Voici les droits qu'ils ont relativement a leur environnement de travail :
	/// 
	/// Droits sur les répertoires :
	/// 
	/// Pour les sous répertoires de Documents dans Mon Profil : L'utilisateur a tous les droits.
	/// Pour les sous répertoires reliés à l'application dans les fichiers système (AppData) : L'utilisateur n'a pas les droits pour modifier cela.
	/// Pour les sous répertoires dans les répertoires partagés (AllUser): L'utilisateur n'a pas les droits pour modifier cela.
	/// Pour les sous-répertoires des applications, l'utilisateur y a les droits vu que c'est lui qui installe l'application.
	/// Pour les répertoires temporaires, l'utilisateur y a les droits.
	/// 
	/// </summary>
	public class TorvozaFiles
	{
		#region Const definition

		/// <summary>
		/// Tracing stays off unless this per-user registry value names a log file.
		/// </summary>
		private const string PathTraceKey	= @"HKEY_CURRENT_USER\Software\Torvoza\Debug\Trace";
		private const string TraceKey		= "VGIFiles";
		
		#endregion

		#region Data member
		/// <summary>
		/// Static, so one listener is shared by every instance; the first instance that finds a
		/// trace path fixes it for the process.
		/// </summary>
		private static  MultiListener traceListener = null;
		
		private TorvozaDirectories directories;
		#endregion
		
		private string stackFrame = "";

		public TorvozaFiles()
		{
			#region Init Debugging capability
			
			// The listener must exist before the directories object is built, because that object
			// keeps the reference it is given.
			InitTraceListener();
   
			#endregion

            directories = new TorvozaDirectories(traceListener);
		}

		#region Properties
		public bool Traceable
		{
			get{return (traceListener != null);}
		}

		public string StackFrame
		{
			get{return this.stackFrame;}
			set{this.stackFrame = value;}
		}
		#endregion

		#region Debug functions
		public void InitTraceListener()
		{
			#region Init Debugging capability
			
			// A missing key gives null and an empty value gives empty; both leave tracing off.
			string dataPath = (string) Registry.GetValue(TorvozaFiles.PathTraceKey, TorvozaFiles.TraceKey, string.Empty);
			
			if(!string.IsNullOrEmpty(dataPath))
			{
				if (traceListener == null)
				{
					try
					{
						traceListener = new MultiListener(dataPath);      				
					}
					catch //protect if trace system doesn't work
					{
					}
				}
			}

			#endregion
		}
		#endregion

		#region Methods for all users files
		/// <summary>
		/// Returns a path only; the file itself is neither created nor checked.
		/// </summary>
		public string GetAllUsersFile(string subFolder, string fileName)
		{
			// The directories object traces with this prefix, so it is copied over before each
			// folder lookup.
			directories.StackFrame = StackFrame;

			string directory = directories.GetAllUsersSubDirectory(subFolder);
			
			string fullPath = Path.Combine(directory, fileName);

			TraceFileAccess(fullPath);

			return fullPath;
		}

		public string GetAllUsersTemplateFile(string subFolder, string fileName)
		{
			directories.StackFrame = StackFrame;
            		
			string directory = directories.GetDataTemplatesSubDirectory(subFolder);

			string fullPath = Path.Combine(directory, fileName);

			return fullPath;
		}
		#endregion

		#region Methods for current user non roaming files
		public string GetLocalAppDataFile(string subFolder, string fileName)
		{
			directories.StackFrame = StackFrame;

			string directory = directories.GetLocalAppDataSubDirectory(subFolder);
			
			string fullPath = Path.Combine(directory, fileName);

			TraceFileAccess(fullPath);

			return fullPath;
		}
		#endregion

		#region Methods for current user roaming files
		public string GetAppDataFile(string subFolder, string fileName)
		{
			directories.StackFrame = StackFrame;

			string directory = directories.GetAppDataSubDirectory(subFolder);

			string fullPath = Path.Combine(directory, fileName);

			return fullPath;
		}
		#endregion

		#region Methods for application files
		public string GetPersonalFile(string subFolder, string fileName)
		{
			directories.StackFrame = StackFrame;

			string directory = directories.GetPersonalSubDirectory(subFolder);

			string fullPath = Path.Combine(directory, fileName);

			return fullPath;
		}
		#endregion

		#region Methods for temporary files
		public string GetTemporaryFile(string subFolder, string fileName)
		{
			directories.StackFrame = StackFrame;
            
			string directory = directories.GetTemporarySubDirectory(subFolder);

			string fullPath = Path.Combine(directory, fileName);

			TraceFileAccess(fullPath);

			return fullPath;
		}
		#endregion
		
		/// <summary>
		/// Copying a file onto itself is skipped by a case-insensitive path compare, which matches
		/// Windows file names.
		/// </summary>
		internal void Copy(string template, string strFilename)
		{
			directories.StackFrame = StackFrame;

			string strDirectory		 = Path.GetDirectoryName(strFilename);

			directories.CreateFolderIfNotPresent(strDirectory);

			if (!string.IsNullOrEmpty(template))
			{
				try
				{
					if (!template.Equals(strFilename, StringComparison.OrdinalIgnoreCase))
					{
						this.TraceFileCopy(template, strFilename);
						// File.Copy without overwrite fails when the target exists; that failure
						// is swallowed, so an existing file is kept.
						File.Copy(template, strFilename);
					}
				}
				catch
				{
					if (traceListener != null)
					{
						traceListener.WriteLine("Copy FAILED!");
					}
				}
			}
		}

		public void TraceFileCopy(string inputFile, string outputFile)
		{
			if (this.Traceable)
			{        
				string strInfo = StackFrame;
				strInfo += ",\"Copying " + inputFile +" to " + outputFile + "\"";
				traceListener.WriteLine(strInfo);
			}
		}

		public void TraceFileAccess(string file)
		{
			if (this.Traceable)
			{
				string strInfo = StackFrame;
				strInfo += ",\"Accessing file: " + file + "\"";

				traceListener.WriteLine(strInfo);
			}

		}

		public void TraceFolderAccess(string folder)
		{
			if (this.Traceable)
			{
				string strInfo = StackFrame;
				strInfo += ",\"Accessing folder: " + folder + "\"";

				traceListener.WriteLine(strInfo);
			}
		}
	}

	public class MultiListener : TextWriterTraceListener
	{
		string filename;

		public MultiListener(string filename)
		{
			this.filename = filename;
		}

		/// <summary>
		/// Each line opens the file in append mode and closes it again, so the log is never held
		/// open between writes and all write errors are ignored.
		/// </summary>
		public override void WriteLine(string line)
		{
			try
			{
				base.Writer = new StreamWriter(filename, true);
				try
				{
					base.WriteLine(line);      

					this.Flush();
				}
				finally
				{
					this.Close();
				}
			}
			catch
			{
			}
		}
	}
}
