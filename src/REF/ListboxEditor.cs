using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace DRAVEVIO.PCM.ObjectTypes.FI.REF
{
	/// <summary>
	/// Drops down a ListBox of an enum's names in the property grid and returns the picked value;
	/// several picks of a flags enum are combined.
	/// </summary>
	public class ListboxEditor : UITypeEditor
	{
		protected virtual SelectionMode Selection
		{
			get { return SelectionMode.MultiExtended; }
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.DropDown;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService service = (IWindowsFormsEditorService)provider.GetService(typeof(IWindowsFormsEditorService));
			if (service == null || value == null)
				return value;
			Type enumType = value.GetType();
			using (ListBox list = new ListBox())
			{
				list.SelectionMode = Selection;
				list.Items.AddRange(Enum.GetNames(enumType));
				list.SelectedItem = value.ToString();
				list.Click += delegate { if (Selection == SelectionMode.One) service.CloseDropDown(); };
				service.DropDownControl(list);
				if (list.SelectedItems.Count == 0)
					return value;
				long picked = 0;
				foreach (string name in list.SelectedItems)
					picked |= Convert.ToInt64(Enum.Parse(enumType, name));
				return Enum.ToObject(enumType, picked);
			}
		}
	}

	/// <summary>
	/// The ListboxEditor that allows one choice.
	/// </summary>
	public class SingleChoiceEditor : ListboxEditor
	{
		protected override SelectionMode Selection
		{
			get { return SelectionMode.One; }
		}
	}
}
