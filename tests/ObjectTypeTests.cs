/*
 * Tests what REF541_3_5 reports to the navigators, the property grid and the tools: names and
 * accepted parents, object tools and verbs that depend on the host product ID and the active
 * structure, property descriptors, manuals found under Documents, and protocols and dispatchers.
 * Most tests build a Package for a product ID, which gives a kernel and an IED in both the product
 * and communication navigators; tools, verbs and shown properties are read back through that
 * kernel.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.Kernel;
using DRAVEVIO.PCM.ObjectTypes.FI.REF;
using DRAVEVIO.PCM.PCMInterfaces;
using Xunit;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// What the navigator, the property grid and the tools ask of the object type.
	/// </summary>
	public class ObjectTypeTests
	{
		[Fact]
		public void DescribesItselfToTheNavigator()
		{
			using (Package package = new Package())
			{
				REF541_3_5 type = package.ObjectType;
				Assert.Equal("REF541_3_5", type.Name);
				Assert.Equal("REF 541,543,545", type.Caption);
				Assert.Equal("Protection relay of the REF 541, 543 and 545 family", type.Description);
				Assert.Equal("Feeder terminals", type.Group);
				Assert.Equal(DataStructureObjectType.IED, type.Type);
				Assert.True(type.Visible && type.ParentControlByTypeEnabled && type.ParentControlByNameEnabled);
				Assert.Null(type.DataServers);
				// The IED node's member type is reported as the string IED.
				Assert.Equal("IED", type.GetMemberObjectType(package.Project.Ied));
				using (System.Drawing.Image icon = type.Icon)
					Assert.Equal(16, icon.Width);
				Assert.Equal(new[] { DataStructureObjectType.Bay, DataStructureObjectType.Substation, DataStructureObjectType.IED },
					type.GetAcceptedParentsByType(DataStructureType.ProductNavigator));
				Assert.Equal(new[] { DataStructureObjectType.ModbusBay }, type.GetAcceptedParentsByType(DataStructureType.CommunicationNavigator));
				// A structure value with no defined case gives null rather than an empty list.
				Assert.Null(type.GetAcceptedParentsByType((DataStructureType)7));
				Assert.Contains("SPA Subnetwork", type.GetAcceptedParentsByName(DataStructureType.CommunicationNavigator));
			}
		}

		[Fact]
		public void ObjectToolsFollowTheActiveStructure()
		{
			using (Package package = new Package())
			{
				// With the product navigator active these three tools are offered; switching the
				// kernel to the communication navigator leaves only LNWizard.
				Assert.Equal(new[] { "PST", "DRHToolPCM600", "Signal Monitoring" }, package.ObjectType.ObjectTools);
				package.Project.Kernel.ActiveStructure = package.Project.Kernel.Communication;
				Assert.Equal(new[] { "LNWizard" }, package.ObjectType.ObjectTools);
			}
		}

		[Fact]
		public void PropertyGridGetsGlobalizedNamesCategoriesAndBrowsable()
		{
			using (Package package = new Package())
			{
				PropertyDescriptorCollection properties = package.ObjectType.GetProperties(package.Project.Ied);
				Assert.Equal("Hardware number", properties["HardwareNumber"].DisplayName);
				Assert.Equal("Order number", properties["OrderNumber"].Category);
				Assert.Equal("Hardware", properties["IEDType"].Category);
				// The new IED is a REF543, so only its revision is browsable while REF541's is
				// hidden; Name is hidden too.
				Assert.True(properties["RevisionREF543"].IsBrowsable);
				Assert.False(properties["RevisionREF541"].IsBrowsable);
				Assert.False(properties["Name"].IsBrowsable);
			}
		}

		/// <summary>
		/// Names of the browsable Revision properties the kernel shows for the IED, so a test sees
		/// which type's revision is visible.
		/// </summary>
		private static string[] ShownRevisions(Package package)
		{
			return package.Project.Kernel.ShowProperties(package.Project.Ied).Properties
				.Where(spec => spec.Browsable && spec.Name.StartsWith("Revision")).Select(spec => spec.Name).ToArray();
		}

		[Fact]
		public void InitializePropertyAttributesShowsTheRevisionOfTheType()
		{
			using (Package package = new Package("PCM600"))
			{
				package.Project.Ied.Dso.SetPropertyValue("IEDType", REF541_3_5.REFType.REF541R);
				// On PCM600, setting the type to REF541R shows exactly its own revision.
				Assert.Equal(new[] { "RevisionREF541R" }, ShownRevisions(package));
			}
		}

		[Theory]
		[InlineData("COM_610", "RevisionREF545")]
		[InlineData("CET_SPAZC40X", "RevisionREF545")]
		[InlineData("PCM500", "RevisionREF543")]
		public void DeprecatedHostsSwitchTheRevisionOnTypeChange(string productID, string shown)
		{
			using (Package package = new Package(productID))
			{
				package.Project.Ied.Dso.SetPropertyValue("IEDType", REF541_3_5.REFType.REF545);
				// COM_610 and CET_SPAZC40X switch to REF545's revision, while PCM500 keeps showing
				// REF543's.
				Assert.Equal(new[] { shown }, ShownRevisions(package));
			}
		}

		[Theory]
		[InlineData("PCM600", DataStructureType.ProductNavigator, "Import configuration (hidden)|Export configuration|Configuration wizard")]
		[InlineData("PCMFRAME", DataStructureType.CommunicationNavigator, "Export configuration|Configuration wizard")]
		[InlineData("COM_610", DataStructureType.CommunicationNavigator, "Import configuration|Export configuration")]
		public void VerbsDependOnProductAndStructure(string productID, DataStructureType structure, string expected)
		{
			using (Package package = new Package(productID))
			{
				NavigatorStructureObject ied = structure == DataStructureType.ProductNavigator ? package.Project.Ied : package.Project.IedInCommunication;
				PCMVerbCollection verbs = package.ObjectType.GetVerbs(ied);
				// Joins captions in order and marks invisible verbs, so one string checks the verb
				// set, its order and visibility.
				Assert.Equal(expected, string.Join("|", verbs.Select(verb => verb.Caption + (verb.Visible ? "" : " (hidden)"))));
			}
		}

		[Fact]
		public void ObjectCreateKeepsTheKernelAndChildrenAreRefused()
		{
			using (Package package = new Package())
			{
				REF541_3_5 fresh = new REF541_3_5();
				// A new object type has no kernel, so it has no object tools.
				Assert.Null(fresh.ObjectTools);
				fresh.ObjectCreate(package.Project.Bay, package.Project.Ied, HookPhase.Post);
				// The Post phase does not hand over the kernel; the Pre phase does.
				Assert.Null(fresh.ObjectTools);
				fresh.ObjectCreate(package.Project.Bay, package.Project.Ied, HookPhase.Pre);
				Assert.NotNull(fresh.ObjectTools);

				NavigatorStructureObject ln = (NavigatorStructureObject)package.Project.AddLN(package.Project.IedInCommunication, "LLN0", "F", "1");
				// An LN under the IED cannot be deleted, renamed, moved or copied, while the IED
				// itself can be deleted from its bay.
				Assert.False(package.Project.IedInCommunication.Delete(ln));
				Assert.False(package.Project.IedInCommunication.Rename(ln, "LLN1"));
				Assert.False(fresh.AcceptChildMove(ln) || fresh.AcceptChildCopy(ln));
				Assert.True(((NavigatorStructureObject)package.Project.Bay).Delete(package.Project.Ied));
			}
		}

		[Fact]
		public void ManualsComeFromTheLanguageFolderThenEnglish()
		{
			using (Package package = new Package())
			{
				// German UI culture; Package.Dispose puts back the culture that was set before.
				System.Threading.Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("de-DE");
				string de = Path.Combine("Documents", "de", "IEC");
				string en = Path.Combine("Documents", "EN", "IEC");
				Package.Write(Path.Combine(de, "FI_ConnPack_REF54x.PDF"), "");
				Package.Write(Path.Combine(de, "RE_5__confENg.pdf"), "");
				Package.Write(Path.Combine(en, "RE_5__confENg.pdf"), "");
				Package.Write(Path.Combine(en, "REF54_techENm.pdf"), "");
				// notes.pdf matches no manual, so it gets no verb.
				Package.Write(Path.Combine(en, "notes.pdf"), "");
				PCMDocumentVerbCollection verbs = package.ObjectType.GetDocumentVerbs(package.Project.Ied);
				// Manuals come in this fixed order; the guide is matched although its extension is
				// in capitals.
				Assert.Equal(new[] { "Connectivity package guide", "Configuration guide", "Technical reference manual" }, verbs.Select(verb => verb.Caption));
				// The configuration guide exists in both folders and the de one is taken.
				Assert.Equal(Path.Combine(Package.Folder, de, "RE_5__confENg.pdf"), verbs[1].Path);
				// The technical manual is only in EN, so it comes from there.
				Assert.Equal(Path.Combine(Package.Folder, en, "REF54_techENm.pdf"), verbs[2].Path);
			}
		}

		[Fact]
		public void ManualsWithoutFoldersPostAFailure()
		{
			using (Package package = new Package())
			{
				// Without a Documents folder no verbs are returned and a failure is posted.
				Assert.Empty(package.ObjectType.GetDocumentVerbs(package.Project.Ied));
				Assert.Contains("Error: The manuals folder cannot be read.", DRAVEVIO.PCM.Utility.Logging.PCMToolMessage.Posted);
			}
		}

		[Fact]
		public void ProtocolsAndDispatchers()
		{
			REF541_3_5 type = new REF541_3_5();
			// SPA is offered with Ftp file transfer and LON with Lon.
			Assert.Equal(new[] { "SPA Ftp", "LON Lon" }, type.SupportedProtocols.Select(p => p.Name + " " + p.FileTransfer));
			Assert.IsType<DRAVEVIO.PCM.ParameterDispatcher.ParameterDispatcher>(type.GetParameterDispatcher());
			Assert.IsType<DRAVEVIO.PCM.DRCON.DRCommDispatcherMedrec16>(type.GetDRDispatcher());
			Assert.IsType<DRAVEVIO.FI.SignalMonitoringDispatcher.SignalMonitoringDispatcher>(type.GetSignalMonitoringDispatcher());
		}

		[Fact]
		public void DisposeDropsTheKernel()
		{
			using (Package package = new Package())
			{
				package.ObjectType.Dispose();
				// After Dispose the kernel is dropped, so ObjectTools is null again.
				Assert.Null(package.ObjectType.ObjectTools);
			}
		}

		[Fact]
		public void GetInnerErrorsJoinsTheChain()
		{
			Exception chain = new Exception("A", new Exception("", new Exception("B", new Exception("C"))));
			// Messages of the whole chain are joined with newlines; the empty inner message leaves
			// an empty line between A and B.
			Assert.Equal("A\n\nB\nC", Helper.GetInnerErrors(chain));
			// A null exception gives an empty string.
			Assert.Equal("", Helper.GetInnerErrors(null));
		}
	}
}
