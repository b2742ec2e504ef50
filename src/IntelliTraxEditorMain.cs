/*
 * Starts the editors desktop application and keeps its startup order in one place. The constructor
 * sizes the screen targets, records the application type, builds the ini-backed settings objects
 * and publishes them to static helpers. It then shows an optional splash screen, runs the
 * application loader and builds the main editors form. A switch on application type wires the
 * handheld or station-instrument connection objects into shared fields, which the editor factories
 * and controller later read. After the message loop ends, or startup stops early or fails, the
 * finally block shuts down logging and releases any connected device.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.CalibrationCheck;
using ATSIICore.Calibration;
using ATSIICore.GenericStation;
using ATSIICore.Errors;
using ATSIICore.ExceptionLogging;
using ATSIICore.Resources;
using ATSIICore.Icons;
using ATSIICore.Jobs;
using ATSIICore.Measurement.Capricorn;
using ATSIICore.UI;
using ATSIICore.UI.License;
using ATSIICore.Util;
using ATSIICore.Connection;
using ATSIICore.Connection.Exact;
using ATSIICore.Connection.Handheld;
using ATSIICore.Connection.Instrument;
using ATSIICore.DefaultSettings;
using ATSIICore.Library;
using ATSIICore.Measurement;
using ATSIICore.CapricornPaperInfo;
using GenericGUI;

using ATSIICore.CachedCalibrationExpirationServerQuery;
using ATSIICore.ColorLibrary;
using ATSIICore.ColorMeasurementFile;
using ATSIICore.Driver.Commands;
using ATSIICore.FileProducer;
using ATSIICore.Handheld;
using ATSIICore.WebQueryApplicationAutomaticUpdate;
using ATSIICore.Update;
using Handheld;

using IntelliTraxEditors;
using IntelliTraxEditors.Resources;
using IntelliTraxEditors.UI;
using Editors.View;
using JobData;
using Editors.EditorFactories;
using Editors.EditorControllers;
using JobTypeLibrary;
using JobTypeEditor;

using AlraLio;
using AlraLio.ColorEnumerations;
using AlraLio.Connection;
using AlraLio.Help.UI;
using AlraLio.Localization;
using AlraLio.UI;
using AlraLio.UI.Scalable;
using AlraLio.Utility;
using AlraLio.Utility.Timers;
using AlraLio.Utility.Application;
using AlraLio.Utility.Diagnostics;
using AlraLio.Utility.Logging;
using AlraLio.UI.TigerStudio;
using AlraLio.UI.Scalable.Form;
using AlraLio.Utility.IniFile;
using IntelliTraxEditors.ExceptionLogging;
using AlraLio.Utility.XML;

namespace Editors
{
	/// <summary>
	/// Not a long-lived object: the constructor runs the whole application, and Main returns only
	/// after it does.
	/// </summary>
	public class IntelliTraxEditorMain
	{
		/// <summary>
		/// Assigned only after the splash screen is set up. The init methods read its Shower, so
		/// they must run after this is set.
		/// </summary>
		readonly ApplicationLoader _appLoader;
		/// <summary>
		/// Set only on the EasyTrax path. It stays null for IntelliTrax and ZoneControl, which is
		/// why the finally block checks it before disconnecting.
		/// </summary>
		private IIntelliTraxConnectionModel _capricornConnection = null;
		/// <summary>
		/// A single instance is created with the object. The same instance goes to the EasyTrax
		/// wizard model and to the press, color bar and target editor factories, so they all share
		/// one container.
		/// </summary>
		private LibraryCreatorLauncherContainer _libraryCreatorLauncherContainer = new LibraryCreatorLauncherContainer();
		
		// Passing the capricorn connection creator & Handheld 
		//		connection status around
		private CapricornConnectionCreator _capricornConnectionCreator;
		/// <summary>
		/// Every branch of the application-type switch assigns this. IntelliTrax and ZoneControl
		/// get a launcher that does nothing, and EasyTrax gets a real wizard launcher.
		/// </summary>
		private IEditorsWizardLauncher _editorsWizardLauncher;

		#region Local Fields

		/// <summary>
		/// Holds the spot and paper station-button receivers. It is created only on the EasyTrax
		/// path and is otherwise passed on as null.
		/// </summary>
		private GenericStationButtonReceiverContainer _capricornStationButtonReceiverContainer;

		/// <summary>
		/// EasyTrax only. The target editor factory receives it, or null for the other application
		/// types.
		/// </summary>
		private MeasureCapricornPaperInfoLauncher _measureCapricornPaperInfoLauncher;
		/// <summary>
		/// Each application type gives this a different launcher. EasyTrax wraps the station
		/// connector, and the others wrap a serial or Bluetooth handheld connection model.
		/// </summary>
		private IHandheldConnectionLauncher _handheldConnectionLauncher;

		/// <summary>
		/// Refers to the handheld device manager for IntelliTrax and ZoneControl. For EasyTrax it
		/// refers to the station connection creator instead.
		/// </summary>
		private IHandheldConnectionStatus _handheldConnectionStatus;
		
		#endregion


		/// <summary>
		/// All ini-backed settings below are built from one INIFileFactory. That factory depends on
		/// FileLocationHelper, so each of them reads from the same resolved file locations.
		/// </summary>
		private readonly InstrumentOptions _instrumentOptions;
		private readonly ATS2IniFile _ats2IniFile;
		private readonly PressToolOptionsFromIniFile _pressToolOptionsFromINIFile;
		private readonly G7TolerancesIniFile _g7TolerancesIniFile;
		private readonly TVICurvesIniFile _tviCurvesIniFile;
		private readonly IConfigurationSettings _configurationSettings;
		private readonly bool _isBelreroApplication;
		private readonly IDefaultSystemCalSpaceType _defaultSystemCalSpaceType;
		/// <summary>
		/// Wraps its own DefaultSystemCalSpaceType instance, built with the same arguments as
		/// _defaultSystemCalSpaceType but as a separate object. It is also handed to the handheld
		/// manager and to several editors.
		/// </summary>
		private readonly EditorsCurrentSystemCalSpaceType _currentSystemCalSpaceHolder;
		private readonly FileLocationHelper _fileLocationHelper;
		private readonly INIFileFactory _iniFileFactory;
		private readonly EditorsCurrentMeasurementConditionHolder _currentMeasurementConditionHolder;

		#region Constants

		/// <summary>
		/// Name passed to ApplicationLoader.
		/// </summary>
		private const string AppName = "Editors";
		#endregion

		/// <summary>
		/// Windows Forms needs the UI thread to be single-threaded apartment, and the form, dialogs
		/// and message loop are all created on this thread.
		/// </summary>
		[STAThread]
		static void Main(string[] args) 
		{
			// The parser is only queried later for splash, nag-screen and password options.
			var commandLineParser = new CommandLineParser(args);
			new IntelliTraxEditorMain(commandLineParser);
		}

		/// <summary>
		/// Runs the full lifecycle. If setup fails, any exception shows an error box and ends
		/// startup. Early returns and normal exit both go through the finally block, so logger
		/// shutdown and device release happen on every path.
		/// </summary>
		public IntelliTraxEditorMain(CommandLineParser commandLineParser) 
		{
			try
			{
				#region Splash Screen Setup
				//Setup the size
				if(ScreenResolution.IsFullScreenBelowMinSpecs())
				{
					// On screens below the minimum spec, overrides are switched off and the target
					// is pinned to 1333 by 1000. Otherwise the target is 1920 by 1080 and
					// AllowOverrides is left unchanged.
					ScreenResolution.AllowOverrides = false;
					ScreenResolution.TargetScreenWidth = 1333;
					ScreenResolution.TargetScreenHeight = 1000;
				}
				else
				{
					ScreenResolution.TargetScreenWidth = 1920;
					ScreenResolution.TargetScreenHeight = 1080;
				}
				#endregion

				//Get the application Type
				var applicationType = new ApplicationTypeModel().ApplicationType;
				// Stored globally before any settings are built, so code that reads the
				// application type from static helpers sees the value detected here.
				ATSIIAppsHelper.SetApplicationType(applicationType);

				// Called before any settings, device or UI setup.
				UniqueAppEnforcer.BringOtherToFrontAndExitIfNotUnique();

				// The order of these lines matters. The file location helper needs the Belrero
				// flag, the application type and the density-only setting, and the ini factory and
				// every ini file wrapper need that helper.
				var auiUtility = new AUIUtility(new BelreroApplicationLevel(), applicationType);
				_isBelreroApplication = auiUtility.IsBelreroApplication();
				_configurationSettings = ConfigurationSettingsFactory.GetConfigurationSettings(applicationType);
				_fileLocationHelper = new FileLocationHelper(_isBelreroApplication, applicationType, _configurationSettings.IsDensityOnly());
				_iniFileFactory = new INIFileFactory(_fileLocationHelper);
				_ats2IniFile = new ATS2IniFile(_iniFileFactory);


				_instrumentOptions = new InstrumentOptions(_iniFileFactory);

				_pressToolOptionsFromINIFile = new PressToolOptionsFromIniFile(_iniFileFactory);
				_g7TolerancesIniFile = new G7TolerancesIniFile(_iniFileFactory, "");
				_tviCurvesIniFile = new TVICurvesIniFile(_iniFileFactory);
				ATSIIAppsHelper.SetG7TolerancesIniFile(_g7TolerancesIniFile);
				ATSIIAppsHelper.SetTVICurvesIniFile(_tviCurvesIniFile);

				// Static flags read by the cal-space utility. The first depends on the configured
				// handheld model, and the second is true only for EasyTrax or ZoneControl, never
				// for IntelliTrax.
				CalSpaceTypeUtility.SetSpectroEyeEnabled(_instrumentOptions.GetHandheldModel() == EHandheldType.SpectroEye);
				CalSpaceTypeUtility.SetIsCapricornOrZoneControl(applicationType == EApplicationType.EasyTrax || applicationType == EApplicationType.ZoneControl);
				_defaultSystemCalSpaceType = new DefaultSystemCalSpaceType(_pressToolOptionsFromINIFile, _instrumentOptions, applicationType);
				_currentSystemCalSpaceHolder = new EditorsCurrentSystemCalSpaceType(new DefaultSystemCalSpaceType(_pressToolOptionsFromINIFile, _instrumentOptions, applicationType));
				_currentMeasurementConditionHolder = new EditorsCurrentMeasurementConditionHolder(_instrumentOptions, _pressToolOptionsFromINIFile);

				//This needs to be done very very early
				ATSIIAppsHelper.LoadCultureSettings(_ats2IniFile);

				//Setting number of significant digits based on ini file

				if (_ats2IniFile.GetDisplayPrecision())
					ATSIIConstants.NUM_SIG_DIGITS = 3;

				else
					ATSIIConstants.NUM_SIG_DIGITS = 2;
			
				// Edit boxes use the same precision as the global constant: 3 when the ini
				// display-precision flag is set, 2 otherwise.
				NumericEditBox.DecimalPrecision = ATSIIConstants.NUM_SIG_DIGITS;

				// Published to the static helper so code that has no constructor access to the
				// options can still reach them.
				ATSIIAppsHelper.SetInstrumentOptions(_instrumentOptions);

				#region Splash Screen Post Setup
				//Setting up Visible elements of the splash screen
				var frmSplashScreen = new FrmSplashScreen
				{
                  Icon = new IconFactory().GetEditorsIcon()
				};
				
				// The manager gets its options and cal-space holder here, ahead of the Initialize
				// call further down that depends on them.
				HandheldDeviceManager.GetInstance().SetInstrumentOptions(_instrumentOptions);
				HandheldDeviceManager.GetInstance().SetCurrentSystemHolders(_currentSystemCalSpaceHolder);

				// The splash screen is shown only when the command line asks for it. The splash
				// form object is created either way and still receives progress text.
				if (commandLineParser.DisplaySplashScreen())
				{
					frmSplashScreen.ShowSplashScreen(new SplashScreenSettings(auiUtility.IsBelreroApplication(),
						applicationType, _configurationSettings.IsDensityOnly()));
				}
				#endregion

				// The loader is pointed at the splash form first and later at the editors form. If
				// Load returns false, the constructor returns, and the finally block still runs
				// cleanup.
				_appLoader = new ApplicationLoader(AppName, _iniFileFactory, _ats2IniFile, _fileLocationHelper);
				_appLoader.SetForm(frmSplashScreen);
				if(!_appLoader.Load(GetType(), commandLineParser.DisplayAUINagScreen(), commandLineParser.GetPassword(), frmSplashScreen, auiUtility.IsBelreroApplication(), applicationType))
					return;

				// Begin loading stuff
				frmSplashScreen.CurrentItemLoading = ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("Handheld");

				//Update essential globals, defined by ini settings and known application settings
				ATSIIAppsHelper.UpdateATSIIConst();

				frmSplashScreen.CurrentItemLoading = ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("Editors Library");

				// The main form is created before InitializeHandheld, because that call sets the
				// form's handheld visibility flag.
				FrmEditorsView frmEditors = new FrmEditorsView();
				
				InitializeHandheld(frmEditors);

				// The system configuration message and the XRGA message can each end startup by
				// returning false. Both checks come before any connection objects are built.
				if (!_appLoader.DisplaySystemConfigurationMessage(applicationType))
					return;

				if (!_appLoader.DisplayEnableXRGAMessage(_pressToolOptionsFromINIFile))
					return;

				frmEditors.SetAboutBox(ATSIIAppsHelper.CreateAboutBox(GetType(), applicationType));
				// From here on, the loader refers to the editors form instead of the splash
				// screen.
				_appLoader.SetForm(frmEditors);

				// Read after UpdateATSIIConst, so these hold the values set by that update. They
				// are passed down to the application-specific init and to the editor factories.
				var illumObs = ATSIIConstants.ILLUMOBS;
				var densityStatus = ATSIIConstants.EDENSITYSTATUS;

				// This must run before InitializeEditorsController. It fills the connection,
				// launcher, wizard and station fields that the editor factories and the controller
				// consume.
				InitializeApplicationSpecificItems(illumObs, densityStatus, frmEditors, auiUtility);


				// Only a cal-space mismatch is handled here, by showing a nag message, and startup
				// then continues. Any other exception from Initialize reaches the outer catch and
				// ends the application.
				try
				{
					HandheldDeviceManager.GetInstance().Initialize();
				} catch(MismatchedCalSpaceException me)
				{
					var nagShower = new HandheldCalSpaceNagShower(_ats2IniFile, _appLoader.Shower);
					nagShower.HandleMismatchedCalSpaceException(me);
				}

				//Determine PLStatus
				frmSplashScreen.CurrentItemLoading = ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("CheckingPantoneLIVEStatus");
                
				// Checks palette subscription status against a template color source. The
				// resulting list of valid subscriptions is later passed to the target and
				// target-library editors.
				var colorDataSourceFactory = new ColorDataSourceFactory();
				var colorDataSource = colorDataSourceFactory.CreateTemplateColorDataSource(illumObs, densityStatus, EApplicationType.EasyTrax);
				var plSubscribedPalettes = new PantoneLIVE.PLSubscribedPalettes(_ats2IniFile, colorDataSource);
				plSubscribedPalettes.CheckStatus();
				
				frmSplashScreen.CurrentItemLoading = ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("BuildingEditors");

				InitializeEditorsController(frmEditors, illumObs, densityStatus, applicationType, plSubscribedPalettes.ValidPLSubscriptions);

				// The splash screen is closed just before the message loop starts. Application.Run
				// blocks until the editors form closes, and then control falls to finally.
				frmSplashScreen.CloseSplashScreen();

				System.Windows.Forms.Application.Run(frmEditors);
				
			} catch (Exception ex) 
			{

				// Shows two localized lines, each followed by a line break, then the exception
				// message, with the exception attached to the box.
				Shower.PopupErrorMessageBox(
					ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("Editor critical error.")
					+ "\r\n"
					+ ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("The application will now exit.")
					+ "\r\n"
					+ ex.Message, ex);
			}
			finally 
			{
				// Each cleanup step has its own try/catch, so a failure while stopping the logger
				// does not prevent the device from being removed.
				try 
				{
					ATSIIScanLogger.TurnOffLogger();
				} 
				catch 
				{
					Console.Out.WriteLine("Exception while turning off ATSIIScanLogger");
				}

		  
				// RemoveDevice is called only when a device reports as connected. Failures are
				// written to the console and not rethrown.
				if (HandheldDeviceManager.GetInstance().IsDeviceConnected)
				{
					try
					{
						HandheldDeviceManager.GetInstance().RemoveDevice();
					}
					catch
					{
						Console.Out.WriteLine("Exception while turning Removing device from HandheldDeviceManager");
					}
				}
				// Only the EasyTrax path assigns this connection, so for the other application
				// types this step does nothing.
				if(_capricornConnection != null && _capricornConnection.Connected)
				{
					_capricornConnection.Disconnect();
				}
			}
		}

		/// <summary>
		/// The switch reads ApplicationOptions.ApplicationType rather than the value detected in
		/// the constructor. An unknown type throws ArgumentOutOfRangeException, which the
		/// constructor's catch reports before exiting.
		/// </summary>
		private void InitializeApplicationSpecificItems(EIllumObs illumObs, EDensityStatus densityStatus, Form frmEditors, AUIUtility auiUtility)
		{
			var handheldDeviceManager = HandheldDeviceManager.GetInstance();

			switch(ApplicationOptions.ApplicationType)
			{
				case EApplicationType.IntelliTrax:
					InitializeIntelliTraxItems(handheldDeviceManager);
					break;
				case EApplicationType.EasyTrax:
					InitializeEasyTraxItems(illumObs, densityStatus, frmEditors, handheldDeviceManager, auiUtility);
					break;
				case EApplicationType.ZoneControl:
					InitializeZoneControlItems(handheldDeviceManager);
					break;
				default:
					throw new ArgumentOutOfRangeException(string.Format("The Application Type [{0}] is not recognized by this software", ApplicationOptions.ApplicationType));
			}
		}
		
		/// <summary>
		/// Here the handheld device manager itself serves as the connection status. The connection
		/// model is tagged with the ZoneControl application type, and the resulting launcher shows
		/// its messages through the loader's Shower.
		/// </summary>
		private void InitializeZoneControlItems(IHandheldDeviceManager handheldDeviceManager)
		{
			_handheldConnectionStatus = handheldDeviceManager;
			SetExactHandheld();

			// Verified, EditorWizard not needed for Zone Control
			_handheldConnectionLauncher = new HandheldConnectionLauncher(
				new HandheldConnectionConstructor(
					new HandheldConnectionModel(
						new SerialPortSystemInfoDefaults(),
						handheldDeviceManager, _instrumentOptions.GetInstrumentName(),
						HandheldDeviceManager.GetInstance(),
						new SerialPortCommunicationHandler(),
						_instrumentOptions,
						HandheldDeviceManager.GetInstance().BluetoothSystemInfo,
						applicationType:EApplicationType.ZoneControl),
					handheldDeviceManager,
					_appLoader.Shower,
					new HandheldCalSpaceNagShower(_ats2IniFile, _appLoader.Shower)),
				_appLoader.Shower);
			
			// We need to set foully that the editor wizard can't be launched
			_editorsWizardLauncher = new DoNothingEditorsWizardLauncher();
		}

		/// <summary>
		/// When the virtual connection is enabled in the resolved file locations, it takes
		/// precedence over the real instrument connection.
		/// </summary>
		private IInstrumentConnectionAries CreateExactInstrumentConnection()
		{
			if(VirtualInstrumentConnection.IsVirtualConnectionEnabled(_fileLocationHelper))
				return new VirtualInstrumentConnection(_fileLocationHelper);
			else
				return new InstrumentConnectionAries();
		}

		/// <summary>
		/// Uses the same virtual-connection check as the method above, but falls back to the Exact2
		/// connection class.
		/// </summary>
		private IInstrumentConnectionAries CreateExact2InstrumentConnection()
		{
			if (VirtualInstrumentConnection.IsVirtualConnectionEnabled(_fileLocationHelper))
				return new VirtualInstrumentConnection(_fileLocationHelper);
			else
				return new InstrumentConnectionExact2();
		}

		/// <summary>
		/// Matches the ZoneControl setup, except that the connection model is tagged with the
		/// IntelliTrax application type.
		/// </summary>
		private void InitializeIntelliTraxItems(IHandheldDeviceManager handheldDeviceManager)
		{
			_handheldConnectionStatus = handheldDeviceManager;
			SetExactHandheld();

			// Verified, EditorWizard not needed for IntelliTrax
			_handheldConnectionLauncher = new HandheldConnectionLauncher(
				new HandheldConnectionConstructor(
					new HandheldConnectionModel(
						new SerialPortSystemInfoDefaults(),
						handheldDeviceManager, _instrumentOptions.GetInstrumentName(),
						HandheldDeviceManager.GetInstance(),
						new SerialPortCommunicationHandler(),
						_instrumentOptions,
						HandheldDeviceManager.GetInstance().BluetoothSystemInfo,
						applicationType:EApplicationType.IntelliTrax),
					handheldDeviceManager,
					_appLoader.Shower,
					new HandheldCalSpaceNagShower(_ats2IniFile, _appLoader.Shower)), 
				_appLoader.Shower);
			// The IntelliTrax editors get a wizard launcher that does nothing.
			_editorsWizardLauncher = new DoNothingEditorsWizardLauncher();
		}

		/// <summary>
		/// Registers a device connection only for the Exact or Exact2 handheld models. Any other
		/// model leaves the device factory untouched.
		/// </summary>
		private void SetExactHandheld()
		{
			if (_instrumentOptions.GetHandheldModel() == EHandheldType.Exact)
				HandheldDeviceFactory.SetDeviceExact(CreateExactInstrumentConnection());
			else if (_instrumentOptions.GetHandheldModel() == EHandheldType.Exact2)
				HandheldDeviceFactory.SetDeviceExact(CreateExact2InstrumentConnection());
		}

		/// <summary>
		/// Builds the station-instrument graph around a single ThreadSafeInstrument and its
		/// wrapper. That wrapper is shared by calibration, the connection creator, paper
		/// measurement, the LED controllers and the configurer. The connection creator replaces the
		/// handheld manager as the connection status. Unless density-only mode is active, the
		/// method finishes by trying to connect, and a failed attempt does not stop startup.
		/// </summary>
		private void InitializeEasyTraxItems(EIllumObs illumObs, EDensityStatus densityStatus, 
				Form frm,IHandheldDeviceManager device, AUIUtility auiUtility)
		{

			// Create listener instrument wrapper
			var instrumentConnection = new ThreadSafeInstrument(_instrumentOptions);
			// The keep-alive timer wraps a SynchronizedTimer built with the value 1000.
			var instrumentWrapper = new CapricornInstrumentConnectionWrapper(instrumentConnection, _instrumentOptions, 
				new KeepAliveTimer(new SynchronizedTimer(1000)));
			var errorReceiver = new ReceiverUserError();
			var checker = new SimpleResultErrorChecker();
			var userErrorReceiver = new ReceiverUserError();
			var commandEncoderFactory = new CommandEncoderFactory();

			var currentDateTime = new TestableDateTime();
			// Create calibrate object (recieves lots of stuff)
			var capricornCalibrate = new CapricornCalibrate(
				instrumentWrapper,
				instrumentWrapper,
				errorReceiver,
				checker,
				userErrorReceiver,
				commandEncoderFactory,
				currentDateTime,
				_appLoader);

			var capricornCommandFactory = new CapricornCommandFactory();

		    // The configuration settings are fetched again here using ApplicationOptions' type.
		    // The station button receivers and the project data source then use this copy.
		    var configurationSettings = ConfigurationSettingsFactory.GetConfigurationSettings(ApplicationOptions.ApplicationType);
			_capricornConnectionCreator = new CapricornConnectionCreator(instrumentWrapper, errorReceiver,
				capricornCommandFactory, checker, _instrumentOptions, configurationSettings);
			_handheldConnectionStatus = _capricornConnectionCreator;

			var colorDataSource = new ColorDataSourceFactory().CreateTemplateColorDataSource(illumObs, densityStatus, EApplicationType.EasyTrax);
			
			var editorWizardModel = new EditorWizardModel(
				new ProjectFactory(new PressToolGraphOptions(_pressToolOptionsFromINIFile)),
				new PressLibrary.Data.PressDataSourceFactory().CreateTemplatePressDataSource(),
					new ProjectDataSourceFactory().CreateTemplateProjectDataSource(configurationSettings, _pressToolOptionsFromINIFile, _ats2IniFile, new ColorDataSourceFactory(), _defaultSystemCalSpaceType),
					 colorDataSource,
				new ColorBar.ColorBarDataSourceFactory().CreateTemplateColorBarDataSource(),
				new ProjectEditorHelper(new ColorDataSourceFactory(), EApplicationType.EasyTrax),
				_libraryCreatorLauncherContainer,
				_ats2IniFile);

			// This is the only branch with a real wizard launcher. It uses the shared library
			// creator container through the wizard model.
			_editorsWizardLauncher = new EditorsWizardLauncher(editorWizardModel, _ats2IniFile, _isBelreroApplication);

			// Extract out Spot Measurement Button (button pushed)
			var spotSensor = new ReceiverSpotMeasurementStationButtonPushed(configurationSettings);

			// Extract out Paper Measurement button (button pushed)
			var paperSensor = new ReceiverPaperMeasurementStationButtonPushed(configurationSettings);

			// Set measurement mode container to spot measurement
			_capricornStationButtonReceiverContainer = new GenericStationButtonReceiverContainer(spotSensor, paperSensor);


			// Create the Paper Info Container
			var paperInfoContainer = new EditorsCapricornPaperInfoContainer();
			// The paper measurer and the verifier share the connection creator and instrument
			// wrapper created above. The verifier is also told whether the virtual connection is
			// active.
			var capricornPaperInfoModel = new MeasureCapricornPaperInfoModel(
				paperInfoContainer, 
				new CapricornPaperMeasurer(
					capricornCommandFactory,
					instrumentWrapper,
					new SimpleResultErrorChecker()),
				new MeasureCapricornPaperInfoVerifier(
					_capricornConnectionCreator,
					_capricornConnectionCreator,
					VirtualInstrumentConnection.IsVirtualConnectionEnabled(_fileLocationHelper)),
				new DefaultPaperRefls(),
				new DefaultJobColorSettings(_defaultSystemCalSpaceType), _currentMeasurementConditionHolder, 
					ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("Paper measurement does not resemble any known paper types. Verify position of the read head on the paper and try again."),
				40, 1.5);

			// Combines calibration, the connection creator, wait dialogs, an LED controller and
			// the station buttons. The paper info launcher and the configurer both receive this
			// monitor.
			var calibrationChecker = new CalibrationMonitor(capricornCalibrate, _capricornConnectionCreator,
				new ShowerWaitDialog(frm), false,
				CreateLEDController(instrumentWrapper, checker, capricornCommandFactory),
				_capricornStationButtonReceiverContainer,
				_pressToolOptionsFromINIFile,
				new NeedToCalibrateDialogShower(new ShowerWaitDialog(frm), false));



			// Requires a paper measurement, checked through the calibration monitor, before other
			// targets are calculated.
			_measureCapricornPaperInfoLauncher = new MeasureCapricornPaperInfoLauncher(
				calibrationChecker,
				capricornPaperInfoModel,
				paperSensor,
				_appLoader.Shower,
				frm,
				ResourceBundleIntelliTraxEditors.GetResourceBundleIntelliTraxEditors().GetString("A paper measurement is required to more accurately calculate other targets. For best results, measure a blank sample of the same paper on which  your targets are printed.  A new paper measurement should be taken when the samples you are measuring are printed on a different paper stock."));


			var paperInfoMonitor = new CapricornPaperInfoMonitor(instrumentWrapper,
				paperInfoContainer, _capricornStationButtonReceiverContainer, _measureCapricornPaperInfoLauncher);

			// Create the Connection Model, Connection and Disconnect Facilities
			// Part of task to separate measurement (Capricorn) from 
			//		hardware connection (Connection Manager)
			_capricornConnection = new SimpleCapricornConnectionModel(
				_capricornConnectionCreator, _capricornConnectionCreator, capricornCalibrate, device,
				instrumentConnection, _capricornStationButtonReceiverContainer, _instrumentOptions,
				_handheldConnectionStatus, _capricornStationButtonReceiverContainer, _measureCapricornPaperInfoLauncher);

			//Create values needed for calibration check report
			var calibrationCheckNavigator = new CalibrationCheckDefaultXPathNavigator();
			var xslTransformer = new XSLTProcessor();
            var cachedCalibrationCheckFileWriter = new CalibrationCheckFileWriter(new CalibrationCheckGenerator());
            // The calibration-check report pipeline is assembled here, and the connector below
            // receives it.
            var cachedCalibrationCheckReportGenerator = new CalibrationCheckReportGenerator(
				calibrationCheckNavigator, new CalibrationCheckFileNamer(_fileLocationHelper), 
				xslTransformer, cachedCalibrationCheckFileWriter, new CalibrationCheckXMLConverter(),
				new TestableApplicationOptions());

			var helpShower = new HelpShower(frm, auiUtility.IsBelreroApplication());

            // Create the intelli trax connector
			// Used to disconnect and connect
			var connector = new IntelliTraxConnectionConstructor(
				_capricornConnection, _appLoader.Shower,
				cachedCalibrationCheckReportGenerator, helpShower, CreateLEDController(instrumentWrapper, checker, capricornCommandFactory),
				_capricornStationButtonReceiverContainer, _pressToolOptionsFromINIFile);

			//Create the Launch object - executes a thread to connect and then launches the
			//	editors
			_handheldConnectionLauncher = new CapricornHandheldConnectionLauncher(connector);

			//Hook-up the Paper Measurement button to the PaperInfoModel
			paperSensor.AddStationButtonListener(capricornPaperInfoModel.OnMeasurePaperRequestedFromInstrument);

		    //Configure the Capricorn/Handheld for measurements
			HandheldCapricornConfigurer.Configure(instrumentWrapper, capricornCommandFactory, frm, spotSensor,
				_appLoader.Shower, false, calibrationChecker, new DefaultDensityStatusContainer(),
				paperInfoContainer, paperInfoMonitor, _capricornConnectionCreator);

			//Connect to the capricorn so we can launch the instrumentwizard
			if (!ApplicationOptions.IsDensityOnly())
			{
				// A ref argument has to be definitely assigned before the call, so this starts at
				// 0, and CreateConnection may overwrite it.
				int readTimeout = 0;
				var port = _instrumentOptions.GetCapricornPort();
				var name = _instrumentOptions.GetCapricornName();
				_capricornConnectionCreator.CreateConnection(name, port, ref readTimeout);
				// A failed connect is logged with the device name and port and otherwise ignored.
				// The editors still open, just without a connected instrument.
				try
				{
					_capricornConnection.Connect();
				}
				catch
				{
					ATSIIScanLogger.LogWarning(string.Format("Failed to connect to Capricorn device Name[{0}] Port[{1}] during application launch.", name, port));
					//Ignore and continue with normal startup
				}
			}
           
		}

		/// <summary>
		/// Builds the six editor items and hands them, with the connection, launcher and wizard
		/// fields filled by the application-specific init, to a new ControllerIntelliTraxEditor.
		/// The controller is not stored, so any lasting effect comes from what its constructor
		/// attaches to the form.
		/// </summary>
		private void InitializeEditorsController(FrmEditorsView frmEditors, EIllumObs illumObs, EDensityStatus densityStatus,
			                                    EApplicationType applicationType, IList<string> validPLSubscriptions)
		{
			var colorDataSourceFactory = new ColorDataSourceFactory();
			var defaultSettings = new DefaultSettingsDataSourceFactory().CreateDefaultSettingsDataSource();
			
			// The container is created with its field, so EditorWizardModel shares it with these editors.
			
			var pressEditorFactory = new PressEditorFactory(_libraryCreatorLauncherContainer);
			var pressEditorItem = pressEditorFactory.Create(frmEditors, frmEditors, _iniFileFactory, _ats2IniFile, _instrumentOptions, _pressToolOptionsFromINIFile);

			var colorBarEditorFactory = new ColorBarEditorFactory(_libraryCreatorLauncherContainer, _appLoader, applicationType);
			var colorBarEditorItem = colorBarEditorFactory.Create(frmEditors, frmEditors, defaultSettings, illumObs, densityStatus, _ats2IniFile, _instrumentOptions, _pressToolOptionsFromINIFile, _currentSystemCalSpaceHolder, _currentMeasurementConditionHolder);

			// One TargetFactorySupport instance is shared by the target editor and the target
			// library editor.
			var targetFactorySupport = new TargetFactorySupport(_currentSystemCalSpaceHolder, _configurationSettings, defaultSettings, _appLoader.Shower);

			var targetEditorFactory = new TargetEditorFactory(_libraryCreatorLauncherContainer, applicationType);
			// For IntelliTrax and ZoneControl, the paper info launcher, station button container
			// and connection creator arguments are null, because only the EasyTrax branch assigns
			// those fields.
			var targetEditorItem = targetEditorFactory.Create(frmEditors, frmEditors, colorDataSourceFactory, defaultSettings, 
				illumObs, densityStatus, _handheldConnectionStatus, _measureCapricornPaperInfoLauncher,
				_capricornStationButtonReceiverContainer, _capricornConnectionCreator, _ats2IniFile, _instrumentOptions, 
				_pressToolOptionsFromINIFile, _currentSystemCalSpaceHolder, _currentMeasurementConditionHolder, targetFactorySupport, validPLSubscriptions);

			var targetLibraryEditorFactory = new TargetLibraryEditorFactory(_appLoader);
			var targetLibraryEditorItem = targetLibraryEditorFactory.Create(frmEditors, frmEditors, colorDataSourceFactory, 
				defaultSettings, illumObs, densityStatus, _ats2IniFile, _instrumentOptions, _pressToolOptionsFromINIFile, targetFactorySupport, validPLSubscriptions);
			
			var profileTargetEditorFactory = new ProfileTargetEditorFactory(_appLoader);
			var profileTargetEditorItem = profileTargetEditorFactory.Create(frmEditors, frmEditors, _ats2IniFile, _instrumentOptions, _pressToolOptionsFromINIFile);

			var projectTemplateEditorFactory = new ProjectTemplateEditorFactory();
			var projectTemplateEditorItem = projectTemplateEditorFactory.Create(frmEditors, frmEditors, _configurationSettings, _ats2IniFile, _instrumentOptions, _pressToolOptionsFromINIFile, 
				colorDataSourceFactory, _defaultSystemCalSpaceType, applicationType);
			
			new ControllerIntelliTraxEditor(frmEditors, pressEditorItem, targetLibraryEditorItem, targetEditorItem, colorBarEditorItem,
						projectTemplateEditorItem, profileTargetEditorItem, _handheldConnectionStatus, _handheldConnectionLauncher, _editorsWizardLauncher, new TestableApplicationOptions(), _instrumentOptions);

		}

		/// <summary>
		/// Returns the LED controller that talks to the station when ApplicationOptions reports
		/// Capricorn. Otherwise it returns an IntelliTraxLEDController built without any of the
		/// arguments passed in.
		/// </summary>
		private static ILEDController CreateLEDController(ICapricornIO capricorn, IErrorChecker errorChecker, ICapricornCommandFactory commandFactory)
		{
			return ApplicationOptions.IsCapricorn()
				? (ILEDController)new CapricornLEDController(capricorn, commandFactory, errorChecker)
				: new IntelliTraxLEDController();
		}

	    /// <summary>
	    /// Shows or hides the form's handheld UI according to whether the handheld device manager
	    /// reports the handheld as enabled.
	    /// </summary>
	    private static void InitializeHandheld(IIntelliTraxEditorView frm)
		{
            frm.IntelliTraxHandheldVisible = HandheldDeviceManager.GetInstance().IsHandheldEnabled();
        }
    }
}
