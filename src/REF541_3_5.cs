/*
 * Describes one IED object type to the host navigator: its properties, verbs, tools, accepted
 * parents, documents, protocols and parameter data. PropertyChange keeps seven device properties
 * and a 15-character order number in step. An edit to IEDType, a revision, FunctionalityLevel,
 * HardwareNumber, AuxiliarVoltage, SensorSupport or DisplaySupport rewrites one slot of
 * OrderNumber through buildOrderNumber, and an edit to OrderNumber is cut into eight tokens by
 * splitOrderNumber and written back to those properties. These writes go through the selected
 * object's Dso, so the code relies on each write returning as another PropertyChange call, and
 * most cross-writes are guarded by equality checks so the chain ends once values agree. The
 * parameter and menu methods find a Parameters folder beside the parent IED's type assembly and
 * load <FunctionID>_<FunctionRevision>.xml with a matching .resources file, falling back from the
 * user's language to EN and from the standard to IEC.
 */
using System;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using System.Drawing;
using System.Globalization;
using System.Xml;
using System.IO;
using System.Resources;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Tools.PST;
using DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Tools;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.ObjectTypes.FI.REF;
using DRAVEVIO.PCM.PCMConfigurationWizard;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces;

namespace DRAVEVIO.PCM.ObjectTypes.FI 
{
	public class REF541_3_5 : GlobalizedObject, IPCMObjectType, IPCMStructureHooks,
        IPCMParameterDispatcherBroker, IPCMParameterTypeDataBroker, IPCMParameterTypeDataInterfaceVersionBroker,
        IPCMConfigurationWizardBroker, IPCMDRDispatcherBroker, IPCMCommunicationMode, IPCMDocumentViewer, IPCMObjectAccess, IDisposable,
        IPCMSignalMonitoringDispatcherBroker, IPCMParameterForCommunicationBroker,
        IPCMLanguageMappingBroker, IPCMMenuForCommunicationBroker, IPCMGetLanguageMappedParameterDataBroker
	{
		#region inits
		
        /// <summary>
        /// Shared by every instance and by LocalizableCategoryAttribute. It resolves the
        /// description, group, verb captions, category names and error texts from the
        /// Dyn_REF541_3_5 resources in this assembly, and it is also handed to the GlobalizedObject
        /// base by the constructor.
        /// </summary>
        private static System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("REF541_3_5.Dyn_REF541_3_5", System.Reflection.Assembly.GetExecutingAssembly() );
		/// <summary>
		/// Category attribute for properties whose display text is looked up by key in
		/// resourceManager. CategoryAttribute keeps the key itself as the category when the lookup
		/// returns null, so a missing resource still shows a usable group name.
		/// </summary>
		[AttributeUsage(AttributeTargets.Property)]
		internal class LocalizableCategoryAttribute : CategoryAttribute
		{
			public LocalizableCategoryAttribute( string name ) : base( name )
			{
			}
			/// <summary>
			/// Called by CategoryAttribute the first time the category text is needed; val is the
			/// key given to the constructor, such as "Hardware" or "Appearance", and the lookup
			/// uses the current UI culture.
			/// </summary>
			protected override string GetLocalizedString( string val )
			{
				return resourceManager.GetString( val );
			}
		}
		
		/// <summary>
		/// Like the other option enums, each value is its letter's position in the alphabet (A=1,
		/// B=2, C=3), which is exactly what getAlphabetEnumIndex returns when order number position
		/// 11 is parsed into this property.
		/// </summary>
		public enum AuxilaryVoltageEnum
		{
			A = 1, B = 2, C = 3
		}
		
		/// <summary>
		/// Parsed from order number position 14; only 1 and 2 pass the Enum.IsDefined check in
		/// PropertyChange, so only the letters A and B are accepted there.
		/// </summary>
		public enum DisplaySupportEnum
		{
			A = 1, B = 2
		}
		
		/// <summary>
		/// Not alphabetic: C=1, B=2, M=3. The letter at order number position 7 is therefore mapped
		/// by the explicit table in getFunctionalityEnumIndex, not by letter position.
		/// </summary>
		public enum FunctionalityLevelEnum
		{
			C = 1, B= 2, M = 3
		}
		
		/// <summary>
		/// Names carry a leading underscore because an identifier cannot start with a digit.
		/// PropertyChange drops it with Substring, turning _127 into the three characters written
		/// at order number positions 8 to 10, and each value is tied to exactly one REFType.
		/// </summary>
		public enum HardwareNumberEnum
		{
			_115 = 1, _118 = 2, _127 = 3, _129 = 4, _133 = 5
		}
		
		/// <summary>
		/// Letter-to-number table with the same rule as getAlphabetEnumIndex: each value is the
		/// letter's position, so K is 11 ('K' is 75 in ASCII, and 75 - 64 = 11).
		/// </summary>
		private enum alphabetEnum
		{
			A = 1, B = 2, C = 3, D = 4, E = 5, F = 6, G = 7, H = 8, K = 11
		}
		
		#region RevisionEnums
		
		/// <summary>
		/// Each REFType has its own revision enum, all numbered by letter position, so the integer
		/// from getAlphabetEnumIndex can be cast straight to them. For this type PropertyChange
		/// accepts 1 to 3 and 11 and replaces any other letter with the current revision.
		/// </summary>
		public enum REF541RRevision
		{
			A = 1, B = 2, C = 3, K = 11
		}
		
		/// <summary>
		/// Accepted revision integers for REF541 are 1 to 5 and 11, the range the ORDERNUMBER
		/// branch of PropertyChange enforces.
		/// </summary>
		public enum REF541Revision
		{
			A = 1, B = 2, C = 3,D = 4,E = 5, K = 11
		}
		
		/// <summary>
		/// Same accepted range as the REF541R revisions: 1 to 3 and 11.
		/// </summary>
		public enum REF543RRevision
		{
			A = 1, B = 2, C = 3, K = 11
		}
		
		/// <summary>
		/// Starts at C (3). PropertyChange treats anything below 3, above 11, or 9 and 10 as not a
		/// REF543 revision.
		/// </summary>
		public enum REF543Revision
		{
			C = 3, D = 4, E = 5,F = 6,G = 7,H = 8,K = 11
		}
		
		/// <summary>
		/// Accepted revision integers are 1 to 5 and 11, as for REF541.
		/// </summary>
		public enum REF545Revision
		{
			A = 1, B = 2,C = 3,D = 4,E = 5, K = 11
		}
		
		#endregion
        /// <summary>
        /// Device type. Typed text is matched against these names ignoring case in PropertyChange,
        /// and the first six characters of a name fill order number positions 0 to 5. The R
        /// variants are not spelled out there; splitOrderNumber recovers them from hardware numbers
        /// 118 and 129.
        /// </summary>
        [Editor(typeof(REF.SingleChoiceEditor), typeof(REF.ListboxEditor))]
        [FlagsAttribute]
		public enum REFType
		{
			/// <summary>
			/// getTypeEnumIndex returns these same integers for the same names, so its result is
			/// cast directly to REFType.
			/// </summary>
			REF541 = 1,
			REF541R = 2,
			REF543 = 3,
			REF543R = 4,
			REF545 = 5
        }
		
        /// <summary>
        /// Parsed from order number position 13; only the letters A and B pass the Enum.IsDefined
        /// check.
        /// </summary>
        public enum SensorSupportEnum
		{
			A = 1, B = 2
		}
		
		/// <summary>
		/// The defaults describe one consistent device: REF543, revision K, functionality C,
		/// hardware 127, voltage A, sensor A and display A, which is exactly what the default
		/// orderNumber encodes.
		/// </summary>
		private REF541_3_5.REFType refType = REF541_3_5.REFType.REF543;
		private REF541_3_5.REF541Revision revisionREF541 = REF541_3_5.REF541Revision.K;
		private REF541_3_5.REF541RRevision revisionREF541R = REF541_3_5.REF541RRevision.K;
		private REF541_3_5.REF543Revision revisionREF543 = REF541_3_5.REF543Revision.K;
		private REF541_3_5.REF543RRevision revisionREF543R = REF541_3_5.REF543RRevision.K;
		/// <summary>
		/// Starts at E rather than K; it plays no part in the default order number because the
		/// default type is REF543.
		/// </summary>
		private REF541_3_5.REF545Revision revisionREF545 = REF541_3_5.REF545Revision.E;
		private REF541_3_5.FunctionalityLevelEnum functionalityLevel = REF541_3_5.FunctionalityLevelEnum.C;
		private REF541_3_5.HardwareNumberEnum hardwareNumber = REF541_3_5.HardwareNumberEnum._127;
		private REF541_3_5.AuxilaryVoltageEnum auxilaryVoltage = REF541_3_5.AuxilaryVoltageEnum.A;
		private REF541_3_5.DisplaySupportEnum displaySupport = REF541_3_5.DisplaySupportEnum.A;
		private REF541_3_5.SensorSupportEnum sensorSupport = REF541_3_5.SensorSupportEnum.A;
		/// <summary>
		/// Fifteen characters: type 0-5, revision 6, functionality 7, hardware 8-10, voltage 11,
		/// position 12, sensor 13, display 14. This layout is shared by splitOrderNumber,
		/// fillOrderNumber and buildOrderNumber.
		/// </summary>
		private string orderNumber = "REF543KC127AAAA";
		/// <summary>
		/// Holds the last result of GetProperties(nso); it is refreshed on every call rather than
		/// reused.
		/// </summary>
		private PropertyDescriptorCollection properties = null;
		
		#endregion inits
		
        #region IPCMObjectType Members
		/// <summary>
		/// Import and export helper used by the import and export verbs and by the wizard route;
		/// Dispose drops the reference.
		/// </summary>
		private REF.Import import = new REF.Import();
		/// <summary>
		/// Set by Initialize and again by the Pre phase of ObjectCreate. ObjectTools returns null
		/// while it is null; PropertyChange, GetProtocol and GetLanguage read it.
		/// </summary>
		private IPCMKernel kernel=null; 
        /// <summary>
        /// True until Initialize sees one of the two product IDs it tests or
        /// InitializePropertyAttributes runs. While it is true, PropertyChange may switch which
        /// Revision property is browsable when IEDType changes, on the product IDs tested there.
        /// </summary>
        private bool depracated = true;

        /// <summary>
        /// Passes the shared resource manager to GlobalizedObject; no kernel is known until
        /// Initialize or ObjectCreate supplies one.
        /// </summary>
        public REF541_3_5()
            : base(resourceManager)
        {
        }
		
        /// <summary>
        /// Keeps the kernel for later calls and clears depracated for the two listed product IDs;
        /// for any other product, depracated keeps its current value.
        /// </summary>
        public void Initialize(DRAVEVIO.PCM.PCMInterfaces.IPCMKernel ker)
		{
			kernel = ker; 
            if (ker.ProductID == "PCM600" || ker.ProductID == "PCMFRAME")
                depracated = false;
        }
		
		[Browsable (false)]
		public string[] DataServers
		{
			get
			{
				return null;
			}	
		}
		
		[LocalizableCategory("Appearance")]
		public string Description
		{
			get
			{
				// Looked up on every get, so the text follows the current UI culture; a missing
				// key gives null.
				return resourceManager.GetString("description");			
			}
		}
		
        [Browsable(false)]
		public bool Visible
		{
			get
			{
				return true;
			}
		}
		
		[LocalizableCategory("Appearance")]
		public string Caption
		{
			get
			{
				return "REF 541,543,545";
			}
		}

		/// <summary>
		/// Ignores nso and returns the parameterless GetProperties result, which is also kept in
		/// properties.
		/// </summary>
		public PropertyDescriptorCollection GetProperties(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
		{			
			properties = GetProperties();
			return properties;		
		}
		
        /// <summary>
        /// On PCM600 and PCMFRAME the import verb is hidden and a wizard verb is added. In the
        /// communication navigator the import verb is removed altogether. Other products get only
        /// the visible import verb. The export verb is offered everywhere.
        /// </summary>
        public PCMVerbCollection GetVerbs(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
		{
			PCMVerbCollection verbs = new PCMVerbCollection();
			// Each call builds fresh verb objects, so handlers are attached once per verb and
			// never pile up across calls.
			PCMVerb import = new PCMVerb(resourceManager.GetString("import"));
			import.Click += new PCMVerbEventHandler( import_Click );
            if (nso.Kernel.ProductID == "PCM600" || nso.Kernel.ProductID == "PCMFRAME")
                import.Visible = false;
            // Import is added even when hidden, so it stays in the collection in every case except
            // the communication navigator branch below.
            verbs.Add(import);
            PCMVerb export = new PCMVerb(resourceManager.GetString("export"));
            export.Click += new PCMVerbEventHandler( export_Click );
            verbs.Add(export);

            if (nso.Kernel.ProductID == "PCM600" || nso.Kernel.ProductID == "PCMFRAME")
            {
                PCMVerb wizardStarter = new PCMVerb(resourceManager.GetString("wizardname"));
                wizardStarter.Click += new PCMVerbEventHandler(wizard_Click);
                verbs.Add(wizardStarter);
                // Removal comes after all adds, so in the communication navigator the list ends as
                // export followed by the wizard verb.
                if (nso.StructureType == DataStructureType.CommunicationNavigator)
                    verbs.Remove(import);
            }

			return verbs;
		}
		
		[Browsable(false)]
		public string Name
		{
			get
			{
				return "REF541_3_5";
			}
		}
		
		[Browsable(false)]
		[DRAVEVIO.PCM.PCMInterfaces.PCMPropertyAppendContent(true)]
		public string[] ObjectTools
		{
			get
			{
                // The tool names depend on which navigator structure is active at the time of the
                // call, not on the object. The communication navigator gets one tool, the product
                // navigator gets three, and any other structure, or a missing kernel, gets null.
                if (kernel != null)
                {
                    if (((DRAVEVIO.PCM.Data.EnumTypes.DataStructureType)kernel.Navigator.ActiveStructure.StructureType) == DRAVEVIO.PCM.Data.EnumTypes.DataStructureType.CommunicationNavigator)
                    {
                        return new string[1] { "LNWizard" };
                    }
                    else if (((DRAVEVIO.PCM.Data.EnumTypes.DataStructureType)kernel.Navigator.ActiveStructure.StructureType) == DRAVEVIO.PCM.Data.EnumTypes.DataStructureType.ProductNavigator)
                    {
                        return new string[3] { "PST", "DRHToolPCM600", "Signal Monitoring" };
                    }
                    else //Default
                    {
                        return null;
                    }
                }
                else 
                {
                    return null; 
                }
			}
		}
		
		[Browsable(false)]
		public DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType Type
		{
			get
			{
				return DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.IED;
			}
		}
		
		/// <summary>
		/// String form of the Type property, returned for every nso.
		/// </summary>
		public string GetMemberObjectType(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
		{
			return "IED";
		}
		
		[Browsable(false)]
		public bool ParentControlByTypeEnabled
		{
			get
			{
				return true;
			}
		}
		
        [Browsable(false)]
		public bool ParentControlByNameEnabled
		{
			get
			{
				return true;
			}
		}
		
		[Browsable(false)]
		public string Group
		{
			get
			{
				// Localized group name, looked up on every get like Description.
				return resourceManager.GetString("group");
			}
		}
		
		[Browsable(false)]
		public System.Drawing.Image Icon
		{
			get
			{
				// Reads REF54x.ico from the folder of this type's assembly on every get, so each
				// caller receives a new Image; Image.FromFile throws if the file is missing.
				return System.Drawing.Image.FromFile( System.IO.Path.Combine( System.IO.Path.GetDirectoryName( this.GetType().Assembly.Location ), "REF54x.ico" ) );
			}
		}
		
		/// <summary>
		/// In the product navigator the object may sit under a Bay, a Substation or another IED; in
		/// the communication navigator only under a ModbusBay; other structure types return null.
		/// </summary>
		public DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType[] GetAcceptedParentsByType(DRAVEVIO.PCM.Data.EnumTypes.DataStructureType dst)
		{
			if ( dst.Equals( DRAVEVIO.PCM.Data.EnumTypes.DataStructureType.ProductNavigator) )
			{
                return new DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType[] { DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.Bay, 
					DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.Substation, DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.IED };
			}
			else if ( dst.Equals( DRAVEVIO.PCM.Data.EnumTypes.DataStructureType.CommunicationNavigator) )
			{
				return new DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType[] { DRAVEVIO.PCM.Data.EnumTypes.DataStructureObjectType.ModbusBay };			
			}
			else 
			{
				return null;
			}
		}
		
		/// <summary>
		/// Returns the same five parent names for every structure type; dst is not used.
		/// </summary>
		public string[] GetAcceptedParentsByName(DRAVEVIO.PCM.Data.EnumTypes.DataStructureType dst)
		{
            return new string[5] { "LON Subnetwork", "SPA Subnetwork", "IEC61850 Dongle", "IEC61850 IED GW", "Bay" };
        }
		
		public void ObjectCaptionChange(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject selectedNso, string currentCaption, string newCaption)
		{
		}
		
        /// <summary>
        /// Central hook for property edits. The first block handles IEDType and ends early for
        /// typed text. Then exactly one branch of the order number section runs, chosen by the
        /// upper-cased property name; names not listed there change nothing.
        /// </summary>
        public void PropertyChange(string tableName, string propertyName, object oldPropertyValue, object newPropertyValue, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject selectedNso)
		{
			#region IEDType

            if (propertyName == "IEDType")
            {

                //check for valid value
                if (newPropertyValue.GetType() != typeof(REFType) ) //all non-combo-box modifications to the propertyies appear as strings
                {
                    object value = null;
                    bool found = false;
                    // Matches the text against the REFType names ignoring case, so "ref543r"
                    // becomes REFType.REF543R; the first match ends the search.
                    foreach (string iedType in System.Enum.GetNames(typeof(REFType)))
                    {
                        if (iedType.ToUpper().Equals(newPropertyValue.ToString().ToUpper()))
                        {
                            value = System.Enum.Parse(typeof(REFType), iedType, true);				
                            found = true;
                            break;
                        }
                    }

                    /* value was valid */
					if ( found ) 
					{
						// Stores the typed enum so the property holds a REFType instead of text.
						selectedNso.Dso.SetPropertyValue( propertyName, tableName, value );
					} 
					/* invalid value - revert */
					else 
					{
						// The exception object is created but not thrown, so execution continues
						// to the revert below.
						new PCMToolException( newPropertyValue.ToString() + resourceManager.GetString("isNotValidPropertyFor") + resourceManager.GetString("IEDType"), Category.Error );
						try
						{ 
							// Falls back to the property spec's DefaultValue; any failure here is
							// swallowed so the edit cannot abort the hook.
							selectedNso.Dso.SetPropertyValue( propertyName, tableName, selectedNso.Dso.GetPropertySpec( propertyName ).DefaultValue );
						}
						catch
						{
							// do not let to leave tool upon exception
						}
					}
					// The nested PropertyChange of the SetPropertyValue above has already brought
					// the order number in step with the parsed or reverted type.
					return;

                }
                else
                {
                    // Runs only while depracated is set and only on the two product IDs tested on
                    // the next line.
                    if (depracated)
                        if (kernel.ProductID == "COM_610" || kernel.ProductID == "CET_SPAZC40X") //Display Revisions if necessary
                        {
                            foreach (DRAVEVIO.PCM.Data.PropertySpec item in ((DRAVEVIO.PCM.Data.PropertyBag)selectedNso.Dso.GetPropertyTable()).Properties)
                            {
                                // Properties whose names begin with the eight letters REVISION are
                                // revision properties; the rest of the name is compared with the
                                // new type. For REF541R, RevisionREF541R is shown and
                                // RevisionREF541 hidden, since "REF541" differs from "REF541R".
                                if (item.Name.Length > 7)
                                    if (item.Name.ToUpper().Substring(0, 8) == "REVISION")
                                    {
                                        if (newPropertyValue.ToString().ToUpper() == item.Name.ToUpper().Substring(8))
                                        {
                                            SetBrowsableAttribute(item, true);
                                        }
                                        else
                                        {
                                            SetBrowsableAttribute(item, false);
                                        }
                                    }
                            }
                        }

                     // Mirrors the type name into SCLIedType only when the object has that
                     // property.
                     if (selectedNso.Dso.HasProperty("SCLIedType")) selectedNso.Dso.SetPropertyValue("SCLIedType", newPropertyValue.ToString());
                }
			}
			#endregion IEDType
			#region OrderNumber
			// Starts from the cached OrderNumber field, not the Dso value; each branch below
			// rewrites one slot and writes the result back through the Dso.
			string oldOrderNumber=OrderNumber;
			if(propertyName.ToUpper().Equals("IEDTYPE")){
				// Example: REF543R becomes REF543, because the order number keeps six type
				// characters and the R variants are carried by the hardware number.
				string replace = newPropertyValue.ToString();
				if(replace.Length > 6 && replace.Substring(6, 1).Equals("R"))replace=replace.Substring(0,6);
                // Overwrites positions 0 to 5. With the default "REF543KC127AAAA" and REF541 this
                // gives "REF541KC127AAAA". When the current number is shorter than six characters,
                // replaceOrderNumber returns an empty string, which is handled next.
                oldOrderNumber = replaceOrderNumber(oldOrderNumber, replace, 0);
				// With no usable order number, the type name cut to six characters stands alone as
				// the new order number.
				if(oldOrderNumber.Equals("")){
					oldOrderNumber = newPropertyValue.ToString();
					if(oldOrderNumber.Length > 6)oldOrderNumber = oldOrderNumber.Substring(0,6);
				}
				// Only REFType values get here: typed text has ended in the block above. A
				// failed parse leaves IEDType unchanged; the finally block writes the order number.
				try{
					this.IEDType = (REFType)Enum.Parse(typeof(REFType),newPropertyValue.ToString(), true);
				}catch{
				}finally {
					selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber );
				}
				// Each type owns one hardware number: REF541 115, REF541R 118, REF543 127, REF543R
				// 129, REF545 133. The inequality checks keep this write from bouncing back, since
				// the HARDWARENUMBER branch maps the other way. Any failure, such as a value that
				// cannot be cast, is ignored.
				try{
					if(IEDType == REFType.REF541 
				       && (HardwareNumberEnum)selectedNso.Dso.GetPropertyValue("HardwareNumber") != HardwareNumberEnum._115)
						selectedNso.Dso.SetPropertyValue("HardwareNumber", HardwareNumberEnum._115);
					else if(IEDType == REFType.REF541R
				       && (HardwareNumberEnum)selectedNso.Dso.GetPropertyValue("HardwareNumber") != HardwareNumberEnum._118)
						selectedNso.Dso.SetPropertyValue("HardwareNumber", HardwareNumberEnum._118);
					else if(IEDType == REFType.REF543 
				       && (HardwareNumberEnum)selectedNso.Dso.GetPropertyValue("HardwareNumber") != HardwareNumberEnum._127)
						selectedNso.Dso.SetPropertyValue("HardwareNumber", HardwareNumberEnum._127);
					else if(IEDType == REFType.REF543R
				       && (HardwareNumberEnum)selectedNso.Dso.GetPropertyValue("HardwareNumber") != HardwareNumberEnum._129)
						selectedNso.Dso.SetPropertyValue("HardwareNumber", HardwareNumberEnum._129);
					else if(IEDType == REFType.REF545 
				       && (HardwareNumberEnum)selectedNso.Dso.GetPropertyValue("HardwareNumber") != HardwareNumberEnum._133)
						selectedNso.Dso.SetPropertyValue("HardwareNumber", HardwareNumberEnum._133);
				}catch{
				}
			}else if(propertyName.ToUpper().Equals("ORDERNUMBER")){
				// The field is updated first; the token loop below reads the field, not
				// newPropertyValue.
				OrderNumber=((string)newPropertyValue);
				// More than 15 characters is reported, and the Dso value is set back to
				// oldPropertyValue.
				if(OrderNumber.Length > 15){
					new  PCMToolException(resourceManager.GetString("tooLongOrderNumber"), Category.Error);
					selectedNso.Dso.SetPropertyValue(propertyName, tableName, oldPropertyValue);
				}
				#region doChanges
				// Unchanged text does nothing, so writing back an identical order number ends a
				// chain of updates here.
				if(!newPropertyValue.ToString().Equals(oldPropertyValue.ToString())){
					string replace = "";
					// Eight tokens, one per order number field, in splitOrderNumber's positions. A
					// token is applied only when it differs from the current property; a token
					// that cannot be read sets the property named X when the object has one.
					for(int i=0;i<8;i++){
						int replaceInt=1;
						try{
							replace =  splitOrderNumber(OrderNumber,i);
						}catch(Exception ex){
							ex.ToString();
							// A token past the end of a shorter order number counts as an unknown
							// token, not as the previous slot's.
							replace = "";
						}
						switch(i){
							case 0:	
							// StartsWith lets the six-character token "REF543" leave a current
							// REF543R alone. The token "REF543R" (hardware 129) against a current
							// REF543 switches the type. An empty token matches every name and
							// changes nothing.
							if(!((REFType)IEDType).ToString().StartsWith(replace)){
								// -1 for any text that is not exactly one of the five names.
								replaceInt = getTypeEnumIndex(replace);
								if(replaceInt<0){
									try{
										if(selectedNso.Dso.HasProperty("X"))
											selectedNso.Dso.SetPropertyValue("X", "X");
									}catch{}
								}else{
									selectedNso.Dso.SetPropertyValue("IEDType",(REFType)replaceInt);
								}
							}
							break;case 1:
							string typeString = IEDType.ToString();
								// Turns the revision letter into its alphabet position, for
								// example "K" into 11; -1 when the token is not one character.
								replaceInt=getAlphabetEnumIndex(replace);
							
							//might be from text change
							bool doIt=true;
							// doIt is decided against the raw letter before clamping, so a letter
							// the current type does not accept is replaced by the current
							// revision, which is then written again. Example for REF543 at K:
							// token "B" gives 2, which is below 3, so RevisionREF543 is set to K.
							if(replaceInt>0){
								if(typeString.Equals("REF541")){
									if(((int)RevisionREF541)==replaceInt)doIt=false;
									// REF541 keeps 1 to 5 and 11; any other positive value becomes
									// the current revision.
									if(replaceInt>5 && replaceInt!=11)replaceInt=(int)RevisionREF541;
								}else if(typeString.Equals("REF541R")){
									if(((int)RevisionREF541R)==replaceInt)doIt=false;
									// REF541R keeps 1 to 3 and 11.
									if(replaceInt>3 && replaceInt!=11)replaceInt=(int)RevisionREF541R;
								}else if(typeString.Equals("REF543")){
									if(((int)RevisionREF543)==replaceInt)doIt=false;
									// REF543 keeps 3 to 8 and 11.
									if(replaceInt>11 || replaceInt<3 || replaceInt==9 || replaceInt==10)replaceInt=(int)RevisionREF543;
								}else if(typeString.Equals("REF543R")){
									if(((int)RevisionREF543R)==replaceInt)doIt=false;
									if(replaceInt>3 && replaceInt!=11)replaceInt=(int)RevisionREF543R;
								}else if(typeString.Equals("REF545")){
									if(((int)RevisionREF545)==replaceInt)doIt=false;
									if(replaceInt>5 && replaceInt!=11)replaceInt=(int)RevisionREF545;
								}
								// The property name is built from the type, for example
								// "RevisionREF543", so the write lands only on the revision
								// property of the current type.
								if(doIt){
								if(typeString.Equals("REF541")){
									string revision = "Revision"+IEDType;
									selectedNso.Dso.SetPropertyValue(revision,(REF541_3_5.REF541Revision)replaceInt);
								}else if(typeString.Equals("REF541R")){
									string revision = "Revision"+IEDType;
									selectedNso.Dso.SetPropertyValue(revision,(REF541RRevision)replaceInt);
								}
								else if(typeString.Equals("REF543")){
									string revision = "Revision"+IEDType;
									selectedNso.Dso.SetPropertyValue(revision,(REF541_3_5.REF543Revision)replaceInt);
								}else if(typeString.Equals("REF543R")){
									string revision = "Revision"+IEDType;
									selectedNso.Dso.SetPropertyValue(revision,(REF543RRevision)replaceInt);
								}else if(typeString.Equals("REF545")){
									string revision = "Revision"+IEDType;
									selectedNso.Dso.SetPropertyValue(revision,(REF541_3_5.REF545Revision)replaceInt);
								}}}else{
									// Reached when the token is not a single character or its code
									// is at or below '@', giving an index of zero or less.
									try{
										if(selectedNso.Dso.HasProperty("X"))
											selectedNso.Dso.SetPropertyValue("X", "X");
									}catch{}
								}
							break;case 2:
							replaceInt=getFunctionalityEnumIndex(replace);
							if(replaceInt<0 && !replace.Equals("X"))
							{
								try{
									if(selectedNso.Dso.HasProperty("X"))
										selectedNso.Dso.SetPropertyValue("X", "X");
								}catch{}
							}else {
								// Writes only when the letter differs from the current level's
								// name and is not the X placeholder.
								if(!replace.Equals(((FunctionalityLevelEnum)FunctionalityLevel).ToString())
									&& !replace.Equals("X"))
								selectedNso.Dso.SetPropertyValue("FunctionalityLevel",(FunctionalityLevelEnum)replaceInt);
							}
							break;case 3:
							replaceInt=getHardwareEnumIndex(replace);	
							if(replaceInt<0 && !replace.Equals("XXX")){
								try{
									if(selectedNso.Dso.HasProperty("X"))
										selectedNso.Dso.SetPropertyValue("X", "X");
								}catch{}
							}else {if(!replace.Equals("XXX") && !replace.Equals(((HardwareNumberEnum)HardwareNumber).ToString().Substring(1,3)))
								selectedNso.Dso.SetPropertyValue("HardwareNumber",(HardwareNumberEnum)replaceInt);}
							break;case 4:
							replaceInt=getAlphabetEnumIndex(replace);
							if(!Enum.IsDefined(typeof(AuxilaryVoltageEnum), replaceInt) && !replace.Equals("X")){
								try{
									if(selectedNso.Dso.HasProperty("X"))
										selectedNso.Dso.SetPropertyValue("X", "X");
								}catch{}
							}else {
								if(!replace.Equals(((AuxilaryVoltageEnum)AuxiliarVoltage).ToString()) 
									&& !replace.Equals("X"))
								selectedNso.Dso.SetPropertyValue("AuxiliarVoltage",(AuxilaryVoltageEnum)replaceInt);
							}
							// Position 12 is read but not mapped to any property.
							break;case 5:
							break;case 6:
							replaceInt=getAlphabetEnumIndex(replace);
							if(!Enum.IsDefined(typeof(SensorSupportEnum), replaceInt) && !replace.Equals("X")){
								try{
									if(selectedNso.Dso.HasProperty("X"))
										selectedNso.Dso.SetPropertyValue("X", "X");
								}catch{}
							}else {if(!replace.Equals(((SensorSupportEnum)SensorSupport).ToString()) && !replace.Equals("X"))
								selectedNso.Dso.SetPropertyValue("SensorSupport",(SensorSupportEnum)replaceInt);}
							break;
							case 7:
								replaceInt=getAlphabetEnumIndex(replace);
								if(!Enum.IsDefined(typeof(DisplaySupportEnum), replaceInt) && !replace.Equals("X")){
									try{
										if(selectedNso.Dso.HasProperty("X"))
											selectedNso.Dso.SetPropertyValue("X", "X");
									}catch{}
								}else {
									if(!replace.Equals(((DisplaySupportEnum)DisplaySupport).ToString()) && !replace.Equals("X"))
										selectedNso.Dso.SetPropertyValue("DisplaySupport",(DisplaySupportEnum)replaceInt);
								}
							break;
						}
					}
				}
				#endregion doChanges
			}else if(propertyName.Length > 7 && propertyName.ToUpper().Substring(0, 8).Equals("REVISION")){
                string replace = newPropertyValue.ToString();
                // With "REF543KC127AAAA" and "E", the template becomes "XXXXXXEXXXXXAXX" and is
                // then filled from the current number, giving "REF543EC127AAAA".
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 6);
                if (((REFType)IEDType).ToString().Equals("REF541"))
                    RevisionREF541 = (REF541Revision)newPropertyValue;
                else if (((REFType)IEDType).ToString().Equals("REF541R"))
                    RevisionREF541R = (REF541RRevision)newPropertyValue;
                else if (((REFType)IEDType).ToString().Equals("REF543"))
                    RevisionREF543 = (REF543Revision)newPropertyValue;
                else if (((REFType)IEDType).ToString().Equals("REF543R"))
                    RevisionREF543R = (REF543RRevision)newPropertyValue;
                else if (((REFType)IEDType).ToString().Equals("REF545"))
                    RevisionREF545 = (REF545Revision)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
			}else if(propertyName.ToUpper().Equals("FUNCTIONALITYLEVEL")){
                // The functionality letter goes to position 7.
                string replace = newPropertyValue.ToString();
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 7);
				FunctionalityLevel= (FunctionalityLevelEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
			}else if(propertyName.ToUpper().Equals("HARDWARENUMBER")){
				// Drops the leading underscore: _129 becomes "129", which is written at positions
				// 8 to 10.
				string replace = newPropertyValue.ToString().Substring(1,newPropertyValue.ToString().Length-1);
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 8);
				HardwareNumber= (HardwareNumberEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
				// Maps the hardware number back to its type, the inverse of the table applied
				// after an IEDType change; the checks skip the write when the type already
				// matches.
				try{
					if(newPropertyValue.ToString().Equals("_115") 
					       && (REFType)selectedNso.Dso.GetPropertyValue("IEDType")!=REFType.REF541)
						selectedNso.Dso.SetPropertyValue("IEDType", REFType.REF541);
					else if(newPropertyValue.ToString().Equals("_118") 
					       && (REFType)selectedNso.Dso.GetPropertyValue("IEDType")!=REFType.REF541R)
						selectedNso.Dso.SetPropertyValue("IEDType", REFType.REF541R);
					else if(newPropertyValue.ToString().Equals("_127") 
					       && (REFType)selectedNso.Dso.GetPropertyValue("IEDType")!=REFType.REF543)
						selectedNso.Dso.SetPropertyValue("IEDType", REFType.REF543);
					else if(newPropertyValue.ToString().Equals("_129") 
					       && (REFType)selectedNso.Dso.GetPropertyValue("IEDType")!=REFType.REF543R)
						selectedNso.Dso.SetPropertyValue("IEDType", REFType.REF543R);
					else if(newPropertyValue.ToString().Equals("_133") 
					       && (REFType)selectedNso.Dso.GetPropertyValue("IEDType")!=REFType.REF545)
						selectedNso.Dso.SetPropertyValue("IEDType", REFType.REF545);
				}catch{}
			}else if(propertyName.ToUpper().Equals("AUXILIARVOLTAGE")){
                string replace = newPropertyValue.ToString();
                // The voltage letter goes to position 11.
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 11);
				AuxiliarVoltage= (AuxilaryVoltageEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
			}else if(propertyName.ToUpper().Equals("SENSORSUPPORT")){
                string replace = newPropertyValue.ToString();
                // The sensor letter goes to position 13.
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 13);
				SensorSupport= (SensorSupportEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
            }
            else if (propertyName.ToUpper().Equals("DISPLAYSUPPORT"))
            {
                string replace = newPropertyValue.ToString();
                // The display letter goes to position 14.
                oldOrderNumber = buildOrderNumber(oldOrderNumber, replace, 14);
				DisplaySupport= (DisplaySupportEnum)newPropertyValue;
                selectedNso.Dso.SetPropertyValue("OrderNumber", oldOrderNumber);
			}
			#endregion OrderNumber
		}
		
		public void ObjectDelete(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject parentNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject sentencedToDeathNso, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
		}
		
		/// <summary>
		/// Only the Pre phase is used: the parent's kernel replaces any kernel given by Initialize.
		/// Other phases do nothing.
		/// </summary>
		public void ObjectCreate(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject parentNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject newNso, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
			if(phase.Equals(HookPhase.Pre)){
				kernel = parentNso.Kernel;
			}
		}
		
		public void ObjectCopy(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject sourceNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject newParentNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject newNso, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{
		}
		
		public void ObjectMove(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject toBeMovedNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject sourceParentNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject targetParentNso, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
		{

		}

        public void ObjectInsert(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject toBeMovedNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject sourceParentNso, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject targetParentNso, DRAVEVIO.PCM.PCMInterfaces.HookPhase phase)
        {
        }

        #endregion
		#region general purpose methods
		/// <summary>
		/// Returns a full order number in which only the slot at pos comes from replace; every 'X'
		/// left in the template is copied from current. Position 12 always comes out 'A', and if
		/// current is shorter than the template, the trailing template characters stay 'X'.
		/// </summary>
		private string buildOrderNumber(string current, string replace,int pos){
			string ords = fillOrderNumber(replace,pos);
            char[] localTemp = ords.ToCharArray();
			int m = 0;
			foreach(char c in current){
				if(localTemp[m]=='X')localTemp[m]=c;
				m++;
			}
            return new string(localTemp);
		}
		
		/// <summary>
		/// The template is 14 'X' with an 'A' inserted at index 12, giving 15 characters,
		/// "XXXXXXXXXXXXAXX"; the token is then written at pos.
		/// </summary>
		private string fillOrderNumber(string tokenValue, int pos){
			string localOrd="";
            localOrd = localOrd.PadLeft(14, 'X');
            localOrd = localOrd.Insert(12, "A");
			localOrd = replaceOrderNumber(localOrd, tokenValue,pos);
			return localOrd;
		}
		
		
		/// <summary>
		/// Exact, case-sensitive match to the five REFType names, returning the enum values; -1
		/// otherwise.
		/// </summary>
		private int getTypeEnumIndex(string searchItem){
			int ret=-1;
			if(searchItem.Equals("REF541")) ret = 1;
			else if(searchItem.Equals("REF541R"))ret = 2;
			else if(searchItem.Equals("REF543"))ret = 3;
			else if(searchItem.Equals("REF543R"))ret = 4;
			else if(searchItem.Equals("REF545"))ret = 5;
			return ret;
		}
		/// <summary>
		/// Three-digit text to a HardwareNumberEnum value; -1 for anything else, including "XXX".
		/// </summary>
		private int getHardwareEnumIndex(string searchItem){
			int ret=-1;
			if(searchItem.Equals("115"))ret = 1;
			else if(searchItem.Equals("118"))ret = 2;
			else if(searchItem.Equals("127"))ret = 3;
			else if(searchItem.Equals("129"))ret = 4;
			else if(searchItem.Equals("133"))ret = 5;
			return ret;
		}
		
		/// <summary>
		/// Accepts one character only and returns its code minus 64, so 'A' gives 1 and 'K' gives
		/// 11, while lowercase 'a' gives 33. Empty or longer text gives -1.
		/// </summary>
		private int getAlphabetEnumIndex(string searchItem){
			int ret=-1;
			if(searchItem.Length==1){
				char[] local = searchItem.ToCharArray();
				ret=local[0]-64;
			}
			return ret;
		}
		
		/// <summary>
		/// Explicit table for the non-alphabetic FunctionalityLevelEnum values; -1 for any other
		/// text.
		/// </summary>
		private int getFunctionalityEnumIndex(string searchItem){
			int ret=-1;
			if(searchItem.Equals("C")) ret = 1;
			else if(searchItem.Equals("B"))ret = 2;
			else if(searchItem.Equals("M"))ret = 3;
			return ret;
		}
		
		/// <summary>
		/// Copies ordernumber while overwriting the characters from pos with rep, keeping the total
		/// length. A trailing R or r on rep is removed first, so "REF541R" writes "REF541".
		/// Example: ("XXXXXXXXXXXXAXX", "127", 8) gives "XXXXXXXX127XAXX". If ordernumber is
		/// shorter than pos plus the token length, the result is an empty string.
		/// </summary>
		private string replaceOrderNumber(string ordernumber, string rep, int pos){
			int repsize=0;
            string replacer = rep;
            if (replacer.Length > 0 && replacer.ToUpper().EndsWith("R"))
                replacer = replacer.Remove(replacer.Length - 1, 1);
            // Work buffer of 256 characters; only the copied length is turned into the result
            // string.
            char[] localTemp=new char[256];
            localTemp[0]='\0';
			int localTempSize=0;
			repsize = replacer.Length + pos;
			if(ordernumber.Length>=repsize){
				char[] local = ordernumber.ToCharArray();
				for(localTempSize=0;localTempSize<ordernumber.Length;localTempSize++){
					// At pos the whole token is written in one go; the decrement offsets the
					// loop's increment, so copying resumes at pos plus the token length.
					if(localTempSize == pos){
						local = replacer.ToCharArray();
						for(int i=0;i<replacer.Length;i++){
							localTemp[localTempSize]=local[i];
							localTempSize++;
						}
						localTempSize--;
						local = ordernumber.ToCharArray();
					}else localTemp[localTempSize]=local[localTempSize];
				}
			}
            return new string(localTemp, 0, localTempSize);
		}
		
		/// <summary>
		/// Returns one token by fixed position. A number under seven characters is padded with 'X'
		/// to fifteen, so "REF543" yields "REF543" for token 0 and "X" or "XXX" for the others. A
		/// number of seven to fourteen characters is not padded, and a Substring past its end
		/// throws.
		/// </summary>
		private string splitOrderNumber(string ordernumber, int tokenIndex){
			string ret = "";
            string hwNumber = "";
            if (ordernumber.Length < 7)
                ordernumber = ordernumber.PadRight(15, 'X');
            switch (tokenIndex)
            {
                case 0:
                    hwNumber = ordernumber.Substring(8, 3);
                    // The six-character type field has no room for the R: hardware 118 or 129 adds
                    // it, so "REF541KC118AAAA" gives "REF541R".
                    if (hwNumber == "118" || hwNumber == "129")
                        ret = ordernumber.Substring(0, 6) + "R";
                    else
                        ret = ordernumber.Substring(0, 6);
                    break;
                case 1:
                    ret = ordernumber.Substring(6, 1);
                    break;
                case 2:
                    ret = ordernumber.Substring(7, 1);
                    break;
                case 3:
                    ret = ordernumber.Substring(8, 3);
                    break;
                case 4:
                    ret = ordernumber.Substring(11, 1);
                    break;
                case 5:
                    ret = ordernumber.Substring(12, 1);
                    break;
                case 6:
                    ret = ordernumber.Substring(13, 1);
                    break;
                case 7:
                    ret = ordernumber.Substring(14, 1);
                    break;
            }
            
			return ret;
		}
		#endregion general purpose methods
		#region properties

		/// <summary>
		/// Plain backing field; PropertyChange sets it after parsing and reads it to choose the
		/// revision property and the hardware mapping.
		/// </summary>
		[LocalizableCategory("Hardware")]
		public REF541_3_5.REFType IEDType 
        {
			get
			{
				return refType;
			}
			set
			{
				refType=value;
			}
		}
		
		#region RevisionProperties
		
		/// <summary>
		/// Hidden until IEDType selects REF541; InitializePropertyAttributes and PropertyChange
		/// switch the Browsable attribute on the property specs.
		/// </summary>
		[LocalizableCategory("Hardware")]          
        [Browsable(false)]
		public REF541_3_5.REF541Revision RevisionREF541
		{
			get
			{
				return revisionREF541;
			}
			set
			{
				revisionREF541=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [Browsable(false)]
		public REF541_3_5.REF541RRevision RevisionREF541R
		{
			get
			{
				return revisionREF541R;
			}
			set
			{
				revisionREF541R=value;
			}
		}
		
		/// <summary>
		/// The only revision property browsable from the start, matching the default type REF543.
		/// </summary>
		[LocalizableCategory("Hardware")]
        [Browsable(true)]
		public REF541_3_5.REF543Revision RevisionREF543
		{
			get
			{
				return revisionREF543;
			}
			set
			{
				revisionREF543=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [Browsable(false)]
		public REF541_3_5.REF543RRevision RevisionREF543R
		{
			get
			{
				return revisionREF543R;
			}
			set
			{
				revisionREF543R=value;
			}
		}

		[LocalizableCategory("Hardware")]
        [Browsable(false)]
		public REF541_3_5.REF545Revision RevisionREF545
		{
			get
			{
				return revisionREF545;
			}
			set
			{
				revisionREF545=value;
			}
		}
		#endregion
		[LocalizableCategory("Software")]
        [GlobalizedProperty("functionalityLevel", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public REF541_3_5.FunctionalityLevelEnum FunctionalityLevel 
        {
			get
			{
				return functionalityLevel;
			}
			set
			{
				functionalityLevel=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [GlobalizedProperty("auxiliarVoltage", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public REF541_3_5.AuxilaryVoltageEnum AuxiliarVoltage 
        {
			get
			{
				return auxilaryVoltage;
			}
			set
			{
				auxilaryVoltage=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [GlobalizedProperty("displaySupport", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public REF541_3_5.DisplaySupportEnum DisplaySupport 
        {
			get
			{
				return displaySupport;
			}
			set
			{
				displaySupport=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [GlobalizedProperty("hwNumber", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public REF541_3_5.HardwareNumberEnum HardwareNumber 
        {
			get
			{
				return hardwareNumber;
			}
			set
			{
				hardwareNumber=value;
			}
		}
		
		[LocalizableCategory("Hardware")]
        [GlobalizedProperty("sensorSupport", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public REF541_3_5.SensorSupportEnum SensorSupport 
        {
			get
			{
				return sensorSupport;
			}
			set
			{
				sensorSupport=value;
			}
		}
		
		/// <summary>
		/// Setting it only stores text; the token parsing runs in PropertyChange when the change
		/// arrives through the Dso.
		/// </summary>
		[LocalizableCategory("orderNumber")]
        [GlobalizedProperty("ordNumber", Table = "Dyn_REF541_3_5.resx")]
        [Browsable(true)]
		public string OrderNumber 
		{
			get
			{
				return orderNumber;
			}
			set
			{
				orderNumber=value;
			}
		}
		#endregion properties

        

        #region Verb Handling and Dialogs
      
		/// <summary>
		/// Hands the selected object to the import helper with no function block list and no mimic
		/// path, unlike the wizard route.
		/// </summary>
		private void import_Click(object sender, PCMVerbEventArgs e)	
		{								
            import.ImportConfiguration(e.Nso, null, null);
		}					
		
		/// <summary>
		/// Exports the selected object through the same helper.
		/// </summary>
		private void export_Click(object sender, PCMVerbEventArgs e)	
		{
			import.ExportFile(e.Nso);
		}	
		
		/// <summary>
		/// Creates one informational PCMToolMessage per running tool and one per tool descriptor,
		/// each tagged with the object's caption.
		/// </summary>
		private void nuller_Click(object sender, PCMVerbEventArgs e)
		{
            foreach (DRAVEVIO.PCM.PCMInterfaces.IPCMTool item in e.Nso.Kernel.GetRunningTools())
            {
                new PCMToolMessage("Running ToolName: " + item.Name, Category.Informational, "", e.Nso.Caption);
            }
            foreach (DRAVEVIO.PCM.PCMInterfaces.IPCMTool item in e.Nso.Kernel.GetToolDescriptorInstances())
            {
                new PCMToolMessage("Descriptor ToolName: " + item.Name, Category.Informational, "", e.Nso.Caption);
            }
		}
        #endregion Verb Handling and Dialogs

        #region IPCMParameterDispatcherBroker Members
		
        /// <summary>
        /// Returns a new dispatcher on each call.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Tools.PST.IPCMParameterDispatcher GetParameterDispatcher()
		{
			return new ParameterDispatcher.ParameterDispatcher();
		}
		
        #endregion

        #region IPCMParameterTypeDataBroker members

        #region GetParameters

		#region GetDescriptionFileDirectory
		/// <summary>
		/// Resolves the Parameters folder beside the assembly of the parent IED's object type. Any
		/// failure, including no parent IED, yields an empty string, and Path.Combine with an empty
		/// first part then gives a path relative to the working directory.
		/// </summary>
		private string GetDescriptionFileDirectory( DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso )
		{
			string directory = "";
			string subDirectory = "";

			try
			{
				// The descriptor is looked up by the parent IED's type name, so the folder follows
				// that type's assembly rather than this one.
				directory = nso.Kernel.GetObjectTypeDescriptorInstance( GetParentIEDNso( nso ).PCMObjectType.Name ).GetType().Assembly.Location.ToString();
				// Drops the file name, keeping everything before the last directory separator.
				directory = directory.Substring( 0, directory.LastIndexOf( System.IO.Path.DirectorySeparatorChar ) );
				subDirectory = System.IO.Path.Combine( directory, "Parameters" );
			}
			catch { }

			return subDirectory;
		}
		#endregion GetDescriptionFileDirectory

		#region GetParentIEDNso
		/// <summary>
		/// Walks up from the selected object to the owning device node. Returns null when the walk
		/// reaches a null parent or an Unknown node, for any other structure type, and on any
		/// exception.
		/// </summary>
		private DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject GetParentIEDNso( DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject selectedNso )
		{
			DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject currentNso = selectedNso;
			try
			{
				//Make sure the currentNso is an IED
                if (selectedNso.StructureType == DataStructureType.ProductNavigator)
				{
					// In the product navigator either an IED or a GatewayBay ends the walk, and
					// the starting node itself counts.
					while ( (currentNso.Dso.DataStructureObjectType != DataStructureObjectType.IED) && (currentNso.Dso.DataStructureObjectType != DataStructureObjectType.GatewayBay) )
					{
						currentNso = currentNso.GetParent();
						if ( ( currentNso == null ) || ( currentNso.Dso.DataStructureObjectType == DataStructureObjectType.Unknown) )
						{
							currentNso = null;
							break;
						}
					}
				}
                else if (selectedNso.StructureType == DataStructureType.CommunicationNavigator)
				{
					string protocol = GetProtocol(selectedNso);
                    // Non-IEC61850 protocols, including an empty protocol, stop at an IED;
                    // IEC61850 protocols pass IEDs and stop at a GatewayBay.
                    if (!protocol.StartsWith("IEC61850"))
                    {
                        while (currentNso.Dso.DataStructureObjectType != DataStructureObjectType.IED)
                        {
                            currentNso = currentNso.GetParent();
                            if ((currentNso == null) || (currentNso.Dso.DataStructureObjectType == DataStructureObjectType.Unknown))
                            {
                                currentNso = null;
                                break;
                            }
                        }
                    }
					else
					{
						while (currentNso.Dso.DataStructureObjectType != DataStructureObjectType.GatewayBay)
						{
							currentNso = currentNso.GetParent();
							if ((currentNso == null) || (currentNso.Dso.DataStructureObjectType == DataStructureObjectType.Unknown))
							{
								currentNso = null;
								break;
							}
						}
					}
				}
				else
				{
					currentNso = null;
				}
			}
			catch
			{
				currentNso = null;
			}

			return currentNso;
		}
		#endregion GetParentIEDNso

		#region GetProtocol
		/// <summary>
		/// Finds the nearest ProtocolName above the object in the communication structure. From any
		/// other active structure, the object is first mapped into the communication structure; an
		/// object not present there gives an empty string.
		/// </summary>
		private string GetProtocol(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
		{
            DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject currentNso = null;
			string protocol = "";
            // Reads the active structure through the kernel field, but the list of structures
            // through nso.Kernel.
            if (!(kernel.Navigator.ActiveStructure.StructureType.Equals(DataStructureType.CommunicationNavigator)))
			{
				//Get commstruct
				DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructure[] structures = nso.Kernel.Navigator.GetStructures();
				DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructure commStruct=null;
				foreach ( DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructure item in structures )
				{
                    if (item.StructureType.Equals(DataStructureType.CommunicationNavigator))
                    {
						commStruct=item;
						break;
					}
				}
			
				//iterate thru object
				try
				{
                    if (((DataStructureObject)nso.Dso).DataStructureTypeCollection.Contains(DataStructureType.CommunicationNavigator))
                    {
						// If no communication structure exists, commStruct is still null here; the
						// resulting exception is caught and gives an empty string.
						currentNso = commStruct.GetObject(nso.Dso);
					}
					else
					{
						return "";
					}
				}
				catch
				{
					return "";
				}
			}
			else
			{
				currentNso = nso;
			}

            // Stops at the first node with ProtocolName, at a null parent or at an Unknown node;
            // only the first case changes the empty result.
            while (true)
            {
                if (currentNso == null) { break; }
                if (currentNso.Dso.DataStructureObjectType.Equals(DataStructureObjectType.Unknown)) { break; }

                if (currentNso.Dso.HasProperty("ProtocolName"))
                {
                    protocol = (string)currentNso.Dso.GetPropertyValue("ProtocolName");
                    break;
                }
                else
                {
                    currentNso = currentNso.GetParent();
                }
            }

			return protocol;
		}
		#endregion GetProtocol

		#region GetLanguage
		/// <summary>
		/// Two-letter code from the UMS tool's current culture, for example "de-DE" gives "de". Any
		/// failure, such as no kernel, no UMS tool or a culture name under two characters, gives
		/// "EN".
		/// </summary>
		private string GetLanguage()
		{
			string language = "";
			try
			{
				DRAVEVIO.PCM.PCMInterfaces.IPCMUserManagement userManager = (DRAVEVIO.PCM.PCMInterfaces.IPCMUserManagement)kernel.GetToolDescriptorInstance("UMS");
				language = userManager.GetCurrentCulture().Name.Substring(0,2);
			}
			catch {}
			if (language == "") { return "EN"; }
			else { return language; }
		}
		#endregion GetLanguage
		
        #region GetStandard
        
        /// <summary>
        /// Always IEC; the file lookups still carry a fallback for a standard folder that lacks the
        /// file.
        /// </summary>
        private string GetStandard()
        {
            return "IEC";
        }
        #endregion GetStandard
		
		#endregion GetParameters
        #region GetConPackRootDirectory
        /// <summary>
        /// Returns the folder of this assembly, or two levels up when its parent folder is named
        /// PCMFrame in any letter case. Example: Root\PCMFrame\Types gives Root.
        /// </summary>
        private string GetConPackRootDirectory()
        {
            string directory = "";

            directory = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);
            if (string.Compare(System.IO.Directory.GetParent(directory).Name, "PCMFrame", true) == 0)
                directory = System.IO.Directory.GetParent(directory).Parent.FullName;

            return directory;
        }
        #endregion GetConPackRootDirectory
		
        #region GetParameters None LN
        /// <summary>
        /// Only objects whose PCMObjectType.Type is 406 get data; any other type returns null. The
        /// description file is &lt;FunctionID&gt;_&lt;FunctionRevision&gt;.xml in the Parameters
        /// folder, so F1 and 2 give F1_2.xml, with texts from F1_2.resources.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[] GetParameters(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
        {

            XmlTextReader parameterDescriptionFileReader = null;
            ResourceManager languageSupport = null;
            string FunctionID = "";
            string FunctionRevision = "";
            if ((int)nso.PCMObjectType.Type == 406)
            {
                try
                {
                    if (nso.Dso.HasProperty("FunctionID"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (nso.Dso.HasProperty("FunctionRevision"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision");
                }
                catch
                {
                    // A failed read is reported, but the method carries on with what was read;
                    // with neither value the file name becomes "_.xml".
                    new PCMToolException(resourceManager.GetString("invalidProperties"));
                }

                string xmlFilePath = "";
                string languageSupportPath = "";

                xmlFilePath = System.IO.Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                // Resources are looked up in Language Support\<language>\<standard>, falling back
                // to EN\<standard> when the file is absent there.
                languageSupportPath = System.IO.Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                if (!System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(languageSupportPath, GetStandard()), FunctionID + "_" + FunctionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("languageNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.Warning, "", nso.Caption);
                    languageSupportPath = System.IO.Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                }
                languageSupportPath = System.IO.Path.Combine(languageSupportPath, GetStandard());
                if (!System.IO.File.Exists(System.IO.Path.Combine(languageSupportPath, FunctionID + "_" + FunctionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("standardNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.Warning, "", nso.Caption);
                    // If the file is still missing, one more IEC level is appended, so after the
                    // EN fallback the lookup ends in Language Support\EN\IEC\IEC.
                    languageSupportPath = languageSupportPath = System.IO.Path.Combine(languageSupportPath, "IEC");
                }

                // Both the XML and the .resources file must exist; otherwise an error is reported
                // and null is returned.
                if ((System.IO.File.Exists(xmlFilePath)) && (System.IO.File.Exists(System.IO.Path.Combine(languageSupportPath, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader = new XmlTextReader(xmlFilePath);
                        // With no resolver, DTDs and external entities named in the file are not
                        // fetched.
                        parameterDescriptionFileReader.XmlResolver = null;
                        
                        // Reads <FunctionID>_<FunctionRevision>.resources straight from the
                        // folder, without satellite assemblies.
                        languageSupport = ResourceManager.CreateFileBasedResourceManager((FunctionID + "_" + FunctionRevision),
                            languageSupportPath, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }

                    ArrayList parameterData = new ArrayList();
                    // Every start element commonSA:Parameter becomes one ParameterData built from
                    // its cases attribute and inner XML. ReadInnerXml moves the reader past the
                    // element, so its content is not visited again by Read.
                    while (parameterDescriptionFileReader.Read())
                    {
                        if ((parameterDescriptionFileReader.Prefix.Equals("commonSA")) &&
                            (parameterDescriptionFileReader.LocalName.Equals("Parameter") &&
                            (parameterDescriptionFileReader.NodeType != System.Xml.XmlNodeType.EndElement)))
                        {                            
                            parameterData.Add(new PST.ParameterData(parameterDescriptionFileReader.GetAttribute("cases"),
                                parameterDescriptionFileReader.ReadInnerXml(), languageSupport));
                        }
                    }

                    languageSupport = null;
                    parameterDescriptionFileReader.Close();
                    return ((DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[])(parameterData.ToArray(typeof(DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData))));
                }
                else
                {
                    new PCMToolException(resourceManager.GetString("invalidPath"));
                    return null;
                }
            }
            return null;
        }

        /// <summary>
        /// Uses the same file resolution as GetParameters, but loads the whole XML into an
        /// XmlDocument and lets MenuBuilder turn it into a menu tree with the resource manager for
        /// texts.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu GetMenu(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
        {
            XmlDocument parameterDescriptionFileReader = new XmlDocument();
            parameterDescriptionFileReader.XmlResolver = null;
            ResourceManager languageSupport = null;
            string FunctionID = "";
            string FunctionRevision = "";
            if ((int)nso.PCMObjectType.Type == 406)
            {
                try
                {
                    if (nso.Dso.HasProperty("FunctionID"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID");
                    if (nso.Dso.HasProperty("FunctionRevision"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision");
                }
                catch
                {
                    new PCMToolException(resourceManager.GetString("invalidProperties"));
                }

                string xmlFilePath = "";
                string languageSupportPath = "";

                xmlFilePath = System.IO.Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                languageSupportPath = System.IO.Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                if (!System.IO.File.Exists(System.IO.Path.Combine(System.IO.Path.Combine(languageSupportPath, GetStandard()), FunctionID + "_" + FunctionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("languageNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.Warning, "", nso.Caption);
                    languageSupportPath = System.IO.Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                }
                languageSupportPath = System.IO.Path.Combine(languageSupportPath, GetStandard());
                if (!System.IO.File.Exists(System.IO.Path.Combine(languageSupportPath, FunctionID + "_" + FunctionRevision + ".resources")))
                {
                    new PCMToolMessage(resourceManager.GetString("standardNotSupported") + ": " + GetLanguage() + ". " + resourceManager.GetString("defaulting"),
                        Category.Warning, "", nso.Caption);
                    languageSupportPath = languageSupportPath = System.IO.Path.Combine(languageSupportPath, "IEC");
                }

                if ((System.IO.File.Exists(xmlFilePath)) && (System.IO.File.Exists(System.IO.Path.Combine(languageSupportPath, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader.Load(xmlFilePath);
                        languageSupport = ResourceManager.CreateFileBasedResourceManager((FunctionID + "_" + FunctionRevision),
                            languageSupportPath, null);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return null;
                    }
                }
                else
                {
                    new PCMToolException(resourceManager.GetString("invalidPath"));
                    return null;
                }

                PST.MenuBuilder menuBuilder = new PST.MenuBuilder();
                DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu mainMenu = menuBuilder.GetMenu(parameterDescriptionFileReader, languageSupport);

                // An empty root caption is replaced by the object's caption; a null caption is
                // left as it is.
                if (((PST.ParameterMenu)mainMenu).Caption != null)
                    if (((PST.ParameterMenu)mainMenu).Caption == "")
                        ((PST.ParameterMenu)mainMenu).Caption = nso.Caption;

                languageSupport = null;
                parameterDescriptionFileReader = null;
                return (mainMenu);
            }
            return null;
        }
        #endregion GetParameters None LN

        #region GetParameters LN
        /// <summary>
        /// LN variant of GetParameters. The object's DataStructureObjectType must be 410, and
        /// anything else throws. FunctionID and FunctionRevision come from
        /// DRAVEVIOParameterDataPropertyTable. The resource folder is passed back through
        /// resourceFileDirectory even when null is returned.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[] GetParametersForLNs(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso, out string resourceFileDirectory)
        {
            ArrayList parameterData = new ArrayList();
            XmlTextReader parameterDescriptionFileReader = null;
            ResourceManager languageSupport = null;
            string FunctionID = "";
            string FunctionRevision = "";
            resourceFileDirectory = "";
            if ((int)nso.Dso.DataStructureObjectType == 410)
            {
                bool FuncIdRevReadSuccess = true;
                #region read functionID and initialize languageSupport
                FuncIdRevReadSuccess = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FuncIdRevReadSuccess = false;
                }
                string xmlFilePath = "";

                xmlFilePath = Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                resourceFileDirectory = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                // Unlike GetParameters, these fallbacks test only whether the folders exist, not
                // whether the .resources file is in them.
                if (!System.IO.Directory.Exists(resourceFileDirectory))
                    resourceFileDirectory = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                resourceFileDirectory = Path.Combine(resourceFileDirectory, GetStandard());
                if (!System.IO.Directory.Exists(resourceFileDirectory))
                    resourceFileDirectory = resourceFileDirectory = Path.Combine(resourceFileDirectory, "IEC");
                #endregion read functionID and initialize languageSupport
                // A failed read of the IDs returns null here even when files with those names
                // exist.
                if ((FuncIdRevReadSuccess) && (System.IO.File.Exists(xmlFilePath)) && (System.IO.File.Exists(Path.Combine(resourceFileDirectory, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader = new XmlTextReader(xmlFilePath);
                        parameterDescriptionFileReader.XmlResolver = null;

                        languageSupport = ResourceManager.CreateFileBasedResourceManager((FunctionID + "_" + FunctionRevision),
                            resourceFileDirectory, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }
                    
                    while (parameterDescriptionFileReader.Read())
                    {
                        if ((parameterDescriptionFileReader.Prefix.Equals("commonSA")) &&
                            (parameterDescriptionFileReader.LocalName.Equals("Parameter") &&
                            (parameterDescriptionFileReader.NodeType != System.Xml.XmlNodeType.EndElement)))
                        {
                            // Unlike GetParameters, the nso is passed to each ParameterData as
                            // well.
                            parameterData.Add(new PST.ParameterData(parameterDescriptionFileReader.GetAttribute("cases"),
                                parameterDescriptionFileReader.ReadInnerXml(), languageSupport, nso));
                        }
                    }
                    languageSupport = null;
                    parameterDescriptionFileReader.Close();
                    return ((DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[])(parameterData.ToArray(typeof(DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData))));
                }
                else
                {
                    return null;
                }
            }
            else
            {
                throw new Exception("Given nso was not of type LN.");
            }
        }
        #endregion GetParameters LN

        #region GetLanguageMappings
        /// <summary>
        /// Every call throws; no descriptions are provided here.
        /// </summary>
        public System.Collections.Hashtable GetACTDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Builds a key-to-text table from Communication\Language
        /// Support\&lt;xx&gt;\&lt;standard&gt;\&lt;xx&gt;_&lt;standard&gt;.txt under the package
        /// root, where xx is the first two characters of the culture name. A missing file switches
        /// to en\IEC\en_IEC.txt and creates a PCMToolException about it.
        /// </summary>
        public System.Collections.Hashtable GetCommunicationEventDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            string conPackRootDirectory = "";
            System.Collections.Hashtable eventListDescriptions = new System.Collections.Hashtable();
            System.Globalization.CultureInfo language = culture;
            string localStandard = standard;

            conPackRootDirectory = GetConPackRootDirectory();

            if (!(conPackRootDirectory.Equals("")))
            {
                string textFilePath = "";

                textFilePath = System.IO.Path.Combine(System.IO.Path.Combine(
                    System.IO.Path.Combine(System.IO.Path.Combine(conPackRootDirectory, "Communication"),
                    "Language Support"), language.Name.Substring(0, 2)), localStandard);
                // For culture de-DE and standard IEC the file name is de_IEC.txt.
                textFilePath = System.IO.Path.Combine(textFilePath, language.Name.Substring(0, 2) + "_" + localStandard + ".txt");

                if (!(System.IO.File.Exists(textFilePath)))
                {
                    localStandard = "IEC";
                    textFilePath = System.IO.Path.Combine(System.IO.Path.Combine(
                        System.IO.Path.Combine(System.IO.Path.Combine(conPackRootDirectory, "Communication"),
                        "Language Support"), "en"), localStandard);
                    textFilePath = System.IO.Path.Combine(textFilePath, "en" + "_" + localStandard + ".txt");

                    new PCMToolException("The language (" + culture.Name + ") or standard (" + standard + ") is not supported. " + "Returning defaults.");
                }

                string equalString = "=";
                char[] EqualTo = equalString.ToCharArray();
                string[] localData = null;

                try
                {
                    using (System.IO.StreamReader textFileReader = new System.IO.StreamReader(textFilePath))
                    {
                        string eachLine;

                        while ((eachLine = textFileReader.ReadLine()) != null)
                        {
                            // Splitting on '=' and rejoining the rest keeps '=' inside values:
                            // "a=b=c" stores key "a" with value "b=c". Lines without '=' are
                            // skipped, and the first line for a key wins.
                            localData = eachLine.Split(EqualTo);

                            if (localData.Length == 2)
                            {
                                if (!(eventListDescriptions.Contains(localData[0])))
                                    eventListDescriptions.Add(localData[0], localData[1]);
                            }
                            else if (localData.Length > 2)
                            {
                                string value = localData[1];
                                for (int i = 2; i < localData.Length; i++)
                                    value += "=" + localData[i];
                                if (!(eventListDescriptions.Contains(localData[0])))
                                    eventListDescriptions.Add(localData[0], value);
                            }
                        }
                        textFileReader.Close();
                    }
                }
                catch (Exception ex)
                {
                    // Read errors, including a missing fallback file, are rethrown as a plain
                    // Exception that carries only the original message.
                    throw new Exception("Error while getting language mappings.\n" + ex.Message);
                }
            }

            return eventListDescriptions;
        }

        public System.Collections.Hashtable GetEventListDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public System.Collections.Hashtable GetGDEDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        /// <summary>
        /// Merges every resource file in Parameters\Language Support\&lt;xx&gt;\&lt;standard&gt;
        /// into one table; a missing folder switches to en\IEC. A key already present keeps its
        /// first value, so file enumeration order decides clashes.
        /// </summary>
        public System.Collections.Hashtable GetParameterDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            string conPackRootDirectory = "";
            System.Collections.Hashtable parameterDescriptions = new System.Collections.Hashtable();
            System.Globalization.CultureInfo language = culture;
            string localStandard = standard;

            conPackRootDirectory = GetConPackRootDirectory();

            if (!(conPackRootDirectory.Equals("")))
            {
                string languageResourceFilePath = "";

                languageResourceFilePath = System.IO.Path.Combine(System.IO.Path.Combine(
                    System.IO.Path.Combine(System.IO.Path.Combine(conPackRootDirectory, "Parameters"),
                    "Language Support"), language.Name.Substring(0, 2)), localStandard);

                // Tests the folder, not a file, so an existing but empty folder returns an empty
                // table.
                if (!(System.IO.Directory.Exists(languageResourceFilePath)))
                {
                    localStandard = "IEC";
                    languageResourceFilePath = System.IO.Path.Combine(System.IO.Path.Combine(
                        System.IO.Path.Combine(System.IO.Path.Combine(conPackRootDirectory, "Parameters"),
                        "Language Support"), "en"), localStandard);

                    new PCMToolException("The language (en) or standard (" + standard + ") is not supported. " + "Returning defaults.");
                }

                try
                {
                    foreach (string resourceFile in System.IO.Directory.GetFiles(languageResourceFilePath))
                    {
                        // Each file is opened as a binary .resources file; a file in another
                        // format throws and ends the whole merge with the wrapped exception.
                        System.Resources.IResourceReader reader = new ResourceReader(resourceFile);
                        System.Collections.IDictionaryEnumerator enumerator = reader.GetEnumerator();

                        while (enumerator.MoveNext())
                        {
                            if (!(parameterDescriptions.Contains(enumerator.Key)))
                                parameterDescriptions.Add(enumerator.Key, enumerator.Value);
                        }
                        reader.Close();
                    }
                }
                catch (Exception ex)
                {
                    throw new Exception("Error while getting language mappings.\n" + ex.Message);
                }
            }
       
            return parameterDescriptions;
        }

        public System.Collections.Hashtable GetSMTDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }

        public System.Collections.Hashtable GetSignalMonitoringDescriptions(System.Globalization.CultureInfo culture, string standard)
        {
            throw new Exception("The method or operation is not implemented.");
        }
        #endregion GetLanguageMappings

        #region GetSupportedCultures
        /// <summary>
        /// Each subfolder of Parameters\Language Support names one culture. The folder name goes to
        /// CultureInfo.CreateSpecificCulture, so "de" gives de-DE and "EN" gives en-US, and
        /// duplicates are skipped. A missing Language Support folder throws.
        /// </summary>
        public System.Collections.ArrayList GetSupportedCultures()
        {
            string conPackRootDirectory = "";
            System.Collections.ArrayList supportedCultures = new System.Collections.ArrayList();

            conPackRootDirectory = GetConPackRootDirectory();

            if (!(conPackRootDirectory.Equals("")))
            {
                string languageSupportDirectory = "";

                languageSupportDirectory = System.IO.Path.Combine(System.IO.Path.Combine(conPackRootDirectory, "Parameters"),
                    "Language Support");

                if (System.IO.Directory.Exists(languageSupportDirectory))
                {
                    string SplitString = "" + System.IO.Path.DirectorySeparatorChar;
                    char[] Split = SplitString.ToCharArray();
                    string[] localData = null;

                    try
                    {
                        foreach (string languageDir in System.IO.Directory.GetDirectories(languageSupportDirectory))
                        {
                            // Splits on the platform separator and keeps the last part, the
                            // folder's own name.
                            localData = languageDir.Split(Split);

                            if (localData.Length > 1)
                                if (!(supportedCultures.Contains(System.Globalization.CultureInfo.CreateSpecificCulture(localData[localData.Length - 1]))))
                                    supportedCultures.Add(System.Globalization.CultureInfo.CreateSpecificCulture(localData[localData.Length - 1]));
                        }
                    }
                    catch (Exception ex)
                    {
                        throw new Exception("Error while getting count of language mappings.\n" + ex.Message);
                    }
                }
                else
                {
                    throw new Exception("Connectivity package doesn't have valid language structures!");
                }
            }

            return supportedCultures;
        }
        #endregion GetSupportedCultures

        #region GetMenusForLNs
        /// <summary>
        /// LN counterpart of GetMenu: it requires type 410 and returns null otherwise, reads the
        /// IDs from DRAVEVIOParameterDataPropertyTable, and returns the resolved resource folder
        /// through paramResDir.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu GetMenusForLNs(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            ArrayList parameterData = new ArrayList();
            XmlDocument parameterDescriptionFileReader = new XmlDocument();
            parameterDescriptionFileReader.XmlResolver = null;
            string FunctionID = "";
            string FunctionRevision = "";
            paramResDir = "";
            if ((int)nso.Dso.DataStructureObjectType == 410)
            {
                bool FuncIdRevReadSuccess = true;
                #region read functionID and initialize languageSupport
                FuncIdRevReadSuccess = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FuncIdRevReadSuccess = false;
                }
                #endregion read functionID and initialize languageSupport
                string xmlFilePath = "";

                #region File System construction

                xmlFilePath = Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                // Uses the same fallback as GetParameters: the language folder, then EN, then an
                // extra IEC level.
                if(!System.IO.File.Exists(Path.Combine(Path.Combine(paramResDir, GetStandard()), FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                paramResDir = Path.Combine(paramResDir, GetStandard());
                if (!System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = paramResDir = Path.Combine(paramResDir, "IEC");
                #endregion
                if ((FuncIdRevReadSuccess) && (System.IO.File.Exists(xmlFilePath)) 
                    && (System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader.Load(xmlFilePath);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                PST.MenuBuilder menuBuilder = new PST.MenuBuilder();
                // The menu is built without a resource manager; only paramResDir tells the caller
                // where the texts are.
                DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu mainMenu = menuBuilder.GetMenu(parameterDescriptionFileReader, null);

                if (((PST.ParameterMenu)mainMenu).Caption != null)
                    if (((PST.ParameterMenu)mainMenu).Caption == "")
                        ((PST.ParameterMenu)mainMenu).Caption = nso.Caption;

                parameterDescriptionFileReader = null;
                return (mainMenu);
            }
            return null;
        }
        #endregion GetMenusForLNs
        #endregion

        #region Wizard Handling
        /// <summary>
        /// Returns a new wizard object on each call.
        /// </summary>
        public DRAVEVIO.PCM.PCMConfigurationWizard.IPCMConfigurationWizard GetConfigurationWizard()
        {
			return new ObjectTypeWizard.ObjectTypeWizardMain();
        }

        /// <summary>
        /// Wizard route into the same import helper, passing the chosen function blocks and the
        /// mimic file.
        /// </summary>
        public void ImportConfigurationFromWizard(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso, string[] fbs, string mimicFilePath)
        {
            import.ImportConfiguration(nso, fbs, mimicFilePath);
        }

        /// <summary>
        /// Shows the configuration wizard modally, centred on its parent, and disposes it once the
        /// dialog closes; the call blocks until then.
        /// </summary>
        private void StartWizard(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
        {
            PCMConfigurationWizard.PCMConfigurationWizard cw = new PCMConfigurationWizard.PCMConfigurationWizard((IPCMNavigatorStructureObject)nso);
            cw.EnableNextButton = Crownwood.DotNetMagic.Controls.Status.Hidden;
            cw.MinimizeBox = false;
            cw.MaximizeBox = false;
            cw.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            cw.ShowDialog();
            cw.Dispose();
            cw = null;
        }

        public void wizard_Click(object sender, PCMVerbEventArgs e)
        {
            StartWizard(e.Nso);
        }
        #endregion Wizard Handling
		
        #region IPCMDRDispatcherBroker Members
		
        /// <summary>
        /// Returns a new dispatcher on each call.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces.IPCMDRDispatcher GetDRDispatcher()
		{
            return new DRAVEVIO.PCM.DRCON.DRCommDispatcherMedrec16();
		}
		
		#endregion

        #region IPCMDocumentViewer Members
		
        /// <summary>
        /// Lists document verbs from the Documents folder beside this assembly, under
        /// &lt;language&gt;\&lt;standard&gt; or, when that folder is missing, under EN\IEC. The
        /// user guide is a PDF whose name starts with FI_ConnPack_, and the last match in directory
        /// order wins. Four more guides are looked up by fixed file names.
        /// </summary>
        public PCMDocumentVerbCollection GetDocumentVerbs( DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso )
		{
			PCMDocumentVerbCollection verbs = new PCMDocumentVerbCollection();
			string ToolPath = "";
			string ConPackPath = "Documents";
            string ConPackEnPath = "Documents";
			string FoundConPack = "";
			string _dirName = "";
            string SplitString = "\\";
            char[] Split = SplitString.ToCharArray();
            string[] tempDirName = null;

            ToolPath = System.IO.Path.GetDirectoryName(this.GetType().Assembly.Location);

            tempDirName = ToolPath.Split(Split);
            if (tempDirName.Length > 0)
                _dirName = tempDirName[tempDirName.Length - 1];
            ConPackEnPath = System.IO.Path.Combine(
                System.IO.Path.Combine(System.IO.Path.Combine(ToolPath, ConPackPath), "EN"), "IEC");
            ConPackPath = System.IO.Path.Combine(
                System.IO.Path.Combine(System.IO.Path.Combine(ToolPath, ConPackPath), GetLanguage()), GetStandard());

            // Only the folder's existence is checked; a language folder without the expected files
            // still wins, and each file then falls back on its own.
            if (!System.IO.Directory.Exists(ConPackPath)) ConPackPath = ConPackEnPath;
            try
			{
				foreach( string ConPackFile in System.IO.Directory.GetFiles( ConPackPath ) )
				{
					// The prefix test is case-sensitive, while the .pdf extension is compared
					// ignoring case.
					if( System.IO.Path.GetFileName( ConPackFile ).StartsWith( "FI_ConnPack_" ) )
					{
						if( string.Compare( System.IO.Path.GetExtension( ConPackFile ), ".pdf", true ) == 0 )
						{
							FoundConPack = ConPackFile;
						}
					}
				}
                // When the chosen folder has no user guide, EN\IEC is searched too.
                if (FoundConPack == "")
                {
                    foreach (string ConPackFile in System.IO.Directory.GetFiles(ConPackEnPath))
                    {
                        if (System.IO.Path.GetFileName(ConPackFile).StartsWith("FI_ConnPack_"))
                        {
                            if (string.Compare(System.IO.Path.GetExtension(ConPackFile), ".pdf", true) == 0)
                            {
                                FoundConPack = ConPackFile;
                            }
                        }
                    }
                }
			}
			catch
			{
				// A folder that cannot be listed ends the method with the empty collection.
				new PCMToolException(resourceManager.GetString("registryReadFailure") );
				return verbs;
			}

			if( System.IO.File.Exists( FoundConPack ) )
			{
				PCMDocumentVerb verb = new PCMDocumentVerb( resourceManager.GetString("userGuide"), FoundConPack );
				verbs.Add( verb );
			}

            try
            {
                // Each guide prefers the chosen folder and otherwise uses EN\IEC; a guide found in
                // neither is left out. Errors here are ignored, keeping the verbs already added.
                if (System.IO.File.Exists(System.IO.Path.Combine(ConPackPath, "RE_5__confENg.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("confGuide"),
                        System.IO.Path.Combine(ConPackPath, "RE_5__confENg.pdf")));
                else if (System.IO.File.Exists(System.IO.Path.Combine(ConPackEnPath, "RE_5__confENg.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("confGuide"),
                        System.IO.Path.Combine(ConPackEnPath, "RE_5__confENg.pdf")));

                if (System.IO.File.Exists(System.IO.Path.Combine(ConPackPath, "re_5__instENh.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("instGuide"),
                        System.IO.Path.Combine(ConPackPath, "re_5__instENh.pdf")));
                else if (System.IO.File.Exists(System.IO.Path.Combine(ConPackEnPath, "re_5__instENh.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("instGuide"),
                        System.IO.Path.Combine(ConPackEnPath, "re_5__instENh.pdf")));

                if (System.IO.File.Exists(System.IO.Path.Combine(ConPackPath, "RE_54_operENk.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("operGuide"),
                        System.IO.Path.Combine(ConPackPath, "RE_54_operENk.pdf")));
                else if (System.IO.File.Exists(System.IO.Path.Combine(ConPackEnPath, "RE_54_operENk.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("operGuide"),
                        System.IO.Path.Combine(ConPackEnPath, "RE_54_operENk.pdf")));

                if (System.IO.File.Exists(System.IO.Path.Combine(ConPackPath, "REF54_techENm.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("techGuide"),
                        System.IO.Path.Combine(ConPackPath, "REF54_techENm.pdf")));
                else if (System.IO.File.Exists(System.IO.Path.Combine(ConPackEnPath, "REF54_techENm.pdf")))
                    verbs.Add(new PCMDocumentVerb(resourceManager.GetString("techGuide"),
                        System.IO.Path.Combine(ConPackEnPath, "REF54_techENm.pdf")));
            }
            catch
            {
                
            }

			return verbs;

		}
		
		#endregion

        #region IPCMCommunicationMode Members
		
        /// <summary>
        /// Two definitions, SPA and LON, with the same second and third arguments and direct
        /// parameter access; they differ only in file transfer type. A new array is built on each
        /// get.
        /// </summary>
        [Browsable(false)]
		public PCMProtocolDefinition[] SupportedProtocols
		{
			get
			{
				PCMProtocolDefinition protocol1 = new PCMProtocolDefinition("SPA", 100, "V203", FileTransferType.Ftp, ParameterAccessType.Direct);
				PCMProtocolDefinition protocol2 = new PCMProtocolDefinition("LON", 100, "V203", FileTransferType.Lon, ParameterAccessType.Direct);
				PCMProtocolDefinition[] protocols = new PCMProtocolDefinition[2];
				protocols[0] = protocol1;
				protocols[1] = protocol2;
				return protocols;
			}
		}
		
		#endregion

        #region IDisposable Members

        /// <summary>
        /// Only drops the references to the import helper and the kernel; nothing else is released.
        /// </summary>
        public void Dispose()
        {
            import = null;
            kernel = null;
        }

        #endregion

        #region IPCMStructureHooks Members

        /// <summary>
        /// Like the three methods after it, this refuses the request for every child.
        /// </summary>
        public bool AcceptChildDelete(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        public bool AcceptChildCaptionChange(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        public bool AcceptChildMove(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        public bool AcceptChildCopy(IPCMNavigatorStructureObject nso)
        {
            return false;
        }

        #endregion

        #region IPCMParameterTypeDataInterfaceVersionBroker Members

        /// <summary>
        /// The same interface version for every object.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso)
        {
            return ParameterTypeDataInterfaceVersion.V1_1;
        }

        #endregion

        #region IPCMSignalMonitoringDispatcherBroker Members

        /// <summary>
        /// Returns a new dispatcher on each call.
        /// </summary>
        public IPCMSignalMonitoringDispatcher GetSignalMonitoringDispatcher()
        {
            return new DRAVEVIO.FI.SignalMonitoringDispatcher.SignalMonitoringDispatcher();
        }

        #endregion

        #region IPCMObjectAccess Members

        /// <summary>
        /// Clears depracated, then shows only the Revision property whose suffix equals the stored
        /// IEDType, compared upper-case, and hides the others. Objects without IEDType are left as
        /// they are, and objectType is not used.
        /// </summary>
        public void InitializePropertyAttributes(IDataStructureObject dso, IPCMObjectType objectType)
        {
            depracated = false;
            if (dso.HasProperty("IEDType"))
            {
                string currentType = dso.GetPropertyValue("IEDType").ToString().ToUpper();
                foreach (DRAVEVIO.PCM.Data.PropertySpec item in ((DRAVEVIO.PCM.Data.PropertyBag)dso.GetPropertyTable()).Properties)
                {
                    // Same name test as in PropertyChange: eight or more characters starting with
                    // REVISION.
                    if (item.Name.Length > 7)
                        if (item.Name.ToUpper().Substring(0, 8) == "REVISION")
                        {
                            if (currentType == item.Name.ToUpper().Substring(8))
                            {
                                SetBrowsableAttribute(item, true);
                            }
                            else
                            {
                                SetBrowsableAttribute(item, false);
                            }
                        }
                }
            }
        }

        #region function SetBrowsableAttribute
        /// <summary>
        /// Replaces the first attribute whose exact type is BrowsableAttribute with the shared Yes
        /// or No instance. A spec with no such attribute is left unchanged, and derived attribute
        /// types are not matched.
        /// </summary>
        private static void SetBrowsableAttribute(DRAVEVIO.PCM.Data.PropertySpec ps, bool yes)
        {
            for (int i = 0; i < ps.Attributes.Length; i++)
                if (ps.Attributes[i].GetType() == typeof(BrowsableAttribute))
                {
                    ps.Attributes[i] = yes ? BrowsableAttribute.Yes : BrowsableAttribute.No;
                    break;
                }
        }
        #endregion function SetBrowsableAttribute

        #endregion

        #region IPCMGetLanguageMappedParameterDataBroker Members

        /// <summary>
        /// Same as GetMenusForLNs, except that a file-based resource manager for the resolved
        /// folder is passed to MenuBuilder along with the document.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu GetLanguageMappedMenusForLNs(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            XmlDocument parameterDescriptionFileReader = new XmlDocument();
            parameterDescriptionFileReader.XmlResolver = null;
            ResourceManager languageSupport = null;
            string FunctionID = "";
            string FunctionRevision = "";
            paramResDir = "";
            if ((int)nso.Dso.DataStructureObjectType == 410)
            {
                bool FuncIdRevReadSuccess = true;
                #region read functionID and initialize languageSupport
                FuncIdRevReadSuccess = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FuncIdRevReadSuccess = false;
                }
                #endregion read functionID and initialize languageSupport
                string xmlFilePath = "";

                #region File System construction
                xmlFilePath = Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                if (!System.IO.File.Exists(Path.Combine(Path.Combine(paramResDir, GetStandard()), FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                paramResDir = Path.Combine(paramResDir, GetStandard());
                if (!System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = paramResDir = Path.Combine(paramResDir, "IEC");
                #endregion
                if ((FuncIdRevReadSuccess) && (System.IO.File.Exists(xmlFilePath))
                    && (System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader.Load(xmlFilePath);
                        languageSupport = ResourceManager.CreateFileBasedResourceManager((FunctionID + "_" + FunctionRevision),
                            paramResDir, null);
                    }
                    catch
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath"));
                        return null;
                    }
                }
                else
                {
                    return null;
                }

                PST.MenuBuilder menuBuilder = new PST.MenuBuilder();
                DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterMenu mainMenu = menuBuilder.GetMenu(parameterDescriptionFileReader, languageSupport);

                if (((PST.ParameterMenu)mainMenu).Caption != null)
                    if (((PST.ParameterMenu)mainMenu).Caption == "")
                        ((PST.ParameterMenu)mainMenu).Caption = nso.Caption;

                languageSupport = null;
                parameterDescriptionFileReader = null;
                return (mainMenu);
            }
            return null;
        }

        /// <summary>
        /// Same flow as GetParametersForLNs, including passing the nso to each ParameterData,
        /// except that the language and standard fallbacks test for the .resources file rather than
        /// for the folders.
        /// </summary>
        public DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[] GetLanguageMappedParametersForLNs(DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso, out string paramResDir)
        {
            ArrayList parameterData = new ArrayList();
            XmlTextReader parameterDescriptionFileReader = null;
            ResourceManager languageSupport = null;
            string FunctionID = "";
            string FunctionRevision = "";
            // Any DataStructureObjectType other than 410 throws rather than returning null.
            if ((int)nso.Dso.DataStructureObjectType == 410)
            {
                bool FuncIdRevReadSuccess = true;
                #region read functionID and initialize languageSupport
                FuncIdRevReadSuccess = true;
                try
                {
                    if (nso.Dso.HasProperty("FunctionID", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionID = (string)nso.Dso.GetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable");
                    if (nso.Dso.HasProperty("FunctionRevision", "DRAVEVIOParameterDataPropertyTable"))
                        FunctionRevision = (string)nso.Dso.GetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable");
                }
                catch
                {
                    FuncIdRevReadSuccess = false;
                }
                #endregion read functionID and initialize languageSupport
                string xmlFilePath = "";

                #region File System construction
                xmlFilePath = Path.Combine(GetDescriptionFileDirectory(nso), FunctionID + "_" + FunctionRevision + ".xml");
                paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), GetLanguage());
                if (!System.IO.File.Exists(Path.Combine(Path.Combine(paramResDir, GetStandard()), FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = Path.Combine(System.IO.Path.Combine(GetDescriptionFileDirectory(nso), "Language Support"), "EN");
                paramResDir = Path.Combine(paramResDir, GetStandard());
                if (!System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources")))
                    paramResDir = paramResDir = Path.Combine(paramResDir, "IEC");
                #endregion
                if ((FuncIdRevReadSuccess) && (System.IO.File.Exists(xmlFilePath))
                    && (System.IO.File.Exists(Path.Combine(paramResDir, FunctionID + "_" + FunctionRevision + ".resources"))))
                {
                    try
                    {
                        parameterDescriptionFileReader = new XmlTextReader(xmlFilePath);
                        parameterDescriptionFileReader.XmlResolver = null;

                        languageSupport = ResourceManager.CreateFileBasedResourceManager((FunctionID + "_" + FunctionRevision),
                            paramResDir, null);
                    }
                    catch (Exception ex)
                    {
                        new PCMToolException(resourceManager.GetString("invalidPath") + ex.Message);
                    }

                    while (parameterDescriptionFileReader.Read())
                    {
                        if ((parameterDescriptionFileReader.Prefix.Equals("commonSA")) &&
                            (parameterDescriptionFileReader.LocalName.Equals("Parameter") &&
                            (parameterDescriptionFileReader.NodeType != System.Xml.XmlNodeType.EndElement)))
                        {
                            parameterData.Add(new PST.ParameterData(parameterDescriptionFileReader.GetAttribute("cases"),
                                parameterDescriptionFileReader.ReadInnerXml(), languageSupport, nso));
                        }
                    }
                    languageSupport = null;
                    parameterDescriptionFileReader.Close();
                    return ((DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData[])(parameterData.ToArray(typeof(DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer.IParameterTypeData))));
                }
                else
                {
                    return null;
                }
            }
            else
            {
                throw new Exception("Given nso was not of type LN.");
            }
        }

        #endregion
    }
}
