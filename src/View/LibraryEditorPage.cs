/*
 * A tab page that lists the names in one library data source and lets the user add or delete them.
 * After each change, and whenever the tab is entered, the list is refilled from the source. It
 * therefore shows what the source reports, not a copy kept here.
 */
using System.Windows.Forms;
using ATSIICore.Library;

namespace Editors.View
{
	// One library: its names, a box for a new name, and Add and Delete.
	public class LibraryEditorPage : TabPage
	{
		private readonly LibraryDataSource _source;
		private readonly ListBox _nameList = new ListBox { Dock = DockStyle.Fill };
		private readonly TextBox _nameBox = new TextBox { Width = 200 };
		private readonly Label _messageLabel = new Label { AutoSize = true };

		public LibraryEditorPage(string title, LibraryDataSource source, string info)
		{
			Text = title;
			_source = source;
			var addButton = new Button { Text = "Add" };
			var deleteButton = new Button { Text = "Delete" };
			addButton.Click += (sender, e) => AddEntry();
			deleteButton.Click += (sender, e) => DeleteEntry();
			var buttonPanel = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
			buttonPanel.Controls.AddRange(new Control[] { _nameBox, addButton, deleteButton, _messageLabel });
			Controls.Add(_nameList);
			Controls.Add(buttonPanel);
			// Added last and docked to the top, the info label sits above the list; with null info
			// there is no label.
			if (info != null)
				Controls.Add(new Label { Text = info, Dock = DockStyle.Top, AutoSize = true });
			Enter += (sender, e) => Reload();
			Reload();
		}

		private void AddEntry()
		{
			// Input is trimmed, so "  ab " is added as "ab".
			var name = _nameBox.Text.Trim();
			// A blank entry sets the prompt and adds nothing; a valid one clears any earlier
			// prompt.
			_messageLabel.Text = name == "" ? "Enter a name." : "";
			if (name == "")
				return;
			_source.Add(name);
			// The box is cleared only after Add returns, so if Add throws, the typed text stays.
			_nameBox.Clear();
			Reload();
		}

		private void DeleteEntry()
		{
			// With nothing selected, Delete only reloads the list.
			if (_nameList.SelectedItem != null)
				_source.Remove((string)_nameList.SelectedItem);
			Reload();
		}

		private void Reload()
		{
			// The list is cleared first so that reloading never doubles the entries.
			_nameList.Items.Clear();
			foreach (var name in _source.GetNames())
				_nameList.Items.Add(name);
		}
	}
}
