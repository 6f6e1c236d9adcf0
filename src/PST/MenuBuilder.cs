using System;
using System.Resources;
using System.Xml;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.ObjectTypes.FI.PST
{
	/// <summary>
	/// Builds the menu tree of a description file.
	/// </summary>
	public class MenuBuilder
	{
		/// <summary>
		/// The root menu takes the root element's caption attribute ("" when it has none, null
		/// for an empty document); each nested commonSA:Menu becomes a sub-menu holding the names
		/// of its commonSA:Parameter children. With a ResourceManager, captions are its texts
		/// where it has them; otherwise they stay as written.
		/// </summary>
		public IParameterMenu GetMenu(XmlDocument description, ResourceManager languageSupport)
		{
			ParameterMenu mainMenu = new ParameterMenu();
			if (description.DocumentElement != null)
				Fill(mainMenu, description.DocumentElement, languageSupport);
			return mainMenu;
		}

		private void Fill(ParameterMenu menu, XmlElement element, ResourceManager languageSupport)
		{
			string caption = element.GetAttribute("caption");
			string text = (languageSupport != null && caption != "") ? languageSupport.GetString(caption) : null;
			menu.Caption = text ?? caption;
			foreach (XmlNode node in element.ChildNodes)
			{
				if (node.Prefix.Equals("commonSA") && node.LocalName.Equals("Menu"))
				{
					ParameterMenu subMenu = new ParameterMenu();
					Fill(subMenu, (XmlElement)node, languageSupport);
					menu.AddSubMenu(subMenu);
				}
				else if (node.Prefix.Equals("commonSA") && node.LocalName.Equals("Parameter"))
				{
					foreach (XmlNode child in node.ChildNodes)
						if (child.LocalName.Equals("Name"))
							menu.AddParameterName(child.InnerText);
				}
			}
		}
	}
}
