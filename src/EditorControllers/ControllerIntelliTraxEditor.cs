/*
 * Wires the editors window to its six editor tabs, the wizard and the handheld connection. The
 * constructor fills the view once, hooks its Wizard and Connect events, and writes the connection
 * status line. That line is written at start and again after each Connect click.
 */
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Connection.Handheld;
using ATSIICore.Connection.Instrument;
using Editors.View;
using IntelliTraxEditors.UI;

namespace Editors.EditorControllers
{
	public class ControllerIntelliTraxEditor
	{
		private readonly FrmEditorsView _view;
		private readonly IHandheldConnectionStatus _connectionStatus;
		private readonly InstrumentOptions _instrumentOptions;

		public ControllerIntelliTraxEditor(FrmEditorsView view, TabPage press, TabPage targetLibrary, TabPage target, TabPage colorBar,
			TabPage projectTemplate, TabPage profileTarget, IHandheldConnectionStatus connectionStatus,
			IHandheldConnectionLauncher connectionLauncher, IEditorsWizardLauncher wizardLauncher,
			TestableApplicationOptions options, InstrumentOptions instrumentOptions)
		{
			_view = view;
			_connectionStatus = connectionStatus;
			_instrumentOptions = instrumentOptions;
			view.Text = options.ApplicationType + " Editors";
			// Tabs appear in this array's order, not the parameter order: press first, project
			// template last.
			foreach (var editor in new[] { press, colorBar, target, targetLibrary, profileTarget, projectTemplate })
				view.AddEditor(editor);
			view.WizardVisible = wizardLauncher.CanLaunch;
			view.WizardClicked += (sender, e) => wizardLauncher.Launch();
			view.ConnectClicked += (sender, e) =>
			{
				connectionLauncher.Launch();
				// The status is reread only after Launch returns, so it reflects whatever
				// IsDeviceConnected reports at that moment; in this class the label changes only
				// here and at construction.
				ShowConnectionStatus();
			};
			ShowConnectionStatus();
		}

		private void ShowConnectionStatus()
		{
			// For an instrument named X the label reads "X connected" or "X not connected".
			_view.ConnectionStatus = _instrumentOptions.GetInstrumentName() + (_connectionStatus.IsDeviceConnected ? " connected" : " not connected");
		}
	}
}
