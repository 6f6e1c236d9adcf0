// Stand-in for the PCM kernel at run time: loads object types, keeps the product and the
// communication navigator structures, creates objects through their object types' hooks and
// offers the UMS tool. Small and real, for the start program and the tests; not the host itself.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.Kernel
{
    public class PCMKernel : IPCMKernel, IPCMNavigator
    {
        private readonly Dictionary<string, IPCMObjectType> objectTypes = new Dictionary<string, IPCMObjectType>();
        private readonly IPCMTool[] tools = new IPCMTool[] { new UserManagement() };

        /// <summary>
        /// Starts with the host's own object types loaded and an empty project in each structure.
        /// </summary>
        public PCMKernel(string productID)
        {
            ProductID = productID;
            foreach (DataStructureObjectType type in Enum.GetValues(typeof(DataStructureObjectType)))
                if (type != DataStructureObjectType.IED)
                    LoadObjectType(new HostObjectType(type));
            Product = new NavigatorStructure(this, DataStructureType.ProductNavigator);
            Communication = new NavigatorStructure(this, DataStructureType.CommunicationNavigator);
            ActiveStructure = Product;
        }

        public string ProductID { get; private set; }
        public NavigatorStructure Product { get; private set; }
        public NavigatorStructure Communication { get; private set; }
        public IPCMNavigator Navigator { get { return this; } }
        public IPCMNavigatorStructure ActiveStructure { get; set; }

        public IPCMNavigatorStructure[] GetStructures()
        {
            return new IPCMNavigatorStructure[] { Product, Communication };
        }

        /// <summary>
        /// Makes the object type known by its Name and hands it the kernel.
        /// </summary>
        public void LoadObjectType(IPCMObjectType objectType)
        {
            objectTypes[objectType.Name] = objectType;
            objectType.Initialize(this);
        }

        public IPCMObjectType GetObjectTypeDescriptorInstance(string name)
        {
            IPCMObjectType objectType;
            return objectTypes.TryGetValue(name, out objectType) ? objectType : null;
        }

        public IPCMTool GetToolDescriptorInstance(string name)
        {
            return Array.Find(tools, delegate(IPCMTool tool) { return tool.Name == name; });
        }

        public IPCMTool[] GetRunningTools()
        {
            return tools;
        }

        public IPCMTool[] GetToolDescriptorInstances()
        {
            return tools;
        }

        /// <summary>
        /// What the property grid does before it shows an object: on PCM600 and PCMFRAME it lets
        /// the object type set the attributes first. Returns the table to show.
        /// </summary>
        public PropertyBag ShowProperties(IPCMNavigatorStructureObject nso)
        {
            if ((ProductID == "PCM600" || ProductID == "PCMFRAME") && nso.PCMObjectType is IPCMObjectAccess)
                ((IPCMObjectAccess)nso.PCMObjectType).InitializePropertyAttributes(nso.Dso, nso.PCMObjectType);
            return (PropertyBag)nso.Dso.GetPropertyTable();
        }
    }

    /// <summary>
    /// One navigator structure: a tree of objects under a root named Project.
    /// </summary>
    public class NavigatorStructure : IPCMNavigatorStructure
    {
        public NavigatorStructure(PCMKernel kernel, DataStructureType type)
        {
            Kernel = kernel;
            StructureType = type;
            Root = new NavigatorStructureObject(this, null, kernel.GetObjectTypeDescriptorInstance("Unknown"),
                new DataStructureObject(DataStructureObjectType.Unknown), "Project");
        }

        public PCMKernel Kernel { get; private set; }
        public DataStructureType StructureType { get; private set; }
        public NavigatorStructureObject Root { get; private set; }

        public IPCMNavigatorStructureObject GetObject(IDataStructureObject dso)
        {
            return Root.Find(delegate(NavigatorStructureObject nso) { return nso.Dso == dso; });
        }

        public NavigatorStructureObject Find(string caption)
        {
            return Root.Find(delegate(NavigatorStructureObject nso) { return nso.Caption == caption; });
        }
    }

    public class NavigatorStructureObject : IPCMNavigatorStructureObject
    {
        private readonly NavigatorStructure structure;
        private readonly NavigatorStructureObject parent;
        public readonly List<NavigatorStructureObject> Children = new List<NavigatorStructureObject>();

        public NavigatorStructureObject(NavigatorStructure structure, NavigatorStructureObject parent, IPCMObjectType objectType, DataStructureObject dso, string caption)
        {
            this.structure = structure;
            this.parent = parent;
            PCMObjectType = objectType;
            Dso = dso;
            Caption = caption;
        }

        public IPCMKernel Kernel { get { return structure.Kernel; } }
        public DataStructureType StructureType { get { return structure.StructureType; } }
        public IDataStructureObject Dso { get; private set; }
        public string Caption { get; set; }
        public IPCMObjectType PCMObjectType { get; private set; }

        public IPCMNavigatorStructureObject GetParent()
        {
            return parent;
        }

        public IPCMNavigatorStructureObject[] GetChildren()
        {
            return Children.ToArray();
        }

        /// <summary>
        /// Creates a new object: its dso's default table from the object type's GetProperties,
        /// then ObjectCreate Pre, the insertion, and ObjectCreate Post.
        /// </summary>
        public IPCMNavigatorStructureObject AddChild(string objectTypeName, string caption)
        {
            IPCMObjectType objectType = Kernel.GetObjectTypeDescriptorInstance(objectTypeName);
            DataStructureObject dso = new DataStructureObject(objectType.Type);
            NavigatorStructureObject nso = new NavigatorStructureObject(structure, this, objectType, dso, caption);
            PropertyBag bag = (PropertyBag)dso.GetPropertyTable();
            foreach (PropertyDescriptor pd in objectType.GetProperties(nso))
            {
                PropertySpec spec = new PropertySpec(pd.Name, pd.GetValue(objectType));
                spec.Attributes = new Attribute[pd.Attributes.Count];
                pd.Attributes.CopyTo(spec.Attributes, 0);
                spec.Category = pd.Category;
                spec.DisplayName = pd.DisplayName;
                bag.Properties.Add(spec);
            }
            objectType.ObjectCreate(this, nso, HookPhase.Pre);
            dso.Owner = nso;
            Insert(nso);
            objectType.ObjectCreate(this, nso, HookPhase.Post);
            return nso;
        }

        /// <summary>
        /// Shows an existing object's dso under this object too.
        /// </summary>
        public NavigatorStructureObject AddExisting(NavigatorStructureObject shown)
        {
            return Insert(new NavigatorStructureObject(structure, this, shown.PCMObjectType, (DataStructureObject)shown.Dso, shown.Caption));
        }

        private NavigatorStructureObject Insert(NavigatorStructureObject nso)
        {
            Children.Add(nso);
            ((DataStructureObject)nso.Dso).DataStructureTypeCollection.Add(StructureType);
            return nso;
        }

        /// <summary>
        /// The child's removal, when this object's object type accepts it.
        /// </summary>
        public bool Delete(NavigatorStructureObject child)
        {
            IPCMStructureHooks hooks = PCMObjectType as IPCMStructureHooks;
            return (hooks == null || hooks.AcceptChildDelete(child)) && Children.Remove(child);
        }

        /// <summary>
        /// The child's new caption, when this object's object type accepts it.
        /// </summary>
        public bool Rename(NavigatorStructureObject child, string caption)
        {
            IPCMStructureHooks hooks = PCMObjectType as IPCMStructureHooks;
            if (hooks != null && !hooks.AcceptChildCaptionChange(child)) return false;
            child.PCMObjectType.ObjectCaptionChange(child, child.Caption, caption);
            child.Caption = caption;
            return true;
        }

        public NavigatorStructureObject Find(Predicate<NavigatorStructureObject> match)
        {
            if (match(this)) return this;
            foreach (NavigatorStructureObject child in Children)
            {
                NavigatorStructureObject found = child.Find(match);
                if (found != null) return found;
            }
            return null;
        }
    }

    /// <summary>
    /// The user management tool: the user's culture is the process's UI culture.
    /// </summary>
    public class UserManagement : IPCMUserManagement
    {
        public string Name { get { return "UMS"; } }

        public CultureInfo GetCurrentCulture()
        {
            return CultureInfo.CurrentUICulture;
        }
    }

    /// <summary>
    /// The host's own object type of its nodes (project, substation, bay, subnetwork, function,
    /// LN, ...): named after its DataStructureObjectType, with no properties, verbs or hooks.
    /// </summary>
    public class HostObjectType : IPCMObjectType
    {
        public HostObjectType(DataStructureObjectType type) { Type = type; }

        public DataStructureObjectType Type { get; private set; }
        public string Name { get { return Type.ToString(); } }
        public string Caption { get { return Name; } }
        public string Description { get { return Name; } }
        public string Group { get { return "Host"; } }
        public bool Visible { get { return true; } }
        public string[] DataServers { get { return null; } }
        public string[] ObjectTools { get { return null; } }
        public System.Drawing.Image Icon { get { return null; } }
        public bool ParentControlByTypeEnabled { get { return false; } }
        public bool ParentControlByNameEnabled { get { return false; } }
        public void Initialize(IPCMKernel ker) { }
        public PropertyDescriptorCollection GetProperties(IPCMNavigatorStructureObject nso) { return PropertyDescriptorCollection.Empty; }
        public PCMVerbCollection GetVerbs(IPCMNavigatorStructureObject nso) { return new PCMVerbCollection(); }
        public string GetMemberObjectType(IPCMNavigatorStructureObject nso) { return Name; }
        public DataStructureObjectType[] GetAcceptedParentsByType(DataStructureType dst) { return null; }
        public string[] GetAcceptedParentsByName(DataStructureType dst) { return null; }
        public void ObjectCaptionChange(IPCMNavigatorStructureObject selectedNso, string currentCaption, string newCaption) { }
        public void PropertyChange(string tableName, string propertyName, object oldPropertyValue, object newPropertyValue, IPCMNavigatorStructureObject selectedNso) { }
        public void ObjectDelete(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject sentencedToDeathNso, HookPhase phase) { }
        public void ObjectCreate(IPCMNavigatorStructureObject parentNso, IPCMNavigatorStructureObject newNso, HookPhase phase) { }
        public void ObjectCopy(IPCMNavigatorStructureObject sourceNso, IPCMNavigatorStructureObject newParentNso, IPCMNavigatorStructureObject newNso, HookPhase phase) { }
        public void ObjectMove(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase) { }
        public void ObjectInsert(IPCMNavigatorStructureObject toBeMovedNso, IPCMNavigatorStructureObject sourceParentNso, IPCMNavigatorStructureObject targetParentNso, HookPhase phase) { }
    }

    /// <summary>
    /// The project the start program and the tests work on: Project > Substation > Bay in the
    /// product navigator and Project > SPA Subnetwork (ProtocolName SPA) in the communication
    /// navigator, with one IED of the given object type under the Bay, shown under the subnetwork
    /// too.
    /// </summary>
    public class Project
    {
        public Project(string productID, IPCMObjectType iedType)
        {
            Kernel = new PCMKernel(productID);
            Kernel.LoadObjectType(iedType);
            Bay = Kernel.Product.Root.AddChild("Substation", "Substation").AddChild("Bay", "Bay");
            Subnetwork = (NavigatorStructureObject)Kernel.Communication.Root.AddChild("Subnetwork", "SPA Subnetwork");
            Subnetwork.Dso.SetPropertyValue("ProtocolName", "SPA");
            Ied = (NavigatorStructureObject)Bay.AddChild(iedType.Name, "IED");
            IedInCommunication = Subnetwork.AddExisting(Ied);
        }

        public PCMKernel Kernel { get; private set; }
        public IPCMNavigatorStructureObject Bay { get; private set; }
        public NavigatorStructureObject Subnetwork { get; private set; }
        public NavigatorStructureObject Ied { get; private set; }
        public NavigatorStructureObject IedInCommunication { get; private set; }

        /// <summary>
        /// The host's LN tool: an LN under the IED in the communication navigator, with its
        /// function block in DRAVEVIOParameterDataPropertyTable.
        /// </summary>
        public IPCMNavigatorStructureObject AddLN(IPCMNavigatorStructureObject ied, string caption, string functionID, string functionRevision)
        {
            IPCMNavigatorStructureObject ln = ied.AddChild("LN", caption);
            ln.Dso.SetPropertyValue("FunctionID", "DRAVEVIOParameterDataPropertyTable", functionID);
            ln.Dso.SetPropertyValue("FunctionRevision", "DRAVEVIOParameterDataPropertyTable", functionRevision);
            return ln;
        }
    }
}
