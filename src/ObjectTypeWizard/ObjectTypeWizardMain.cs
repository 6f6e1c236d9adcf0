using System;
using System.Collections;
using System.IO;
using System.Windows.Forms;
using DRAVEVIO.PCM.PCMConfigurationWizard;

namespace DRAVEVIO.PCM.ObjectTypes.FI.ObjectTypeWizard
{
	/// <summary>
	/// The configuration wizard of REF541_3_5: one page listing the function blocks described in
	/// the package's Parameters folder to tick, and a mimic file path.
	/// </summary>
	public class ObjectTypeWizardMain : IPCMConfigurationWizard
	{
		#region inits

		private Panel page = new Panel();
		private CheckedListBox functionBlocks = new CheckedListBox();
		private TextBox mimicFilePath = new TextBox();

		#endregion inits

		/// <summary>
		/// Lists the base names of the *.xml files in Parameters beside this assembly.
		/// </summary>
		public ObjectTypeWizardMain()
		{
			string parameters = Path.Combine(Path.GetDirectoryName(GetType().Assembly.Location), "Parameters");
			if (Directory.Exists(parameters))
			{
				string[] files = Directory.GetFiles(parameters, "*.xml");
				Array.Sort(files);
				foreach (string file in files)
					functionBlocks.Items.Add(Path.GetFileNameWithoutExtension(file));
			}
			functionBlocks.CheckOnClick = true;
			functionBlocks.Dock = DockStyle.Fill;
			Label mimicLabel = new Label();
			mimicLabel.Text = "Mimic file";
			mimicLabel.Dock = DockStyle.Bottom;
			mimicFilePath.Dock = DockStyle.Bottom;
			page.Controls.AddRange(new Control[] { functionBlocks, mimicLabel, mimicFilePath });
		}

		#region IPCMConfigurationWizard Members

		public Control Page
		{
			get { return page; }
		}

		/// <summary>
		/// The ticked function blocks.
		/// </summary>
		public string[] FunctionBlocks
		{
			get
			{
				ArrayList fbs = new ArrayList(functionBlocks.CheckedItems);
				return (string[])fbs.ToArray(typeof(string));
			}
		}

		public string MimicFilePath
		{
			get { return mimicFilePath.Text; }
		}

		#endregion
	}
}
