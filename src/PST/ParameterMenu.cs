/*
 * One node of the menu tree that MenuBuilder builds: Fill sets the caption, then adds sub-menus
 * and parameter names in document order. The getters copy the lists into new typed arrays on each
 * call, so callers see that order and cannot change the lists through them.
 */
using System;
using System.Collections;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.ObjectTypes.FI.PST
{
	/// <summary>
	/// One menu of a description file: its caption, its sub-menus and its parameters' names.
	/// </summary>
	public class ParameterMenu : IParameterMenu
	{
		#region inits

		/// <summary>
		/// Stays null until set; MenuBuilder's Fill sets it for every menu it fills.
		/// </summary>
		private string caption = null;
		private ArrayList subMenus = new ArrayList();
		private ArrayList parameterNames = new ArrayList();

		#endregion inits

		#region IParameterMenu Members

		public string Caption
		{
			get { return caption; }
			set { caption = value; }
		}

		public IParameterMenu[] SubMenus
		{
			get { return (IParameterMenu[])subMenus.ToArray(typeof(IParameterMenu)); }
		}

		public string[] ParameterNames
		{
			get { return (string[])parameterNames.ToArray(typeof(string)); }
		}

		#endregion

		public void AddSubMenu(ParameterMenu menu)
		{
			subMenus.Add(menu);
		}

		public void AddParameterName(string name)
		{
			parameterNames.Add(name);
		}
	}
}
