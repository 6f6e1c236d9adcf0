// The start program: a plain stand-in for the PCM kernel's user interface. It loads the
// REF541_3_5 object type, builds a small project, and reads commands from standard input, one a
// line, printing what the host's navigator, property grid and tools would show.
using System;
using System.Collections;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using DRAVEVIO.PCM.Data;
using DRAVEVIO.PCM.Kernel;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Communication;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.Host
{
    public static class Program
    {
        private static Project project;
        private static IPCMObjectType objectType;

        /// <summary>
        /// mono PCMHost.exe [ProductID]; ProductID defaults to PCM600.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            string folder = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly assembly = Assembly.LoadFrom(Path.Combine(folder, "REF541_3_5.dll"));
            objectType = (IPCMObjectType)Activator.CreateInstance(assembly.GetType("DRAVEVIO.PCM.ObjectTypes.FI.REF541_3_5"));
            project = new Project(args.Length > 0 ? args[0] : "PCM600", objectType);
            Console.WriteLine("PCM kernel " + project.Kernel.ProductID + ": loaded " + objectType.Name + ", IED created under Bay and SPA Subnetwork");

            string line;
            while ((line = Console.ReadLine()) != null)
            {
                line = line.Trim();
                if (line == "" || line.StartsWith("#")) continue;
                Console.WriteLine("> " + line);
                if (line == "quit") break;
                try
                {
                    Run(line);
                }
                catch (Exception ex)
                {
                    Console.WriteLine("error: " + DRAVEVIO.PCM.ObjectTypes.FI.REF.Helper.GetInnerErrors(ex).Replace("\n\n", "\n"));
                }
            }
            ((IDisposable)objectType).Dispose();
            Console.WriteLine("object type disposed");
            return 0;
        }

        #region commands

        private static void Run(string line)
        {
            string[] words = line.Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            string rest = words.Length > 1 ? line.Substring(words[0].Length).Trim() : "";
            switch (words[0])
            {
                case "info": Info(); break;
                case "props": Props(rest == "" ? Ied : Find(rest)); break;
                case "set": Set(words[1], rest.Substring(words[1].Length).Trim()); break;
                case "structure":
                    project.Kernel.ActiveStructure = rest == "communication" ? project.Kernel.Communication : project.Kernel.Product;
                    Console.WriteLine("active structure: " + project.Kernel.ActiveStructure.StructureType);
                    break;
                case "verbs":
                    foreach (PCMVerb verb in objectType.GetVerbs(Ied))
                        Console.WriteLine(verb.Caption + (verb.Visible ? "" : " (hidden)"));
                    break;
                case "click":
                    PCMVerb clicked = objectType.GetVerbs(Ied).Find(delegate(PCMVerb verb) { return verb.Caption == rest; });
                    if (clicked == null) throw new ArgumentException("no verb " + rest);
                    clicked.PerformClick(Ied);
                    Console.WriteLine("clicked " + rest);
                    break;
                case "tree":
                    Tree(project.Kernel.Product.Root, "");
                    Tree(project.Kernel.Communication.Root, "");
                    break;
                case "ln":
                    project.AddLN(project.IedInCommunication, words[1], words[2], words[3]);
                    Console.WriteLine("LN " + words[1] + " added under the IED in the communication navigator");
                    break;
                case "parameters": Parameters(Find(rest)); break;
                case "docs":
                    foreach (PCMDocumentVerb document in ((IPCMDocumentViewer)objectType).GetDocumentVerbs(Ied))
                        Console.WriteLine(document.Caption + ": " + document.Path);
                    break;
                case "languages": Languages(new CultureInfo(words[1]), words[2]); break;
                case "delete":
                    NavigatorStructureObject doomed = Find(rest);
                    Console.WriteLine(((NavigatorStructureObject)doomed.GetParent()).Delete(doomed) ? "deleted " + rest : "delete refused");
                    break;
                case "rename":
                    NavigatorStructureObject renamed = Find(words[1]);
                    Console.WriteLine(((NavigatorStructureObject)renamed.GetParent()).Rename(renamed, words[2]) ? "renamed to " + words[2] : "rename refused");
                    break;
                default: throw new ArgumentException("unknown command " + words[0]);
            }
        }

        /// <summary>
        /// The IED as the active structure shows it.
        /// </summary>
        private static NavigatorStructureObject Ied
        {
            get { return project.Kernel.ActiveStructure == project.Kernel.Product ? project.Ied : project.IedInCommunication; }
        }

        /// <summary>
        /// An object by caption, in the active structure first.
        /// </summary>
        private static NavigatorStructureObject Find(string caption)
        {
            NavigatorStructure active = (NavigatorStructure)project.Kernel.ActiveStructure;
            NavigatorStructure other = active == project.Kernel.Product ? project.Kernel.Communication : project.Kernel.Product;
            NavigatorStructureObject nso = active.Find(caption) ?? other.Find(caption);
            if (nso == null) throw new ArgumentException("no object " + caption);
            return nso;
        }

        private static void Info()
        {
            IPCMNavigatorStructure active = project.Kernel.ActiveStructure;
            Console.WriteLine("Name: " + objectType.Name);
            Console.WriteLine("Caption: " + objectType.Caption);
            Console.WriteLine("Description: " + objectType.Description);
            Console.WriteLine("Group: " + objectType.Group);
            Console.WriteLine("Type: " + objectType.Type);
            Console.WriteLine("Visible: " + objectType.Visible);
            Console.WriteLine("DataServers: " + Text(objectType.DataServers));
            using (System.Drawing.Image icon = objectType.Icon)
                Console.WriteLine("Icon: " + icon.Width + "x" + icon.Height);
            Console.WriteLine("Member object type: " + objectType.GetMemberObjectType(Ied));
            Console.WriteLine("Parent control by type: " + objectType.ParentControlByTypeEnabled + ", accepted in " + active.StructureType + ": " + Text(objectType.GetAcceptedParentsByType(active.StructureType)));
            Console.WriteLine("Parent control by name: " + objectType.ParentControlByNameEnabled + ", accepted in " + active.StructureType + ": " + Text(objectType.GetAcceptedParentsByName(active.StructureType)));
            Console.WriteLine("ObjectTools: " + Text(objectType.ObjectTools));
            foreach (PCMProtocolDefinition protocol in ((IPCMCommunicationMode)objectType).SupportedProtocols)
                Console.WriteLine("Protocol: " + protocol.Name + " " + protocol.Priority + " " + protocol.Version + " " + protocol.FileTransfer + " " + protocol.ParameterAccess);
            Console.WriteLine("Interface version: " + ((IPCMParameterTypeDataInterfaceVersionBroker)objectType).GetSelectedInterfaceVersion(Ied));
            Console.WriteLine("Parameter dispatcher: " + ((IPCMParameterDispatcherBroker)objectType).GetParameterDispatcher().GetType().FullName);
            Console.WriteLine("DR dispatcher: " + ((IPCMDRDispatcherBroker)objectType).GetDRDispatcher().GetType().FullName);
            Console.WriteLine("Signal monitoring dispatcher: " + ((IPCMSignalMonitoringDispatcherBroker)objectType).GetSignalMonitoringDispatcher().GetType().FullName);
            Console.WriteLine("Configuration wizard: " + ((IPCMConfigurationWizardBroker)objectType).GetConfigurationWizard().GetType().FullName);
        }

        /// <summary>
        /// The property grid: the browsable properties of the object's default table.
        /// </summary>
        private static void Props(NavigatorStructureObject nso)
        {
            foreach (PropertySpec spec in project.Kernel.ShowProperties(nso).Properties)
                if (spec.Browsable)
                    Console.WriteLine(spec.Category + " | " + spec.DisplayName + " (" + spec.Name + ") = " + Text(spec.Value));
        }

        /// <summary>
        /// A grid edit on the IED: a name of the property's enum is picked from the drop-down,
        /// anything else is typed text.
        /// </summary>
        private static void Set(string name, string value)
        {
            PropertySpec spec = Ied.Dso.GetPropertySpec(name);
            object newValue = value;
            if (spec != null && spec.Value is Enum && Array.IndexOf(Enum.GetNames(spec.Value.GetType()), value) >= 0)
                newValue = Enum.Parse(spec.Value.GetType(), value);
            Ied.Dso.SetPropertyValue(name, newValue);
            Console.WriteLine(name + " set");
        }

        private static void Tree(NavigatorStructureObject nso, string indent)
        {
            if (nso.GetParent() == null) Console.WriteLine(nso.StructureType + ":");
            Console.WriteLine(indent + nso.Caption + " [" + nso.PCMObjectType.Name + ", " + nso.Dso.DataStructureObjectType + "]");
            foreach (System.Collections.Generic.KeyValuePair<string, PropertyBag> table in ((DataStructureObject)nso.Dso).Tables)
                foreach (PropertySpec spec in table.Value.Properties)
                    Console.WriteLine(indent + "    " + (table.Key == DataStructureObject.DefaultTable ? "" : table.Key + ".") + spec.Name + " = " + Text(spec.Value));
            foreach (NavigatorStructureObject child in nso.Children)
                Tree(child, indent + "  ");
        }

        /// <summary>
        /// The parameter setting tool: GetParameters and GetMenu for a function object, the four
        /// LN calls for an LN, asked of the nearest object type above nso that serves them.
        /// </summary>
        private static void Parameters(NavigatorStructureObject nso)
        {
            IPCMNavigatorStructureObject owner = nso;
            while (!(owner.PCMObjectType is IPCMParameterTypeDataBroker)) owner = owner.GetParent();
            object broker = owner.PCMObjectType;
            string directory;
            if ((int)nso.Dso.DataStructureObjectType == 410)
            {
                Print("GetParametersForLNs", ((IPCMParameterForCommunicationBroker)broker).GetParametersForLNs(nso, out directory), directory);
                Print("GetMenusForLNs", ((IPCMMenuForCommunicationBroker)broker).GetMenusForLNs(nso, out directory), directory);
                IPCMGetLanguageMappedParameterDataBroker mapped = (IPCMGetLanguageMappedParameterDataBroker)broker;
                Print("GetLanguageMappedParametersForLNs", mapped.GetLanguageMappedParametersForLNs(nso, out directory), directory);
                Print("GetLanguageMappedMenusForLNs", mapped.GetLanguageMappedMenusForLNs(nso, out directory), directory);
            }
            else
            {
                Print("GetParameters", ((IPCMParameterTypeDataBroker)broker).GetParameters(nso), null);
                Print("GetMenu", ((IPCMParameterTypeDataBroker)broker).GetMenu(nso), null);
            }
        }

        private static void Print(string call, IParameterTypeData[] parameters, string directory)
        {
            Console.WriteLine(call + (directory == null ? "" : " (resources: " + directory + ")") + (parameters == null ? ": null" : ":"));
            if (parameters != null)
                foreach (IParameterTypeData parameter in parameters)
                    Console.WriteLine("  " + parameter.Name + " \"" + parameter.Caption + "\" = " + parameter.Value + " (cases " + parameter.Cases + ")");
        }

        private static void Print(string call, IParameterMenu menu, string directory)
        {
            Console.WriteLine(call + (directory == null ? "" : " (resources: " + directory + ")") + (menu == null ? ": null" : ":"));
            if (menu != null) Print(menu, "  ");
        }

        private static void Print(IParameterMenu menu, string indent)
        {
            Console.WriteLine(indent + "menu \"" + menu.Caption + "\": " + Text(menu.ParameterNames));
            foreach (IParameterMenu subMenu in menu.SubMenus)
                Print(subMenu, indent + "  ");
        }

        /// <summary>
        /// The language mappings the tools ask for, each reported on its own.
        /// </summary>
        private static void Languages(CultureInfo culture, string standard)
        {
            IPCMLanguageMappingBroker broker = (IPCMLanguageMappingBroker)objectType;
            try { Console.WriteLine("Supported cultures: " + Text(broker.GetSupportedCultures().ToArray())); }
            catch (Exception ex) { Console.WriteLine("GetSupportedCultures error: " + ex.Message); }
            try { Print("Communication event descriptions", broker.GetCommunicationEventDescriptions(culture, standard)); }
            catch (Exception ex) { Console.WriteLine("GetCommunicationEventDescriptions error: " + ex.Message); }
            try { Print("Parameter descriptions", broker.GetParameterDescriptions(culture, standard)); }
            catch (Exception ex) { Console.WriteLine("GetParameterDescriptions error: " + ex.Message); }
        }

        private static void Print(string title, Hashtable texts)
        {
            Console.WriteLine(title + ":");
            ArrayList keys = new ArrayList(texts.Keys);
            keys.Sort();
            foreach (object key in keys)
                Console.WriteLine("  " + key + " = " + texts[key]);
        }

        #endregion commands

        private static string Text(object value)
        {
            if (value == null) return "(null)";
            if (!(value is Array) || value is string) return value.ToString();
            ArrayList items = new ArrayList();
            foreach (object item in (Array)value) items.Add(Text(item));
            return "[" + string.Join(", ", (string[])items.ToArray(typeof(string))) + "]";
        }
    }
}
