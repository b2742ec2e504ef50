/*
 * Tests run the editor program's start-up, with reflection for its private steps. Construct clears
 * the log file and the Settings and Library folders under the base directory, writes the given
 * settings files and builds IntelliTraxEditorMain. Start then sets the application type and calls
 * three private set-up steps in order on a new FrmEditorsView. Helpers walk the control tree to
 * find pages, tool strip items and buttons. Assertions read the log file, fresh library data
 * sources and private fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AlraLio;
using AlraLio.Utility.Application;
using ATSIICore;
using ATSIICore.ExceptionLogging;
using ATSIICore.Handheld;
using ATSIICore.Library;
using ATSIICore.Update;
using ATSIICore.WebQueryApplicationAutomaticUpdate;
using Editors;
using Editors.View;
using GenericGUI;
using IntelliTraxEditors.UI;
using Xunit;

// The licence refuses every start, so each test starts the program (it returns at the licence)
// and runs the steps behind it on the same object, as the constructor would.
public class EditorsTests
{
	static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;
	IntelliTraxEditorMain _main;

	// files: name, text, name, text... written to the settings folder.
	void Construct(params string[] files)
	{
		ATSIIScanLogger.TurnOffLogger();
		File.Delete(Path.Combine(Folder, "ATSIIScan.log"));
		// Both folders are removed so presses, projects or ini files left by an earlier test
		// cannot change this one.
		foreach (var folder in new[] { "Settings", "Library" })
			if (Directory.Exists(Path.Combine(Folder, folder)))
				Directory.Delete(Path.Combine(Folder, folder), true);
		var settings = Directory.CreateDirectory(Path.Combine(Folder, "Settings", "IntelliTrax")).FullName;
		// Arguments come in pairs: ("ATS2.ini", "[Display]\nPrecision=true") writes one file. An
		// odd count throws at files[i + 1].
		for (var i = 0; i < files.Length; i += 2)
			File.WriteAllText(Path.Combine(settings, files[i]), files[i + 1]);
		// With -nosplash and -nonag the stub parser turns off the splash and nag screens.
		// GetPassword gives "" because there is no -password.
		_main = new IntelliTraxEditorMain(new CommandLineParser(new[] { "-nosplash", "-nonag" }));
	}

	FrmEditorsView Start(EApplicationType type, params string[] files)
	{
		Construct(files);
		ATSIIAppsHelper.SetApplicationType(type);
		var view = new FrmEditorsView();
		Call("InitializeHandheld", view);
		// Steps run in this order, each with the view built above, after the type is set.
		Call("InitializeApplicationSpecificItems", ATSIIConstants.ILLUMOBS, ATSIIConstants.EDENSITYSTATUS, view, new AUIUtility(new BelreroApplicationLevel(), type));
		Call("InitializeEditorsController", view, ATSIIConstants.ILLUMOBS, ATSIIConstants.EDENSITYSTATUS, type, new List<string>());
		return view;
	}

	/// <summary>
	/// Finds a private instance or static method by name; _main is ignored for a static one. A
	/// wrong name makes GetMethod return null, so Invoke fails with NullReferenceException. An
	/// exception inside the step arrives wrapped in TargetInvocationException.
	/// </summary>
	void Call(string step, params object[] args) => typeof(IntelliTraxEditorMain).GetMethod(step, BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Static).Invoke(_main, args);
	/// <summary>
	/// Only fields declared on the runtime type are found, not private fields of a base class.
	/// </summary>
	static object Field(object owner, string name) => owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
	/// <summary>
	/// Depth first: each child comes before its own descendants.
	/// </summary>
	static IEnumerable<Control> All(Control control) => control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
	/// <summary>
	/// Throws unless the form holds exactly one ToolStrip with exactly one item whose text starts
	/// with the prefix.
	/// </summary>
	static ToolStripItem Item(Form view, string text) => All(view).OfType<ToolStrip>().Single().Items.Cast<ToolStripItem>().Single(i => i.Text.StartsWith(text));
	static TabPage[] Pages(Form view) => All(view).OfType<TabPage>().ToArray();

	static string Log()
	{
		ATSIIScanLogger.TurnOffLogger();
		return File.ReadAllText(Path.Combine(Folder, "ATSIIScan.log"));
	}

	[Fact]
	public void StartReadsTheSettingsAndStopsAtTheLicence()
	{
		// No type is set here, so IntelliTrax is the expected default. Precision=true is expected
		// to give three digits in both places.
		Construct("ATS2.ini", "[Display]\nPrecision=true");
		Assert.Equal(3, ATSIIConstants.NUM_SIG_DIGITS);
		Assert.Equal(3, NumericEditBox.DecimalPrecision);
		Assert.Equal(EApplicationType.IntelliTrax, ApplicationOptions.ApplicationType);
		Assert.Contains("No valid licence for IntelliTrax Editors", Log());
	}

	[Theory]
	[InlineData(EApplicationType.IntelliTrax, "Exact")]
	[InlineData(EApplicationType.ZoneControl, "None")]
	[InlineData(EApplicationType.EasyTrax, "Exact")]
	public void EachTypeBuildsTheEditorsWindow(EApplicationType type, string model)
	{
		using (var view = Start(type, "Instrument.ini", "[Handheld]\nModel=" + model))
		{
			var easyTrax = type == EApplicationType.EasyTrax;
			Assert.Equal(type + " Editors", view.Text);
			// The same six pages are expected for every application type.
			Assert.Equal(new[] { "Press", "Color Bar", "Target", "Target Library", "Profile Target", "Project Template" }, Pages(view).Select(p => p.Text));
			Assert.Contains(All(Pages(view)[2]), c => c.Text == "D50_2, StatusT, XRGA, M0");
			Assert.Equal(easyTrax, Item(view, "Wizard").Available);
			Assert.Equal(model != "None", Item(view, "Connect").Available);
			// Only EasyTrax is expected to log a failed Capricorn connection at launch.
			Assert.Equal(easyTrax, Log().Contains("Failed to connect to Capricorn device Name[Capricorn] Port[COM1] during application launch."));
		}
	}

	[Fact]
	public void UnknownTypeStopsTheSetup()
	{
		// The defined members are 0 to 2, so 7 is outside them, and reflection wraps the resulting
		// error.
		var e = Assert.Throws<TargetInvocationException>(() => Start((EApplicationType)7));
		Assert.IsType<ArgumentOutOfRangeException>(e.InnerException);
	}

	[Fact]
	public void PressPageAddsAndDeletesEntries()
	{
		using (var view = Start(EApplicationType.IntelliTrax))
		{
			// Button.PerformClick does nothing while the button cannot be selected, and a button
			// on a form never shown cannot be.
			view.Show();
			var page = Pages(view)[0];
			var list = All(page).OfType<ListBox>().Single();
			Action<string> click = text => All(page).OfType<Button>().Single(b => b.Text == text).PerformClick();
			// Clicking Add with an empty name should only show the prompt.
			click("Add");
			Assert.Contains(All(page), c => c.Text == "Enter a name.");
			All(page).OfType<TextBox>().Single().Text = "Press 1";
			click("Add");
			// A new data source rereads the library, so this checks that the press was saved and
			// not only listed.
			Assert.Equal(new[] { "Press 1" }, new LibraryDataSource("Presses").GetNames());
			Assert.Equal(new object[] { "Press 1" }, list.Items.Cast<object>());
			list.SelectedIndex = 0;
			click("Delete");
			Assert.Empty(new LibraryDataSource("Presses").GetNames());
			Assert.Empty(list.Items);
		}
	}

	[Fact]
	public void ConnectUsesTheVirtualInstrument()
	{
		using (var view = Start(EApplicationType.IntelliTrax, "Instrument.ini", "[Handheld]\nModel=Exact", "VirtualInstrument.ini", ""))
		{
			Item(view, "Connect").PerformClick();
			Assert.True(HandheldDeviceManager.GetInstance().IsDeviceConnected);
			Assert.Equal("Handheld connected", Item(view, "Handheld").Text);
			// The manager comes from GetInstance, not from this test, so the device is removed to
			// keep it out of later tests.
			HandheldDeviceManager.GetInstance().RemoveDevice();
		}
	}

	[Fact]
	public void WizardCreatesProjectsFromTheLibraries()
	{
		using (Start(EApplicationType.EasyTrax))
		{
			new LibraryDataSource("Presses").Add("Press 1");
			new LibraryDataSource("ColorBars").Add("Bar 1");
			// The wizard model is taken from a private field of the private launcher.
			var model = (EditorWizardModel)Field(Field(_main, "_editorsWizardLauncher"), "_model");
			Assert.Equal(new[] { "Press 1" }, model.GetPressNames());
			Assert.Equal(new[] { "Bar 1" }, model.GetColorBarNames());
			Assert.Equal("Enter a project name.", Assert.Throws<ArgumentException>(() => model.CreateProject("", "Press 1", "Bar 1")).Message);
			model.CreateProject("Job", "Press 1", "Bar 1");
			// The stub ProjectFactory joins the parts as name + " (" + press + ", " + colorBar +
			// ")", giving "Job (Press 1, Bar 1)".
			Assert.Equal(new[] { "Job (Press 1, Bar 1)" }, new LibraryDataSource("Projects").GetNames());
		}
	}
}
