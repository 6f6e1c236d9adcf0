/*
 * Tests REF541_3_5's language mappings: communication event texts read from Communication/Language
 * Support/<language>/<standard>/<language>_<standard>.txt and parameter texts merged from
 * .resources files under Parameters/Language Support. A culture without its own folder falls back
 * to English with a posted error, and a mapping that cannot be read throws an Exception whose
 * message begins "Error while getting language mappings."
 */
using System;
using System.Collections;
using System.Globalization;
using System.IO;
using System.Linq;
using DRAVEVIO.PCM.Utility.Logging;
using Xunit;

namespace DRAVEVIO.PCM.ObjectTypes.FI.Tests
{
	/// <summary>
	/// The language mappings the communication and parameter tools ask for.
	/// </summary>
	public class LanguageTests
	{
		private static readonly CultureInfo German = new CultureInfo("de-DE");

		/// <summary>
		/// Keys are sorted so the Hashtable's unordered contents give a stable string.
		/// </summary>
		private static string Show(Hashtable texts)
		{
			return string.Join(", ", texts.Keys.Cast<string>().OrderBy(key => key).Select(key => key + "=" + texts[key]));
		}

		[Fact]
		public void CommunicationEventsFromTheLanguageFileThenEnglish()
		{
			using (Package package = new Package())
			{
				string folder = Path.Combine("Communication", "Language Support");
				// Covers the line rules: the first E1 wins over its repeat, only the first '='
				// splits so E2 maps to a=b, and a line without '=' is skipped.
				Package.Write(Path.Combine(folder, "de", "IEC", "de_IEC.txt"), "E1=Start\nE2=a=b\nE1=again\nno text\n");
				Package.Write(Path.Combine(folder, "en", "IEC", "en_IEC.txt"), "E1=Start en\n");
				Assert.Equal("E1=Start, E2=a=b", Show(package.ObjectType.GetCommunicationEventDescriptions(German, "IEC")));
				// fr-FR has no folder, so the English file is used and an error is posted.
				Assert.Equal("E1=Start en", Show(package.ObjectType.GetCommunicationEventDescriptions(new CultureInfo("fr-FR"), "IEC")));
				Assert.Contains("Error: The language (fr-FR) or standard (IEC) is not supported. Returning defaults.", PCMToolMessage.Posted);
				File.Delete(Path.Combine(Package.Folder, folder, "en", "IEC", "en_IEC.txt"));
				// With the English file gone too, there is nothing to fall back on and the call
				// throws.
				Exception error = Assert.Throws<Exception>(() => package.ObjectType.GetCommunicationEventDescriptions(new CultureInfo("fr-FR"), "IEC"));
				Assert.StartsWith("Error while getting language mappings.", error.Message);
			}
		}

		[Fact]
		public void ParameterDescriptionsMergeTheLanguageFolder()
		{
			using (Package package = new Package())
			{
				string folder = Path.Combine("Parameters", "Language Support");
				Package.WriteResources(Path.Combine(folder, "de", "IEC", "A_1.resources"), Package.Texts("de"));
				Package.WriteResources(Path.Combine(folder, "en", "IEC", "A_1.resources"), Package.Texts("en"));
				Assert.Equal("Operation=Operation de, Settings=Settings de", Show(package.ObjectType.GetParameterDescriptions(German, "IEC")));
				// No fr folder, so the en texts are returned.
				Assert.Equal("Operation=Operation en, Settings=Settings en", Show(package.ObjectType.GetParameterDescriptions(new CultureInfo("fr-FR"), "IEC")));
				// The folders de and en give the cultures de-DE and en-US.
				Assert.Equal(new[] { "de-DE", "en-US" }, package.ObjectType.GetSupportedCultures().Cast<CultureInfo>().Select(c => c.Name).OrderBy(n => n));
				// A file that is not a .resources file in the de folder makes reading that folder
				// fail.
				Package.Write(Path.Combine(folder, "de", "IEC", "notes.txt"), "not a resources file");
				Assert.StartsWith("Error while getting language mappings.", Assert.Throws<Exception>(() => package.ObjectType.GetParameterDescriptions(German, "IEC")).Message);
			}
		}

		[Fact]
		public void UnimplementedMappingsAndMissingLanguageFoldersThrow()
		{
			using (Package package = new Package())
			{
				REF541_3_5 type = package.ObjectType;
				// Each of these five mappings throws the same not-implemented message.
				foreach (Func<CultureInfo, string, Hashtable> mapping in new Func<CultureInfo, string, Hashtable>[] {
					type.GetACTDescriptions, type.GetEventListDescriptions, type.GetGDEDescriptions, type.GetSMTDescriptions, type.GetSignalMonitoringDescriptions })
					Assert.Equal("The method or operation is not implemented.", Assert.Throws<Exception>(() => mapping(German, "IEC")).Message);
				// With no Language Support folders written, the supported cultures cannot be
				// found.
				Assert.Equal("Connectivity package doesn't have valid language structures!", Assert.Throws<Exception>(() => type.GetSupportedCultures()).Message);
			}
		}
	}
}
