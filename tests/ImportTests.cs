/*
 * Tests for REF541_3_5's configuration import, export, wizard and IED type editor, each run inside
 * a Package that empties the package folder, resets UI culture and posted messages and builds a
 * project with one IED. Tests write description or resources files first so the object type finds
 * parameters. Wizard and Save As dialogs are modal, so a verb's PerformClick blocks until they
 * close; a WinForms Timer ticking every 200 ms on that dialog's message loop drives their
 * controls. Failures are checked through PCMToolMessage.Posted.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using DRAVEVIO.PCM.ObjectTypes.FI.ObjectTypeWizard;
using DRAVEVIO.PCM.ObjectTypes.FI.REF;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Logging;
using Xunit;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// Configuration import through the wizard, and the IEDType editor.
	/// </summary>
	public class ImportTests
	{
		/// <summary>
		/// Renders each IED child as Caption:FunctionID_FunctionRevision joined by commas, so one
		/// string checks the name, order and split of every imported function.
		/// </summary>
		private static string Functions(IPCMNavigatorStructureObject ied)
		{
			return string.Join(", ", ied.GetChildren().Select(f => f.Caption + ":" + f.Dso.GetPropertyValue("FunctionID") + "_" + f.Dso.GetPropertyValue("FunctionRevision")));
		}

		[Fact]
		public void WizardImportAddsFunctionsWhoseParametersAreFound()
		{
			using (Package package = new Package())
			{
				Package.WriteDescription("FUNC_A_1.0", null);
				Package.WriteResources(Path.Combine("Parameters", "Language Support", "EN", "IEC", "FUNC_A_1.0.resources"), Package.Texts("EN"));
				package.ObjectType.ImportConfigurationFromWizard(package.Project.Ied, new[] { "FUNC_A_1.0", "OTHER_2" }, "mimic.svg");
				// Import splits each name at its last underscore: FUNC_A_1.0 gives caption and ID
				// FUNC_A with revision 1.0, and OTHER_2 is added although it has no description
				// file.
				Assert.Equal("FUNC_A:FUNC_A_1.0, OTHER:OTHER_2", Functions(package.Project.Ied));
				Assert.Equal("mimic.svg", package.Project.Ied.Dso.GetPropertyValue("MimicFile"));
				// The three parameters are Operation and Mode from the Settings menu and Ratio
				// from its Measurement sub-menu in FUNC_A_1.0.xml.
				Assert.Equal(3, package.ObjectType.GetParameters(package.Project.Ied.Children[0]).Length);
			}
		}

		[Fact]
		public void WizardListsTheDescribedFunctionBlocks()
		{
			using (new Package())
			{
				Package.WriteDescription("B_1", null);
				Package.WriteDescription("A_2", null);
				// Not an .xml description, so the wizard must leave it out of the list.
				Package.Write(Path.Combine("Parameters", "notes.txt"), "");
				ObjectTypeWizardMain wizard = (ObjectTypeWizardMain)new REF541_3_5().GetConfigurationWizard();
				CheckedListBox list = wizard.Page.Controls.OfType<CheckedListBox>().Single();
				// Listed sorted, although B_1 was written first.
				Assert.Equal(new[] { "A_2", "B_1" }, list.Items.Cast<string>());
				list.SetItemChecked(1, true);
				Assert.Equal(new[] { "B_1" }, wizard.FunctionBlocks);
			}
		}

		[Fact]
		public void WizardVerbImportsTheTickedFunctionBlocks()
		{
			using (Package package = new Package())
			{
				Package.WriteDescription("A_2", null);
				Package.WriteDescription("B_1", null);
				Timer finish = new Timer();
				finish.Interval = 200;
				finish.Tick += delegate
				{
					Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f is PCMConfigurationWizard.PCMConfigurationWizard);
					// On early ticks the wizard is not open yet; returning keeps the timer running
					// until it is.
					if (form == null) return;
					// Stopped before clicking so a later tick cannot drive the dialog twice.
					finish.Stop();
					// The list and buttons sit one level down in the form's containers, so the
					// children of each top-level control are gathered.
					Control[] controls = form.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>()).ToArray();
					// Item 0 is A_2, since the list is sorted.
					controls.OfType<CheckedListBox>().Single().SetItemChecked(0, true);
					// Next is hidden, so Finish is the way on.
					Assert.False(controls.OfType<Button>().Single(b => b.Text == "Next").Visible);
					controls.OfType<Button>().Single(b => b.Text == "Finish").PerformClick();
				};
				finish.Start();
				package.ObjectType.GetVerbs(package.Project.Ied).Single(verb => verb.Caption == "Configuration wizard").PerformClick(package.Project.Ied);
				Assert.Equal("A:A_2", Functions(package.Project.Ied));
			}
		}

		[Fact]
		public void ExportVerbWritesTheFunctionBlocks()
		{
			using (Package package = new Package())
			{
				package.ObjectType.ImportConfigurationFromWizard(package.Project.Ied, new[] { "B_1", "A_2" }, null);
				string file = Path.Combine(Package.Folder, "exported.cfg");
				// Removes a file left by an earlier run, so the final read proves this export
				// wrote it.
				File.Delete(file);
				Timer save = new Timer();
				save.Interval = 200;
				save.Tick += delegate
				{
					Form form = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Save As");
					if (form == null) return;
					save.Stop();
					Control[] controls = form.Controls.Cast<Control>().ToArray();
					Label fileName = controls.OfType<Label>().Single(l => l.Text == "File name:");
					// The file name box is found as the combo box on the same row as its label.
					controls.OfType<ComboBox>().Single(c => c.Top == fileName.Top).Text = file;
					controls.OfType<Button>().Single(b => b.Text == "Save").PerformClick();
				};
				save.Start();
				package.ObjectType.GetVerbs(package.Project.Ied).Single(verb => verb.Caption == "Export configuration").PerformClick(package.Project.Ied);
				// One line per function block, in the import order B_1 then A_2 rather than
				// sorted.
				Assert.Equal(new[] { "B_1", "A_2" }, File.ReadAllLines(file));
			}
		}

		[Fact]
		public void UnreadableConfigurationIsReported()
		{
			using (new Package())
			{
				string missing = Path.Combine(Package.Folder, "missing.cfg");
				Assert.Null(new Import().ReadConfiguration(missing));
				// Exactly one error is posted, prefixed with the missing path.
				Assert.Single(PCMToolMessage.Posted, m => m.StartsWith("Error: " + missing + ": "));
			}
		}

		/// <summary>
		/// Answers every service request with itself; when the editor shows its list,
		/// DropDownControl selects REF545 as a user would.
		/// </summary>
		private class DropDown : IServiceProvider, IWindowsFormsEditorService
		{
			public object GetService(Type serviceType) { return this; }
			public void CloseDropDown() { }
			public void DropDownControl(Control control) { ((ListBox)control).SelectedItem = "REF545"; }
			public DialogResult ShowDialog(Form dialog) { return DialogResult.None; }
		}

		[Fact]
		public void IEDTypeEditorIsASingleChoiceList()
		{
			object editor = TypeDescriptor.GetEditor(typeof(REF541_3_5.REFType), typeof(ListboxEditor));
			Assert.IsType<SingleChoiceEditor>(editor);
			// Starting from REF543, the editor returns the REF545 picked in the drop-down.
			Assert.Equal(REF541_3_5.REFType.REF545, ((ListboxEditor)editor).EditValue(null, new DropDown(), REF541_3_5.REFType.REF543));
		}
	}
}
