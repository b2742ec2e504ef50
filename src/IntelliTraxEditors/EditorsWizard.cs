/*
 * Supplies the wizard behind the editors window's Wizard button. A modal dialog asks for a project
 * name, a press and a color bar, and the model adds a project built from them to the project
 * library. The press and color bar choices are filled from the press and color bar libraries each
 * time the dialog opens. DoNothingEditorsWizardLauncher reports CanLaunch as false, which lets the
 * window hide its Wizard button.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Library;
using JobData;
using JobTypeEditor;

namespace IntelliTraxEditors.UI
{
	public interface IEditorsWizardLauncher
	{
		bool CanLaunch { get; }
		void Launch();
	}

	public class DoNothingEditorsWizardLauncher : IEditorsWizardLauncher
	{
		public bool CanLaunch
		{
			get { return false; }
		}

		public void Launch()
		{
		}
	}

	public class EditorWizardModel
	{
		private readonly ProjectFactory _projectFactory;
		private readonly LibraryDataSource _presses;
		private readonly LibraryDataSource _projects;
		private readonly LibraryDataSource _colorBars;

		public EditorWizardModel(ProjectFactory projectFactory, LibraryDataSource presses, LibraryDataSource projects, LibraryDataSource colors,
			LibraryDataSource colorBars, ProjectEditorHelper projectEditorHelper, LibraryCreatorLauncherContainer libraryCreatorLauncherContainer, ATS2IniFile ats2IniFile)
		{
			_projectFactory = projectFactory;
			_presses = presses;
			_projects = projects;
			_colorBars = colorBars;
		}

		public IList<string> GetPressNames()
		{
			return _presses.GetNames();
		}

		public IList<string> GetColorBarNames()
		{
			return _colorBars.GetNames();
		}

		public void CreateProject(string name, string press, string colorBar)
		{
			// Only the name is checked here, and a blank or all-whitespace name throws. Press and
			// color bar may arrive as null when nothing was picked in the dialog.
			if (string.IsNullOrWhiteSpace(name))
				throw new ArgumentException("Enter a project name.");
			// The exception message is shown to the user as it stands by the launcher, so it is
			// worded for the user.
			_projects.Add(_projectFactory.CreateProject(name, press, colorBar));
		}
	}

	public class EditorsWizardLauncher : IEditorsWizardLauncher
	{
		private readonly EditorWizardModel _model;

		public EditorsWizardLauncher(EditorWizardModel model, ATS2IniFile ats2IniFile, bool isBelrero)
		{
			_model = model;
		}

		public bool CanLaunch
		{
			get { return true; }
		}

		public void Launch()
		{
			// The using block disposes the dialog and its child controls; a form shown with
			// ShowDialog is not disposed when it closes.
			using (var dialog = new Form { Text = "New Project", Size = new Size(320, 200), StartPosition = FormStartPosition.CenterParent })
			{
				var nameBox = new TextBox { Dock = DockStyle.Top };
				var pressList = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
				var colorBarList = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
				var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
				var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Dock = DockStyle.Bottom };
				// The lists are filled on every launch, so they show the libraries as they are
				// when the dialog opens.
				pressList.Items.AddRange(_model.GetPressNames().ToArray());
				colorBarList.Items.AddRange(_model.GetColorBarNames().ToArray());
				// Docked controls added later take their edge first. So nameBox sits at the top
				// above the press list and then the color bar list, and OK sits at the very bottom
				// below Cancel.
				dialog.Controls.AddRange(new Control[] { colorBarList, pressList, nameBox, cancel, ok });
				dialog.AcceptButton = ok;
				dialog.CancelButton = cancel;
				// Cancel, Escape or the close box all return here without creating anything.
				if (dialog.ShowDialog() != DialogResult.OK)
					return;
				try
				{
					// SelectedItem is null when nothing was chosen, and the string cast passes
					// that null on.
					_model.CreateProject(nameBox.Text, (string)pressList.SelectedItem, (string)colorBarList.SelectedItem);
				}
				catch (ArgumentException e)
				{
					// Only ArgumentException is caught; any other exception from CreateProject
					// leaves Launch.
					MessageBox.Show(e.Message);
				}
			}
		}
	}
}
