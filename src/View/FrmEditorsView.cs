/*
 * Main editors window: a tool strip with Connect, a status label, Wizard and About, above a tab
 * control that holds the editor pages. Clicks on Connect and Wizard are raised again as
 * ConnectClicked and WizardClicked, with the form as sender. The owner sets visibility, status
 * text and the about box through write-only members.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AlraLio.UI.Scalable.Form;

namespace Editors.View
{
	public interface IIntelliTraxEditorView
	{
		bool IntelliTraxHandheldVisible { set; }
	}

	public class FrmEditorsView : ScalableForm, IIntelliTraxEditorView
	{
		private readonly ToolStripButton _connectButton = new ToolStripButton("Connect");
		private readonly ToolStripButton _wizardButton = new ToolStripButton("Wizard");
		private readonly ToolStripLabel _statusLabel = new ToolStripLabel();
		private readonly TabControl _tabControl = new TabControl { Dock = DockStyle.Fill };
		private Form _aboutBox;

		public event EventHandler ConnectClicked;
		public event EventHandler WizardClicked;

		public FrmEditorsView()
		{
			Size = new Size(1200, 800);
			var aboutButton = new ToolStripButton("About");
			var toolStrip = new ToolStrip();
			// Mono paints no buttons of a ToolStrip built with its items, so they are added.
			toolStrip.Items.AddRange(new ToolStripItem[] { _connectButton, _statusLabel, _wizardButton, aboutButton });
			// The null-conditional call means a click with no subscriber does nothing.
			_connectButton.Click += (sender, e) => ConnectClicked?.Invoke(this, e);
			_wizardButton.Click += (sender, e) => WizardClicked?.Invoke(this, e);
			// Until SetAboutBox is called, About does nothing.
			aboutButton.Click += (sender, e) => _aboutBox?.ShowDialog(this);
			// The tab control is added before the tool strip so the strip, added last, takes the
			// top edge first and the filled tab control gets the rest; in the other order the
			// strip would cover the tabs.
			Controls.Add(_tabControl);
			Controls.Add(toolStrip);
		}

		public bool IntelliTraxHandheldVisible
		{
			set
			{
				// The Connect button and the status label are shown or hidden together.
				_connectButton.Visible = value;
				_statusLabel.Visible = value;
			}
		}

		public bool WizardVisible
		{
			set { _wizardButton.Visible = value; }
		}

		public string ConnectionStatus
		{
			set { _statusLabel.Text = value; }
		}

		public void SetAboutBox(Form aboutBox)
		{
			_aboutBox = aboutBox;
		}

		public void AddEditor(TabPage editor)
		{
			_tabControl.TabPages.Add(editor);
		}
	}
}
