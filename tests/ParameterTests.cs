/*
 * Tests the parameter setting tool's calls: parameters and menus for a function object, and the
 * four LN calls, read from Parameters/<FunctionID>_<FunctionRevision>.xml written by
 * Package.WriteDescription and translated by .resources files under Parameters/Language
 * Support/<language>/IEC. Captions come from the user's language folder, else from EN with a
 * warning per call, and names without a translation stay as they are. The LN calls also report the
 * language folder they read, and take values from the LN's own property table over the
 * description.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using DRAVEVIO.PCM.Kernel;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.Utility.Logging;
using Xunit;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// The parameter setting tool's calls for function objects and LNs, on description and
	/// language files written into the package folder.
	/// </summary>
	public class ParameterTests
	{
		/// <summary>
		/// English resources path for FUNC_1; tests replace EN to write another language's file.
		/// </summary>
		private static readonly string EN = Path.Combine("Parameters", "Language Support", "EN", "IEC", "FUNC_1.resources");

		private static IPCMNavigatorStructureObject Function(Package package)
		{
			// FunctionID FUNC with revision 1 makes the object type read FUNC_1.xml.
			IPCMNavigatorStructureObject function = package.Project.Ied.AddChild("Function", "FUNC");
			function.Dso.SetPropertyValue("FunctionID", "FUNC");
			function.Dso.SetPropertyValue("FunctionRevision", "1");
			return function;
		}

		private static string Show(IParameterTypeData[] parameters)
		{
			// Name/caption/value/cases of each parameter, in the order returned.
			return string.Join(", ", parameters.Select(p => p.Name + "/" + p.Caption + "/" + p.Value + "/" + p.Cases));
		}

		private static string Show(IParameterMenu menu)
		{
			// Recursive: a menu's parameter names, then its sub-menus appended straight after, so
			// Settings holding Mode and the Measurement sub-menu reads
			// Operation,ModeMeasurement[Ratio].
			return menu.Caption + "[" + string.Join(",", menu.ParameterNames) + string.Join("", menu.SubMenus.Select(Show)) + "]";
		}

		[Fact]
		public void FunctionParametersAndMenuUseTheLanguageTexts()
		{
			using (Package package = new Package())
			{
				Package.WriteDescription("FUNC_1", null);
				Package.WriteResources(EN, Package.Texts("EN"));
				IPCMNavigatorStructureObject function = Function(package);
				// Only Operation has an EN text; Mode and Ratio keep their names as captions.
				Assert.Equal("Operation/Operation EN/On/1, Mode/Mode/Fast/2, Ratio/Ratio/100/3", Show(package.ObjectType.GetParameters(function)));
				// With no root caption in the description, the root menu is captioned FUNC.
				Assert.Equal("FUNC[Settings EN[Operation,ModeMeasurement[Ratio]]]", Show(package.ObjectType.GetMenu(function)));
				Assert.Empty(PCMToolMessage.Posted);
				// Function objects report interface version V1_1.
				Assert.Equal(ParameterTypeDataInterfaceVersion.V1_1, package.ObjectType.GetSelectedInterfaceVersion(function));
			}
		}

		[Theory]
		[InlineData("de", "Operation de", 0)]
		[InlineData("EN", "Operation EN", 2)]
		public void UserLanguageTextsWithEnglishFallback(string folder, string caption, int warnings)
		{
			using (Package package = new Package())
			{
				Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-DE");
				Package.WriteDescription("FUNC_1", "Main");
				Package.WriteResources(EN.Replace("EN", folder), Package.Texts(folder));
				IPCMNavigatorStructureObject function = Function(package);
				Assert.Equal(caption, package.ObjectType.GetParameters(function)[0].Caption);
				// The description's root caption Main names the root menu.
				Assert.Equal("Main", package.ObjectType.GetMenu(function).Caption);
				// With a de folder no warning is posted; with only EN, GetParameters and GetMenu
				// each post one.
				Assert.Equal(warnings, PCMToolMessage.Posted.Count(m => m.Contains("Language not supported: de")));
			}
		}

		[Fact]
		public void MissingDescriptionIsReported()
		{
			using (Package package = new Package())
			{
				IPCMNavigatorStructureObject function = Function(package);
				Assert.Null(package.ObjectType.GetParameters(function));
				Assert.Null(package.ObjectType.GetMenu(function));
				// Each of the two calls posts its own error for the missing FUNC_1.xml.
				Assert.Equal(2, PCMToolMessage.Posted.Count(m => m.StartsWith("Error: The parameter description file")));
				// The LN call returns null for the missing description too.
				Assert.Null(package.ObjectType.GetParametersForLNs(package.Project.AddLN(package.Project.IedInCommunication, "LLN0", "FUNC", "1"), out string directory));
			}
		}

		[Fact]
		public void OtherObjectTypesGetNoParameters()
		{
			using (Package package = new Package())
			{
				// The IED is not a function object, so both calls give null.
				Assert.Null(package.ObjectType.GetParameters(package.Project.Ied));
				Assert.Null(package.ObjectType.GetMenu(package.Project.Ied));
				Exception error = Assert.Throws<Exception>(() => package.ObjectType.GetParametersForLNs(Function(package), out string directory));
				// An LN call on a function object throws rather than returning null.
				Assert.Equal("Given nso was not of type LN.", error.Message);
			}
		}

		/// <summary>
		/// The four LN calls on an LN whose own table holds Operation = Off.
		/// </summary>
		private static void AssertLNCalls(Package package, IPCMNavigatorStructureObject ied)
		{
			// An empty root caption lets the root menu take the LN's name LLN0.
			Package.WriteDescription("FUNC_1", "");
			Package.WriteResources(EN, Package.Texts("EN"));
			IPCMNavigatorStructureObject ln = package.Project.AddLN(ied, "LLN0", "FUNC", "1");
			// The LN's own table value Off overrides the description's On.
			ln.Dso.SetPropertyValue("Operation", "DRAVEVIOParameterDataPropertyTable", "Off");
			string directory;
			Assert.Equal("Operation/Operation EN/Off/1, Mode/Mode/Fast/2, Ratio/Ratio/100/3", Show(package.ObjectType.GetParametersForLNs(ln, out directory)));
			// The directory is the EN language folder the captions came from.
			Assert.Equal(Path.Combine(Package.Folder, Path.GetDirectoryName(EN)), directory);
			Assert.Equal("Operation/Operation EN/Off/1", Show(package.ObjectType.GetLanguageMappedParametersForLNs(ln, out directory)).Split(',')[0]);
			// GetMenusForLNs keeps the untranslated Settings, while the language-mapped call gives
			// Settings EN.
			Assert.Equal("LLN0[Settings[Operation,ModeMeasurement[Ratio]]]", Show(package.ObjectType.GetMenusForLNs(ln, out directory)));
			Assert.Equal("LLN0[Settings EN[Operation,ModeMeasurement[Ratio]]]", Show(package.ObjectType.GetLanguageMappedMenusForLNs(ln, out directory)));
		}

		[Fact]
		public void LNParametersAndMenus()
		{
			using (Package package = new Package())
			{
				package.Project.Kernel.ActiveStructure = package.Project.Kernel.Communication;
				// Run with the communication navigator active.
				AssertLNCalls(package, package.Project.IedInCommunication);
			}
		}

		[Fact]
		public void LNReachedFromTheProductNavigator()
		{
			// Product navigator active, while the LN still sits in the communication structure.
			using (Package package = new Package())
				AssertLNCalls(package, package.Project.IedInCommunication);
		}

		[Fact]
		public void LNUnderAnIEC61850GatewayBay()
		{
			using (Package package = new Package())
			{
				NavigatorStructureObject subnetwork = (NavigatorStructureObject)package.Project.Kernel.Communication.Root.AddChild("Subnetwork", "IEC61850 Subnetwork");
				subnetwork.Dso.SetPropertyValue("ProtocolName", "IEC61850-8-1");
				// An LN under a gateway bay of an IEC61850-8-1 subnetwork gets the same results.
				AssertLNCalls(package, subnetwork.AddChild("GatewayBay", "Gateway"));
			}
		}
	}
}
