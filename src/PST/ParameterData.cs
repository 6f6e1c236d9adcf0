using System;
using System.Resources;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.ObjectTypes.FI.PST
{
	/// <summary>
	/// One commonSA:Parameter of a description file, as the parameter setting tool shows it.
	/// </summary>
	public class ParameterData : IParameterTypeData
	{
		#region inits

		private string name = "";
		private string caption = "";
		private string cases = "";
		private string parameterValue = "";

		#endregion inits

		#region constructors

		/// <summary>
		/// Parses the inner XML of a Parameter element (its Name and Value children). The caption
		/// is languageSupport's text for the name, or the name itself.
		/// </summary>
		public ParameterData(string cases, string innerXml, ResourceManager languageSupport)
		{
			this.cases = cases;
			XmlDocument parameter = new XmlDocument();
			parameter.XmlResolver = null;
			// The children keep their commonSA prefix; the wrapper declares it for them.
			parameter.LoadXml("<Parameter xmlns:commonSA=\"urn:commonSA\">" + innerXml + "</Parameter>");
			foreach (XmlNode node in parameter.DocumentElement.ChildNodes)
			{
				if (node.LocalName.Equals("Name"))
					name = node.InnerText;
				else if (node.LocalName.Equals("Value"))
					parameterValue = node.InnerText;
			}
			string text = languageSupport != null ? languageSupport.GetString(name) : null;
			caption = text ?? name;
		}

		/// <summary>
		/// As above; the value is the LN's own one when its DRAVEVIOParameterDataPropertyTable
		/// holds the parameter.
		/// </summary>
		public ParameterData(string cases, string innerXml, ResourceManager languageSupport, DRAVEVIO.PCM.PCMInterfaces.IPCMNavigatorStructureObject nso)
			: this(cases, innerXml, languageSupport)
		{
			if (nso.Dso.HasProperty(name, "DRAVEVIOParameterDataPropertyTable"))
				parameterValue = Convert.ToString(nso.Dso.GetPropertyValue(name, "DRAVEVIOParameterDataPropertyTable"));
		}

		#endregion constructors

		#region IParameterTypeData Members

		public string Name
		{
			get { return name; }
		}

		public string Caption
		{
			get { return caption; }
		}

		public string Cases
		{
			get { return cases; }
		}

		public string Value
		{
			get { return parameterValue; }
		}

		#endregion
	}
}
