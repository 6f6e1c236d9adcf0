// Stand-in for the PCM kernel's data layer: the data structure objects (dso) behind navigator
// objects, their property tables and the structure enums. Not the host's own code.
using System;
using System.Collections.Generic;
using DRAVEVIO.PCM.Data.EnumTypes;
using DRAVEVIO.PCM.PCMInterfaces;

namespace DRAVEVIO.PCM.Data.EnumTypes
{
    public enum DataStructureType
    {
        ProductNavigator, CommunicationNavigator
    }

    public enum DataStructureObjectType
    {
        Unknown = 0, Substation, Bay, IED, GatewayBay, ModbusBay, Subnetwork,
        Function = 406, LN = 410
    }
}

namespace DRAVEVIO.PCM.Data
{
    /// <summary>
    /// One property of a property table: what the property grid shows, and its value.
    /// </summary>
    public class PropertySpec
    {
        public PropertySpec(string name, object value)
        {
            Name = name;
            Value = value;
            DefaultValue = value;
            Attributes = new Attribute[0];
            DisplayName = name;
        }

        public string Name { get; private set; }
        public object Value { get; set; }
        public object DefaultValue { get; set; }
        public Attribute[] Attributes { get; set; }
        public string Category { get; set; }
        public string DisplayName { get; set; }

        /// <summary>
        /// Whether the grid shows the property: no Browsable(false) among its attributes.
        /// </summary>
        public bool Browsable
        {
            get { return Array.IndexOf(Attributes, System.ComponentModel.BrowsableAttribute.No) < 0; }
        }
    }

    public class PropertyBag
    {
        public readonly List<PropertySpec> Properties = new List<PropertySpec>();

        public PropertySpec Find(string name)
        {
            return Properties.Find(delegate(PropertySpec spec) { return spec.Name == name; });
        }
    }

    public interface IDataStructureObject
    {
        DataStructureObjectType DataStructureObjectType { get; }
        void SetPropertyValue(string name, object value);
        void SetPropertyValue(string name, string table, object value);
        object GetPropertyValue(string name);
        object GetPropertyValue(string name, string table);
        bool HasProperty(string name);
        bool HasProperty(string name, string table);
        PropertySpec GetPropertySpec(string name);
        object GetPropertyTable();
    }

    /// <summary>
    /// The data of one object, shared by the navigator objects that show it. Property tables are
    /// kept by name; a change of value is reported to the owner's object type.
    /// </summary>
    public class DataStructureObject : IDataStructureObject
    {
        public const string DefaultTable = "DefaultPropertyTable";

        public readonly Dictionary<string, PropertyBag> Tables = new Dictionary<string, PropertyBag>();
        /// <summary>
        /// The structures that show this object.
        /// </summary>
        public readonly List<DataStructureType> DataStructureTypeCollection = new List<DataStructureType>();

        public DataStructureObject(DataStructureObjectType type)
        {
            DataStructureObjectType = type;
            Tables[DefaultTable] = new PropertyBag();
        }

        public DataStructureObjectType DataStructureObjectType { get; private set; }

        /// <summary>
        /// The object that created this one; its object type hears every change.
        /// </summary>
        public IPCMNavigatorStructureObject Owner { get; set; }

        public void SetPropertyValue(string name, object value)
        {
            SetPropertyValue(name, DefaultTable, value);
        }

        /// <summary>
        /// Stores the value, adding the property (and the table) when missing. After a real change
        /// the owner's PropertyChange runs; a change it makes in turn runs it again.
        /// </summary>
        public void SetPropertyValue(string name, string table, object value)
        {
            PropertyBag bag;
            if (!Tables.TryGetValue(table, out bag)) Tables[table] = bag = new PropertyBag();
            PropertySpec spec = bag.Find(name);
            if (spec == null) bag.Properties.Add(spec = new PropertySpec(name, null));
            object old = spec.Value;
            if (object.Equals(old, value)) return;
            spec.Value = value;
            if (Owner != null) Owner.PCMObjectType.PropertyChange(table, name, old, value, Owner);
        }

        public object GetPropertyValue(string name)
        {
            return GetPropertyValue(name, DefaultTable);
        }

        public object GetPropertyValue(string name, string table)
        {
            PropertyBag bag;
            PropertySpec spec = Tables.TryGetValue(table, out bag) ? bag.Find(name) : null;
            if (spec == null) throw new ArgumentException("No property " + name + " in " + table);
            return spec.Value;
        }

        public bool HasProperty(string name)
        {
            return HasProperty(name, DefaultTable);
        }

        public bool HasProperty(string name, string table)
        {
            PropertyBag bag;
            return Tables.TryGetValue(table, out bag) && bag.Find(name) != null;
        }

        public PropertySpec GetPropertySpec(string name)
        {
            return Tables[DefaultTable].Find(name);
        }

        public object GetPropertyTable()
        {
            return Tables[DefaultTable];
        }
    }
}
