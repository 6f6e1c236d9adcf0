// Stand-in for the PCM kernel's SDK (DRAVEVIO.PCM.PCMInterfaces): the interfaces, verbs and
// attributes an object type uses, with the members its code calls. Not the host's own code.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;

namespace DRAVEVIO.PCM.PCMInterfaces
{
    #region kernel and navigator

    /// <summary>
    /// The host program as an object type sees it.
    /// </summary>
    public interface IPCMKernel
    {
        string ProductID { get; }
        IPCMNavigator Navigator { get; }
        IPCMObjectType GetObjectTypeDescriptorInstance(string name);
        IPCMTool GetToolDescriptorInstance(string name);
        IPCMTool[] GetRunningTools();
        IPCMTool[] GetToolDescriptorInstances();
    }

    public interface IPCMNavigator
    {
        IPCMNavigatorStructure ActiveStructure { get; }
        IPCMNavigatorStructure[] GetStructures();
    }

    public interface IPCMNavigatorStructure
    {
        DataStructureType StructureType { get; }
        /// <summary>
        /// The object of this structure that shows the given dso, or null.
        /// </summary>
        IPCMNavigatorStructureObject GetObject(IDataStructureObject dso);
    }

    /// <summary>
    /// One object of a navigator structure (nso).
    /// </summary>
    public interface IPCMNavigatorStructureObject
    {
        IPCMKernel Kernel { get; }
        DataStructureType StructureType { get; }
        IDataStructureObject Dso { get; }
        string Caption { get; }
        IPCMObjectType PCMObjectType { get; }
        /// <summary>
        /// The parent object, or null at the root.
        /// </summary>
        IPCMNavigatorStructureObject GetParent();
        /// <summary>
        /// Creates an object of the named object type as the last child of this one.
        /// </summary>
        IPCMNavigatorStructureObject AddChild(string objectTypeName, string caption);
        IPCMNavigatorStructureObject[] GetChildren();
    }

    public interface IPCMTool
    {
        string Name { get; }
    }

    /// <summary>
    /// The user management tool, named "UMS".
    /// </summary>
    public interface IPCMUserManagement : IPCMTool
    {
        System.Globalization.CultureInfo GetCurrentCulture();
    }

    #endregion kernel and navigator

    #region object types

    public enum HookPhase
    {
        Pre, Post
    }

    public interface IPCMObjectType
    {
        void Initialize(IPCMKernel ker);
        string[] DataServers { get; }
        string Description { get; }
        bool Visible { get; }
        string Caption { get; }
        PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso);
        PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso);
        string Name { get; }
        string[] ObjectTools { get; }
        DataStructureObjectType Type { get; }
        string GetMemberObjectType(IPCMNavigatorStructureObject nso);
        bool ParentControlByTypeEnabled { get; }
        bool ParentControlByNameEnabled { get; }
        string Group { get; }
        System.Drawing.Image Icon { get; }
        DataStructureObjectType[] GetAcceptedParentsByType(DataStructureType dst);
        string[] GetAcceptedParentsByName(DataStructureType dst);
        void ObjectCaptionChange(IPCMNavigatorStructureObject selectedNso, string currentCaption, string newCaption);
        void PropertyChange(string tableName, string propertyName, object oldPropertyValue, object newPropertyValue, IPCMNavigatorStructureObject selectedNso);
        void ObjectDelete(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject sentencedToDeathNso, HookPhase phase);
        void ObjectCreate(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject newNso, HookPhase phase);
        void ObjectCopy(IPCMNavigatorStructureObject sourceNso, IPCMNavigatorStructureObject newParentNso, IPCMNavigatorStructureObject newNso, HookPhase phase);
        void ObjectMove(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase);
        void ObjectInsert(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase);
    }

    /// <summary>
    /// Asked by the navigator before it deletes, renames, moves or copies a child of an object.
    /// </summary>
    public interface IPCMStructureHooks
    {
        bool AcceptChildDelete(IPCMNavigatorStructureObject nso);
        bool AcceptChildCaptionChange(IPCMNavigatorStructureObject nso);
        bool AcceptChildMove(IPCMNavigatorStructureObject nso);
        bool AcceptChildCopy(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMObjectAccess
    {
        void InitializePropertyAttributes(IDataStructureObject dso, IPCMObjectType objectType);
    }

    #endregion object types

    #region brokers

    public interface IPCMParameterDispatcherBroker
    {
        Tools.PST.IPCMParameterDispatcher GetParameterDispatcher();
    }

    public interface IPCMParameterTypeDataBroker
    {
        Data.ParameterDataServer.IParameterTypeData[] GetParameters(IPCMNavigatorStructureObject nso);
        Data.ParameterDataServer.IParameterMenu GetMenu(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMParameterTypeDataInterfaceVersionBroker
    {
        Data.ParameterDataServer.ParameterTypeDataInterfaceVersion GetSelectedInterfaceVersion(IPCMNavigatorStructureObject nso);
    }

    public interface IPCMParameterForCommunicationBroker
    {
        Data.ParameterDataServer.IParameterTypeData[] GetParametersForLNs(IPCMNavigatorStructureObject nso, out string resourceFileDirectory);
    }

    public interface IPCMMenuForCommunicationBroker
    {
        Data.ParameterDataServer.IParameterMenu GetMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
    }

    public interface IPCMGetLanguageMappedParameterDataBroker
    {
        Data.ParameterDataServer.IParameterMenu GetLanguageMappedMenusForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
        Data.ParameterDataServer.IParameterTypeData[] GetLanguageMappedParametersForLNs(IPCMNavigatorStructureObject nso, out string paramResDir);
    }

    public interface IPCMLanguageMappingBroker
    {
        System.Collections.Hashtable GetACTDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetCommunicationEventDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetEventListDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetGDEDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetParameterDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetSMTDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.Hashtable GetSignalMonitoringDescriptions(System.Globalization.CultureInfo culture, string standard);
        System.Collections.ArrayList GetSupportedCultures();
    }

    public interface IPCMConfigurationWizardBroker
    {
        PCMConfigurationWizard.IPCMConfigurationWizard GetConfigurationWizard();
        void ImportConfigurationFromWizard(IPCMNavigatorStructureObject nso, string[] fbs, string mimicFilePath);
    }

    public interface IPCMDRDispatcherBroker
    {
        Tools.DRInterfaces.IPCMDRDispatcher GetDRDispatcher();
    }

    public interface IPCMSignalMonitoringDispatcherBroker
    {
        Tools.MonitoringInterfaces.IPCMSignalMonitoringDispatcher GetSignalMonitoringDispatcher();
    }

    public interface IPCMCommunicationMode
    {
        Communication.PCMProtocolDefinition[] SupportedProtocols { get; }
    }

    public interface IPCMDocumentViewer
    {
        PCMDocumentVerbCollection GetDocumentVerbs(IPCMNavigatorStructureObject nso);
    }

    #endregion brokers

    #region verbs

    public delegate void PCMVerbEventHandler(object sender, PCMVerbEventArgs e);

    public class PCMVerbEventArgs : EventArgs
    {
        public PCMVerbEventArgs(IPCMNavigatorStructureObject nso) { Nso = nso; }
        public IPCMNavigatorStructureObject Nso { get; private set; }
    }

    /// <summary>
    /// A command that the navigator offers on an object.
    /// </summary>
    public class PCMVerb
    {
        public PCMVerb(string caption) { Caption = caption; Visible = true; }
        public string Caption { get; private set; }
        public bool Visible { get; set; }
        public event PCMVerbEventHandler Click;

        /// <summary>
        /// What the navigator does when the user picks the verb on nso.
        /// </summary>
        public void PerformClick(IPCMNavigatorStructureObject nso)
        {
            if (Click != null) Click(this, new PCMVerbEventArgs(nso));
        }
    }

    public class PCMVerbCollection : List<PCMVerb>
    {
    }

    /// <summary>
    /// A manual that the document viewer opens.
    /// </summary>
    public class PCMDocumentVerb
    {
        public PCMDocumentVerb(string caption, string path) { Caption = caption; Path = path; }
        public string Caption { get; private set; }
        public string Path { get; private set; }
    }

    public class PCMDocumentVerbCollection : List<PCMDocumentVerb>
    {
    }

    #endregion verbs

    #region property attributes

    [AttributeUsage(AttributeTargets.Property)]
    public class PCMPropertyAppendContentAttribute : Attribute
    {
        public PCMPropertyAppendContentAttribute(bool append) { Append = append; }
        public bool Append { get; private set; }
    }

    /// <summary>
    /// Names the resource key of a property's display name.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class GlobalizedPropertyAttribute : Attribute
    {
        public GlobalizedPropertyAttribute(string name) { Name = name; }
        public string Name { get; private set; }
        public string Table { get; set; }
    }

    /// <summary>
    /// Base of objects whose property display names come from a resource manager.
    /// </summary>
    public class GlobalizedObject
    {
        private readonly ResourceManager resources;

        public GlobalizedObject(ResourceManager resources) { this.resources = resources; }

        /// <summary>
        /// The object's properties with their attributes; a property marked
        /// [GlobalizedProperty("key")] shows the resource text of key as its display name.
        /// </summary>
        public PropertyDescriptorCollection GetProperties()
        {
            List<PropertyDescriptor> list = new List<PropertyDescriptor>();
            foreach (PropertyDescriptor pd in TypeDescriptor.GetProperties(this))
                list.Add(new GlobalizedPropertyDescriptor(pd, resources));
            return new PropertyDescriptorCollection(list.ToArray());
        }

        private class GlobalizedPropertyDescriptor : PropertyDescriptor
        {
            private readonly PropertyDescriptor inner;
            private readonly ResourceManager resources;

            public GlobalizedPropertyDescriptor(PropertyDescriptor inner, ResourceManager resources) : base(inner)
            {
                this.inner = inner;
                this.resources = resources;
            }

            public override string DisplayName
            {
                get
                {
                    GlobalizedPropertyAttribute key = (GlobalizedPropertyAttribute)Attributes[typeof(GlobalizedPropertyAttribute)];
                    string text = key == null ? null : resources.GetString(key.Name);
                    return text ?? inner.DisplayName;
                }
            }

            public override Type ComponentType { get { return inner.ComponentType; } }
            public override bool IsReadOnly { get { return inner.IsReadOnly; } }
            public override Type PropertyType { get { return inner.PropertyType; } }
            public override bool CanResetValue(object component) { return inner.CanResetValue(component); }
            public override object GetValue(object component) { return inner.GetValue(component); }
            public override void ResetValue(object component) { inner.ResetValue(component); }
            public override void SetValue(object component, object value) { inner.SetValue(component, value); }
            public override bool ShouldSerializeValue(object component) { return inner.ShouldSerializeValue(component); }
        }
    }

    #endregion property attributes
}
