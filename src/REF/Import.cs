using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REF
{
	/// <summary>
	/// Imports a configuration (its function blocks, one &lt;FunctionID&gt;_&lt;FunctionRevision&gt;
	/// a line) as function objects under an IED, and exports an IED's function blocks the same way.
	/// </summary>
	public class Import
	{
		/// <summary>
		/// Adds one function object (type 406) under nso per function block, with its FunctionID
		/// as caption and FunctionID and FunctionRevision as properties. With fbs null the user
		/// picks a configuration file; cancelling does nothing. A given mimic file path is kept on
		/// nso as MimicFile.
		/// </summary>
		public void ImportConfiguration(IPCMNavigatorStructureObject nso, string[] fbs, string mimicFilePath)
		{
			if (fbs == null)
			{
				using (OpenFileDialog dialog = new OpenFileDialog())
				{
					if (dialog.ShowDialog() != DialogResult.OK)
						return;
					fbs = ReadConfiguration(dialog.FileName);
				}
				if (fbs == null)
					return;
			}
			foreach (string fb in fbs)
			{
				// The revision follows the last underscore; the ID may hold underscores itself.
				int split = fb.LastIndexOf('_');
				string functionID = split < 0 ? fb : fb.Substring(0, split);
				string functionRevision = split < 0 ? "" : fb.Substring(split + 1);
				IPCMNavigatorStructureObject function = nso.AddChild("Function", functionID);
				function.Dso.SetPropertyValue("FunctionID", functionID);
				function.Dso.SetPropertyValue("FunctionRevision", functionRevision);
			}
			if (!String.IsNullOrEmpty(mimicFilePath))
				nso.Dso.SetPropertyValue("MimicFile", mimicFilePath);
		}

		/// <summary>
		/// The non-empty lines of a configuration file, or null when it cannot be read.
		/// </summary>
		public string[] ReadConfiguration(string fileName)
		{
			try
			{
				ArrayList fbs = new ArrayList();
				foreach (string line in File.ReadAllLines(fileName))
					if (line.Trim() != "")
						fbs.Add(line.Trim());
				return (string[])fbs.ToArray(typeof(string));
			}
			catch (Exception ex)
			{
				new PCMToolException(fileName + ": " + ex.Message);
				return null;
			}
		}

		/// <summary>
		/// Writes the function blocks of nso's function objects to a file the user picks.
		/// </summary>
		public void ExportFile(IPCMNavigatorStructureObject nso)
		{
			using (SaveFileDialog dialog = new SaveFileDialog())
			{
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				ArrayList fbs = new ArrayList();
				foreach (IPCMNavigatorStructureObject child in nso.GetChildren())
					if ((int)child.Dso.DataStructureObjectType == 406)
						fbs.Add(child.Dso.GetPropertyValue("FunctionID") + "_" + child.Dso.GetPropertyValue("FunctionRevision"));
				try
				{
					File.WriteAllLines(dialog.FileName, (string[])fbs.ToArray(typeof(string)));
				}
				catch (Exception ex)
				{
					new PCMToolException(dialog.FileName + ": " + ex.Message);
				}
			}
		}
	}
}
