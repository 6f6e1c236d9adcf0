using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Resources;
using System.Threading;
using DRAVEVIO.PCM.Kernel;
using DRAVEVIO.PCM.Utility.Logging;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// A project on a host stand-in with one REF541_3_5 IED, and an empty package folder (the
	/// folder of REF541_3_5.dll) that a test fills. The user's culture is the invariant one, so
	/// the object type's language is EN unless a test sets another.
	/// </summary>
	public class Package : IDisposable
	{
		public static readonly string Folder = Path.GetDirectoryName(typeof(REF541_3_5).Assembly.Location);
		public readonly REF541_3_5 ObjectType = new REF541_3_5();
		public readonly Project Project;
		private readonly CultureInfo culture = Thread.CurrentThread.CurrentUICulture;

		public Package() : this("PCM600")
		{
		}

		public Package(string productID)
		{
			foreach (string part in new string[] { "Parameters", "Documents", "Communication" })
				if (Directory.Exists(Path.Combine(Folder, part)))
					Directory.Delete(Path.Combine(Folder, part), true);
			Thread.CurrentThread.CurrentUICulture = CultureInfo.InvariantCulture;
			PCMToolMessage.Posted.Clear();
			Project = new Project(productID, ObjectType);
		}

		public void Dispose()
		{
			Thread.CurrentThread.CurrentUICulture = culture;
		}

		/// <summary>
		/// Writes a file under the package folder, making its folders.
		/// </summary>
		public static string Write(string relativePath, string text)
		{
			string path = Path.Combine(Folder, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			File.WriteAllText(path, text);
			return path;
		}

		/// <summary>
		/// Parameters/&lt;functionBlock&gt;.xml with a Settings menu (Operation, Mode) and a
		/// Measurement sub-menu (Ratio), under a root caption given or absent.
		/// </summary>
		public static void WriteDescription(string functionBlock, string rootCaption)
		{
			string parameter = "<commonSA:Parameter cases=\"{0}\"><commonSA:Name>{1}</commonSA:Name><commonSA:Value>{2}</commonSA:Value></commonSA:Parameter>\n";
			Write(Path.Combine("Parameters", functionBlock + ".xml"),
				"<commonSA:Function xmlns:commonSA=\"urn:commonSA\"" + (rootCaption == null ? "" : " caption=\"" + rootCaption + "\"") + ">\n" +
				"<commonSA:Menu caption=\"Settings\">\n" + string.Format(parameter, "1", "Operation", "On") + string.Format(parameter, "2", "Mode", "Fast") +
				"<commonSA:Menu caption=\"Measurement\">\n" + string.Format(parameter, "3", "Ratio", "100") + "</commonSA:Menu>\n" +
				"</commonSA:Menu>\n</commonSA:Function>\n");
		}

		/// <summary>
		/// A .resources file of the given texts under the package folder.
		/// </summary>
		public static void WriteResources(string relativePath, IDictionary<string, string> texts)
		{
			string path = Path.Combine(Folder, relativePath);
			Directory.CreateDirectory(Path.GetDirectoryName(path));
			using (ResourceWriter writer = new ResourceWriter(path))
				foreach (KeyValuePair<string, string> text in texts)
					writer.AddResource(text.Key, text.Value);
		}

		public static Dictionary<string, string> Texts(string language)
		{
			Dictionary<string, string> texts = new Dictionary<string, string>();
			texts["Operation"] = "Operation " + language;
			texts["Settings"] = "Settings " + language;
			return texts;
		}
	}
}
