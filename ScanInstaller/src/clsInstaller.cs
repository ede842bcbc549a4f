/*
 * Installs or removes a SharePoint solution package by running stsadm.exe, then patches or
 * unpatches each init.js in the immediate subfolders of the WSS layouts folder. Exec opens the log
 * first, because every later step writes through the shared StreamWriter sw via WriteToLog. It
 * then reads the command line into sAction, finds the WSS root in the registry and runs stsadm
 * commands in a fixed order, waiting for each one. Install adds, deploys and runs pending admin
 * jobs, then writes a marker file; any other action retracts, runs jobs and deletes. Last, it
 * appends a script block to each init.js or cuts that block out.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

namespace ScanInstaller
{
	class clsInstaller
	{
		/// <summary>
		/// Log writer shared by all methods; it is null until Exec opens it, so calling WriteToLog
		/// earlier throws.
		/// </summary>
		StreamWriter sw;

		static void Main(string[] args)
		{
			clsInstaller inst = new clsInstaller();
			inst.Exec();
		}

		/// <summary>
		/// Waiting matters for stsadm, because each step depends on the one before it having
		/// finished.
		/// </summary>
		void ExecuteCommand(string sCommand, string sArgs, bool waitForExit)
		{
			WriteToLog("ExecuteCommand: " + sCommand + "; " + sArgs);

			Process p = new Process();
			p.StartInfo.FileName = sCommand;
			p.StartInfo.Arguments = sArgs;
			p.Start();

			if (waitForExit)
				p.WaitForExit();
		}

		void Exec()
		{
			try
			{
				// This sits outside the main try, so if the log can't be opened the finally block,
				// which closes sw, is never reached.
				this.sw = new StreamWriter(@"c:\LorlevoScanInstaller.log", false);
			}
			catch
			{
				throw new ArgumentException("Log file 'c:\\LorlevoScanInstaller.log'can't be created");
			}

			try
			{
				SetArguments();
				
                string sWSSRoot;
				try
				{
                    // When the key is missing, OpenSubKey returns null and the chained call
                    // throws, which the catch below turns into the setup error. Example:
                    // "C:\Program Files\...\12" becomes "C:\Program Files\...\12\".
                    sWSSRoot = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Shared Tools\Web Server Extensions\12.0").GetValue("Location").ToString();
					if (!sWSSRoot.EndsWith("\\"))
						sWSSRoot +="\\";
				}
				catch
				{
					WriteToLog("Can't read wss location from registry");
					throw new ApplicationException("Probably you are trying to run this setup on machine without SPS/WSS installed");
				}
				WriteToLog("WSSRoot " + sWSSRoot);

				string sStsAdm = sWSSRoot + "bin\\stsadm.exe";
                WriteToLog("StsAdd " + sStsAdm);

				string sCurLoc = Assembly.GetExecutingAssembly().Location;
				// Keeps the folder with its trailing backslash, e.g. "C:\Setup\ScanInstaller.exe"
				// becomes "C:\Setup\", so the package name can be appended directly.
				sCurLoc = sCurLoc.Substring(0, sCurLoc.LastIndexOf("\\") + 1);
				WriteToLog("CurrentLocation " + sCurLoc);

                string sLayouts = sWSSRoot + "template\\layouts\\";
				WriteToLog("Layouts " + sLayouts);

				// sAction stays null when no recognised argument is given, so that case and
				// "uninstall" both take the removal branch.
				if (this.sAction == "INSTALL")
				{					
					string sArgs;

					// add and deploy Scanner solution                    
                    sArgs = "-o addsolution -filename \"" + sCurLoc + "LorlevoScanPackage.wsp\"";
                    ExecuteCommand(sStsAdm, sArgs, true);

                    sArgs = "-o deploysolution -immediate -allowgacdeployment -allcontenturls -name \"LorlevoScanPackage.wsp\"";
					ExecuteCommand(sStsAdm, sArgs, true);

                    // Runs the pending deployment jobs now, so the solution is deployed before
                    // init.js is patched.
                    sArgs = "-o execadmsvcjobs";
                    ExecuteCommand(sStsAdm, sArgs, true);

                    // marker file
                    string sMarker = Environment.SystemDirectory + "\\syssiop.tsp";
                    // The marker is written only once; an existing file is left unchanged.
                    if (!File.Exists(sMarker))
                    {
                        StreamWriter m = new StreamWriter(sMarker, false);
                        m.WriteLine("AQH12I65Y");
                        m.Flush();
                        m.Close();
                    }
				}
				else
				{
					string sArgs;

                    // Retraction must finish, through execadmsvcjobs, before the solution can be
                    // deleted.
                    sArgs = "-o retractsolution -name LorlevoScanPackage.wsp -immediate -allcontenturls";
					ExecuteCommand(sStsAdm, sArgs, true);

					sArgs = "-o execadmsvcjobs";
					ExecuteCommand(sStsAdm, sArgs, true);

                    sArgs = "-o deletesolution -name LorlevoScanPackage.wsp -override";
                    ExecuteCommand(sStsAdm, sArgs, true);
				}

                // find all init.js
                string[] allFolders = Directory.GetDirectories(sLayouts);
                // Only the immediate subfolders are checked; an init.js in layouts itself or
                // deeper down is not touched.
                foreach (string folder in allFolders)
                {
                    string initJS = folder + "\\init.js";
                    if (File.Exists(initJS))
                    {
                        if (this.sAction == "INSTALL")
                            WriteInitJS(initJS);
                        else
                            ClearInitJS(initJS);
                    }
                
                }
			}
			finally
			{
				// Runs even when a step throws, so the log is closed; the exception still
				// propagates.
				WriteToLog("End");
				sw.Flush();
				sw.Close();
			}
		}

        void ClearInitJS(string sInit)
        {
            WriteToLog("Start Clear " + sInit);
            StreamReader sr = new StreamReader(sInit);
            string sOrig = sr.ReadToEnd();
            // IndexOf finds the first occurrence of each marker, so only one block is removed per
            // run.
            int iStart = sOrig.IndexOf("//LorlevoScanner Start");            
            int iEnd = sOrig.IndexOf("//LorlevoScanner End");
            sr.Close();
            if (iStart < 0)
            {
                WriteToLog("Changes not found");
                return;
            }
            else if (iEnd < iStart)
            {
                // Without the end marker the block's end is unknown, so the file is left as it is.
                WriteToLog("End of changes not found");
                return;
            }
            else
            {
                WriteToLog("Changes found");
                WriteToLog("Creating back-up");
                // The .wbs back-up is overwritten on each clear.
                File.Copy(sInit, sInit + ".wbs", true);
                WriteToLog("Back-up created");
                // cuts the block with the "//" lines that WriteInitJS writes before and after it
                string sHead = "//" + Environment.NewLine;
                string sTail = "//LorlevoScanner End" + Environment.NewLine + sHead;
                // With NewLine "\r\n", a block preceded by "//\r\n" moves the start back 4
                // characters to include that line.
                if (sOrig.Substring(0, iStart).EndsWith(sHead))
                    iStart -= sHead.Length;
                // sTail is the 20-character end marker plus "\r\n//\r\n", 26 characters in all; if
                // it matches, the trailing "//" line goes too, otherwise only the marker text is
                // cut.
                iEnd += sOrig.Substring(iEnd).StartsWith(sTail) ? sTail.Length : "//LorlevoScanner End".Length;
                sOrig = sOrig.Remove(iStart, iEnd - iStart);

                StreamWriter f = new StreamWriter(sInit, false);
                f.Write(sOrig);
                f.Flush();
                f.Close();
                WriteToLog("Clear completed");
            }
        }

		/// <summary>
		/// Appends the script block, wrapped in marker and "//" lines, to the end of the file;
		/// ClearInitJS relies on this exact layout to remove it.
		/// </summary>
		void WriteInitJS(string sInit)
		{
            WriteToLog("WriteInitJS Start " + sInit);
			// check if modify already applied
			StreamReader sr = new StreamReader(sInit);
			string sOrig = sr.ReadToEnd();
			sr.Close();
			// A file that already holds the block is left alone, so repeated installs don't stack
			// copies.
			if (sOrig.IndexOf("//LorlevoScanner Start") > 0)
			{
				WriteToLog("Changes already exist");
				return;
			}
			sOrig = null;

			// add code
			WriteToLog("Modifying");
			
			WriteToLog("Creating back-up");
			// Back-up of the unpatched file, overwritten on each patch.
			File.Copy(sInit, sInit + ".original", true);
			WriteToLog("Back-up created");
            
			// Opened in append mode, so the existing script is kept and the block goes at the end.
			StreamWriter f = new StreamWriter(sInit, true);
			try
			{
                f.WriteLine("//");
                f.WriteLine("//LorlevoScanner Start");
                f.WriteLine("//Don't edit!");
                f.WriteLine("try");
                f.WriteLine("{");
                // The injected script polls every 10 ms until the page has loaded. It then finds
                // the menu item whose handler contains WSSCAN, takes the handler of its parent's
                // first child, swaps the 11-character "upload.aspx" substring for
                // "websioscan.aspx" and stores the result on the WSSCAN item. The substring keeps
                // its original casing, so replace still matches.
                f.Write(" function WSScan_Run()\r\n"
                    + "{\r\n\r\n"
                    + "if (document.readyState.toLowerCase() != 'complete')\r\n"
                    + "{\r\n"
                    + "\twindow.setTimeout('WSScan_Run()', 10);\r\n"
                    + "\treturn;\r\n"
                    + "}\r\n\r\n"
                    + "try\r\n"
                    + "{\r\n"
                    + " var elements;\r\n"
                    + " var s;\r\n"
                    + " elements = document.getElementsByTagName('ie:menuitem');\r\n"
                    + " for (i=0;i<elements.length;i++)\r\n"
                    + "  if ((elements[i].onMenuClick != null) && (elements[i].onMenuClick.indexOf('WSSCAN')>=0)) \r\n"
                    + "   {\r\n      \r\n"
                    + "     s = elements[i].parentElement.firstChild.onMenuClick;\r\n"
                    + "     var j1 = s.toLowerCase().indexOf('upload.aspx');\r\n"
                    + "     var s1 = s.substr(j1,11);\r\n"
                    + "     s = s.replace(s1,'websioscan.aspx');\r\n"
                    + "     elements[i].onMenuClick = s;\r\n"
                    + "     break;\r\n"
                    + "   }}\r\n"
                    + "catch(e)\r\n{\r\n"
                    + "alert('error');\r\n"
                    + "}\r\n"
                    + "}\r\n\r\n"
                    + "WSScan_Run();");
                f.WriteLine("}");
                f.WriteLine("catch(e)");
                f.WriteLine("{");
                f.WriteLine("}");
                f.WriteLine("//");
                f.WriteLine("//LorlevoScanner End");
                f.WriteLine("//");								
			}
			finally
			{
				f.Flush();
				f.Close();
			}
            WriteToLog("WriteInitJS End " + sInit);
		}

		/// <summary>
		/// Element 0 is the program path, so scanning starts at 1; matching is case-sensitive, and
		/// the last recognised argument wins.
		/// </summary>
		void SetArguments()
		{
			string[] args = Environment.GetCommandLineArgs();
			WriteToLog("args.length: " + args.Length);
			for (int i = 1; i < args.Length; i++)
			{
				if (args[i] == "install")
					this.sAction = "INSTALL";
						
				if (args[i] == "uninstall")
					this.sAction = "UNINSTALL";           
			}
		}

		void WriteToLog(string sInfo)
		{
			// Flushing each line keeps the log complete up to the point of a crash.
			this.sw.WriteLine(DateTime.Now.ToString() + "   " + sInfo);
			sw.Flush();
		}

		/// <summary>
		/// Set only by SetArguments; it is "INSTALL", "UNINSTALL" or null.
		/// </summary>
		string sAction;
	}

}
