/*
 * Builds one LibraryEditorPage tab for each editor kind: press, color bar, target, target library,
 * profile target and project template. Each factory's Create picks a data source and looks up a
 * tab caption in the IntelliTraxEditors resource bundle. The target and target library pages also
 * get an info line shown above their list. TargetFactorySupport carries the current calibration
 * space into the target page's info line.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using AlraLio;
using AlraLio.ColorEnumerations;
using AlraLio.UI;
using ATSIICore;
using ATSIICore.CapricornPaperInfo;
using ATSIICore.ColorLibrary;
using ATSIICore.Connection;
using ATSIICore.Connection.Handheld;
using ATSIICore.Connection.Instrument;
using ATSIICore.DefaultSettings;
using ATSIICore.GenericStation;
using ATSIICore.Library;
using ATSIICore.Measurement;
using ATSIICore.Util;
using Editors.View;
using IntelliTraxEditors;
using IntelliTraxEditors.Resources;
using JobData;

namespace Editors.EditorFactories
{
	public class PressEditorFactory
	{
		public PressEditorFactory(LibraryCreatorLauncherContainer libraryCreatorLauncherContainer)
		{
		}

		public TabPage Create(Form owner, IIntelliTraxEditorView view, INIFileFactory iniFileFactory, ATS2IniFile ats2IniFile,
			InstrumentOptions instrumentOptions, PressToolOptionsFromIniFile pressToolOptions)
		{
			// The caption comes from the English key "Press"; this page has no info line, so null
			// is passed.
			return new LibraryEditorPage(Text("Press"), new PressLibrary.Data.PressDataSourceFactory().CreateTemplatePressDataSource(), null);
		}

		/// <summary>
		/// Shared by every factory in this file for its tab caption; the key is passed as the
		/// English caption text.
		/// </summary>
		internal static string Text(string key)
		{
			// Each call goes through the one shared bundle instance.
			return ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString(key);
		}
	}

	public class ColorBarEditorFactory
	{
		public ColorBarEditorFactory(LibraryCreatorLauncherContainer libraryCreatorLauncherContainer, ApplicationLoader appLoader, EApplicationType applicationType)
		{
		}

		public TabPage Create(Form owner, IIntelliTraxEditorView view, LibraryDataSource defaultSettings, EIllumObs illumObs, EDensityStatus densityStatus,
			ATS2IniFile ats2IniFile, InstrumentOptions instrumentOptions, PressToolOptionsFromIniFile pressToolOptions,
			EditorsCurrentSystemCalSpaceType calSpaceHolder, EditorsCurrentMeasurementConditionHolder measurementConditionHolder)
		{
			// The caption key is "Color Bar", and the data source is a template from the color bar
			// factory; no info line.
			return new LibraryEditorPage(PressEditorFactory.Text("Color Bar"), new ColorBar.ColorBarDataSourceFactory().CreateTemplateColorBarDataSource(), null);
		}
	}

	public class TargetFactorySupport
	{
		/// <summary>
		/// Only the holder is kept, not its value, so each read of CalSpaceType asks the holder
		/// again.
		/// </summary>
		private readonly EditorsCurrentSystemCalSpaceType _calSpaceHolder;

		public TargetFactorySupport(EditorsCurrentSystemCalSpaceType calSpaceHolder, IConfigurationSettings configurationSettings,
			LibraryDataSource defaultSettings, MessageShower shower)
		{
			_calSpaceHolder = calSpaceHolder;
		}

		public ECalSpaceType CalSpaceType
		{
			get { return _calSpaceHolder.CalSpaceType; }
		}
	}

	public class TargetEditorFactory
	{
		private readonly EApplicationType _applicationType;

		public TargetEditorFactory(LibraryCreatorLauncherContainer libraryCreatorLauncherContainer, EApplicationType applicationType)
		{
			_applicationType = applicationType;
		}

		public TabPage Create(Form owner, IIntelliTraxEditorView view, ColorDataSourceFactory colorDataSourceFactory, LibraryDataSource defaultSettings,
			EIllumObs illumObs, EDensityStatus densityStatus, IHandheldConnectionStatus connectionStatus, MeasureCapricornPaperInfoLauncher paperInfoLauncher,
			GenericStationButtonReceiverContainer stationButtonReceiverContainer, CapricornConnectionCreator capricornConnectionCreator,
			ATS2IniFile ats2IniFile, InstrumentOptions instrumentOptions, PressToolOptionsFromIniFile pressToolOptions,
			EditorsCurrentSystemCalSpaceType calSpaceHolder, EditorsCurrentMeasurementConditionHolder measurementConditionHolder,
			TargetFactorySupport targetFactorySupport, IList<string> validPLSubscriptions)
		{
			// Joins four values with ", " in this order: illuminant/observer, density status,
			// calibration space, measurement condition. This overload calls ToString on each
			// value, so the enums appear by member name; with condition "M0" the line ends in ",
			// M0".
			var info = string.Join(", ", illumObs, densityStatus, targetFactorySupport.CalSpaceType, measurementConditionHolder.MeasurementCondition);
			// The target list is a template color data source chosen by the same
			// illuminant/observer and density status shown in the info line, plus the application
			// type.
			return new LibraryEditorPage(PressEditorFactory.Text("Target"),
				colorDataSourceFactory.CreateTemplateColorDataSource(illumObs, densityStatus, _applicationType), info);
		}
	}

	public class TargetLibraryEditorFactory
	{
		public TargetLibraryEditorFactory(ApplicationLoader appLoader)
		{
		}

		public TabPage Create(Form owner, IIntelliTraxEditorView view, ColorDataSourceFactory colorDataSourceFactory, LibraryDataSource defaultSettings,
			EIllumObs illumObs, EDensityStatus densityStatus, ATS2IniFile ats2IniFile, InstrumentOptions instrumentOptions,
			PressToolOptionsFromIniFile pressToolOptions, TargetFactorySupport targetFactorySupport, IList<string> validPLSubscriptions)
		{
			// The info line lists the PantoneLIVE subscriptions separated by ", "; an empty list
			// gives just "PantoneLIVE: ", and a null list makes string.Join throw
			// ArgumentNullException.
			return new LibraryEditorPage(PressEditorFactory.Text("Target Library"), new LibraryDataSource("TargetLibraries"),
				"PantoneLIVE: " + string.Join(", ", validPLSubscriptions));
		}
	}

	public class ProfileTargetEditorFactory
	{
		public ProfileTargetEditorFactory(ApplicationLoader appLoader)
		{
		}

		public TabPage Create(Form owner, IIntelliTraxEditorView view, ATS2IniFile ats2IniFile, InstrumentOptions instrumentOptions,
			PressToolOptionsFromIniFile pressToolOptions)
		{
			// Uses the library named "ProfileTargets"; this page has no info line.
			return new LibraryEditorPage(PressEditorFactory.Text("Profile Target"), new LibraryDataSource("ProfileTargets"), null);
		}
	}

	public class ProjectTemplateEditorFactory
	{
		public TabPage Create(Form owner, IIntelliTraxEditorView view, IConfigurationSettings configurationSettings, ATS2IniFile ats2IniFile,
			InstrumentOptions instrumentOptions, PressToolOptionsFromIniFile pressToolOptions, ColorDataSourceFactory colorDataSourceFactory,
			IDefaultSystemCalSpaceType defaultSystemCalSpaceType, EApplicationType applicationType)
		{
			// The project template source is built from the configuration, press tool options, ini
			// file, color factory and default calibration space, all passed straight through.
			var projects = new ProjectDataSourceFactory().CreateTemplateProjectDataSource(configurationSettings, pressToolOptions, ats2IniFile,
				colorDataSourceFactory, defaultSystemCalSpaceType);
			return new LibraryEditorPage(PressEditorFactory.Text("Project Template"), projects, null);
		}
	}
}
