// Stand-in for the PCM kernel's SDK: protocol definitions, tool messages and the interfaces of the
// parameter, disturbance recorder and signal monitoring tools. Not the host's own code.
using System;
using System.Collections.Generic;

namespace DRAVEVIO.PCM.PCMInterfaces.Communication
{
    public enum FileTransferType
    {
        Ftp, Lon
    }

    public enum ParameterAccessType
    {
        Direct
    }

    /// <summary>
    /// A protocol an object type speaks.
    /// </summary>
    public class PCMProtocolDefinition
    {
        public PCMProtocolDefinition(string name, int priority, string version, FileTransferType fileTransfer, ParameterAccessType parameterAccess)
        {
            Name = name;
            Priority = priority;
            Version = version;
            FileTransfer = fileTransfer;
            ParameterAccess = parameterAccess;
        }

        public string Name { get; private set; }
        public int Priority { get; private set; }
        public string Version { get; private set; }
        public FileTransferType FileTransfer { get; private set; }
        public ParameterAccessType ParameterAccess { get; private set; }
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools
{
    public enum Category
    {
        Error, Warning, Informational
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.PST
{
    public interface IPCMParameterDispatcher
    {
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.DRInterfaces
{
    public interface IPCMDRDispatcher
    {
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Tools.MonitoringInterfaces
{
    public interface IPCMSignalMonitoringDispatcher
    {
    }
}

namespace DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer
{
    public enum ParameterTypeDataInterfaceVersion
    {
        V1_1
    }

    /// <summary>
    /// One parameter as the parameter setting tool shows it.
    /// </summary>
    public interface IParameterTypeData
    {
        string Name { get; }
        string Caption { get; }
        string Cases { get; }
        string Value { get; }
    }

    /// <summary>
    /// One menu of the parameter setting tool: its sub-menus and the names of its parameters.
    /// </summary>
    public interface IParameterMenu
    {
        string Caption { get; }
        IParameterMenu[] SubMenus { get; }
        string[] ParameterNames { get; }
    }
}

namespace DRAVEVIO.PCM.Utility.Logging
{
    using DRAVEVIO.PCM.PCMInterfaces.Tools;

    /// <summary>
    /// Constructing one posts it to the host's message window: printed, and kept in Posted.
    /// </summary>
    public class PCMToolMessage
    {
        public static readonly List<string> Posted = new List<string>();

        public PCMToolMessage(string message, Category category, string code, string source)
        {
            Post(category + ": " + (string.IsNullOrEmpty(source) ? "" : source + ": ") + message);
        }

        internal static void Post(string line)
        {
            Posted.Add(line);
            Console.WriteLine(line);
        }
    }
}

namespace DRAVEVIO.PCM.Utility.Exceptions
{
    using DRAVEVIO.PCM.PCMInterfaces.Tools;
    using DRAVEVIO.PCM.Utility.Logging;

    /// <summary>
    /// Constructing one posts its message to the host's message window, thrown or not.
    /// </summary>
    public class PCMToolException : Exception
    {
        public PCMToolException(string message) : this(message, Category.Error)
        {
        }

        public PCMToolException(string message, Category category) : base(message)
        {
            PCMToolMessage.Post(category + ": " + message);
        }
    }
}
