// Stand-in for the maker's ATSIICore library, which cannot be had: application options, ini files,
// the loader with its password check, the licence server (it refuses every product), logging,
// libraries and calibration spaces, written from what the editors call.
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using AlraLio;
using AlraLio.ColorEnumerations;
using AlraLio.Localization;
using AlraLio.UI;
using AlraLio.UI.TigerStudio;
using AlraLio.Utility.IniFile;
using AlraLio.Utility.Logging;
using ATSIICore.Connection.Instrument;
using ATSIICore.ExceptionLogging;
using ATSIICore.Library;
using ATSIICore.Measurement;
using ATSIICore.UI;
using ATSIICore.UI.License;
using ATSIICore.Util;

namespace ATSIICore
{
	public static class ATSIIConstants
	{
		public static int NUM_SIG_DIGITS = 2;
		public static EIllumObs ILLUMOBS;
		public static EDensityStatus EDENSITYSTATUS;
	}

	public static class ApplicationOptions
	{
		public static EApplicationType ApplicationType { get; set; }
		public static bool IsDensityOnly() => ConfigurationSettingsFactory.GetConfigurationSettings(ApplicationType).IsDensityOnly();
		public static bool IsCapricorn() => ApplicationType == EApplicationType.EasyTrax;
	}

	public class TestableApplicationOptions
	{
		public EApplicationType ApplicationType => ApplicationOptions.ApplicationType;
	}

	public class ApplicationTypeModel
	{
		public EApplicationType ApplicationType => (EApplicationType)Enum.Parse(typeof(EApplicationType), ConfigurationManager.AppSettings["ApplicationType"] ?? "IntelliTrax");
	}

	public static class ATSIIAppsHelper
	{
		static G7TolerancesIniFile _g7TolerancesIniFile;
		static TVICurvesIniFile _tviCurvesIniFile;
		static InstrumentOptions _instrumentOptions;
		public static void SetApplicationType(EApplicationType type) => ApplicationOptions.ApplicationType = type;
		public static void SetG7TolerancesIniFile(G7TolerancesIniFile file) => _g7TolerancesIniFile = file;
		public static void SetTVICurvesIniFile(TVICurvesIniFile file) => _tviCurvesIniFile = file;
		public static void SetInstrumentOptions(InstrumentOptions options) => _instrumentOptions = options;
		public static void LoadCultureSettings(ATS2IniFile ats2IniFile) => CultureSetter.SetCulture(ats2IniFile.GetCulture());

		public static void UpdateATSIIConst()
		{
			ATSIIConstants.ILLUMOBS = _instrumentOptions.GetIllumObs();
			ATSIIConstants.EDENSITYSTATUS = _instrumentOptions.GetDensityStatus();
		}

		public static Form CreateAboutBox(Type type, EApplicationType applicationType) => new FrmAboutBox(applicationType + " Editors\r\nVersion " + type.Assembly.GetName().Version);
	}

	public class ATS2IniFile
	{
		readonly INIFile _ini;
		public ATS2IniFile(INIFileFactory factory) => _ini = factory.Create("ATS2");
		public bool GetDisplayPrecision() => INIFileFactory.IsTrue(_ini.GetString("Display", "Precision", "false"));
		public string GetCulture() => _ini.GetString("Display", "Culture", "");
		public string GetPassword() => _ini.GetString("Security", "Password", "");
		public string GetSystemConfigurationMessage() => _ini.GetString("System", "Message", "");
		public IList<string> GetPLSubscriptions() => _ini.GetString("PantoneLIVE", "Palettes", "").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries).Select(p => p.Trim()).ToList();
	}

	public class PressToolOptionsFromIniFile
	{
		readonly INIFile _ini;
		public PressToolOptionsFromIniFile(INIFileFactory factory) => _ini = factory.Create("PressTool");
		public bool IsXRGAEnabled() => INIFileFactory.IsTrue(_ini.GetString("Calibration", "XRGA", "true"));
	}

	public class G7TolerancesIniFile
	{
		public G7TolerancesIniFile(params object[] parts) { }
	}

	public class TVICurvesIniFile
	{
		public TVICurvesIniFile(params object[] parts) { }
	}

	public class ApplicationLoader
	{
		readonly string _appName;
		readonly ATS2IniFile _ats2IniFile;
		public MessageShower Shower { get; } = new MessageShower();

		public ApplicationLoader(string appName, INIFileFactory iniFileFactory, ATS2IniFile ats2IniFile, FileLocationHelper fileLocationHelper)
		{
			_appName = appName;
			_ats2IniFile = ats2IniFile;
		}

		public void SetForm(Form form) => Shower.Owner = form;

		public bool Load(Type type, bool displayNag, string password, FrmSplashScreen splashScreen, bool isBelrero, EApplicationType applicationType)
		{
			var required = _ats2IniFile.GetPassword();
			if (required != "" && required != password)
			{
				Shower.ShowError("The password is not correct.");
				return false;
			}
			var product = (isBelrero ? "Belrero " : "") + applicationType + " " + _appName;
			if (!new LicenseServer().IsLicensed(product))
			{
				ATSIIScanLogger.LogWarning("No valid licence for " + product);
				if (displayNag)
					Shower.ShowError("No valid licence was found for " + product + ".");
				return false;
			}
			return true;
		}

		public bool DisplaySystemConfigurationMessage(EApplicationType applicationType) => _ats2IniFile.GetSystemConfigurationMessage() is string message && (message == "" || Shower.Ask(message));
		public bool DisplayEnableXRGAMessage(PressToolOptionsFromIniFile options) => options.IsXRGAEnabled() || Shower.Ask("XRGA calibration is not enabled. Continue?");
	}
}

namespace ATSIICore.UI.License
{
	// Stand-in for the maker's licence server, which cannot be reached: it refuses every product.
	public class LicenseServer
	{
		public bool IsLicensed(string product) => false;
	}
}

namespace ATSIICore.Util
{
	public class FileLocationHelper
	{
		public string SettingsFolder { get; }
		public FileLocationHelper(bool isBelrero, EApplicationType applicationType, bool isDensityOnly) =>
			SettingsFolder = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Settings", (isBelrero ? "Belrero" : "") + applicationType);
	}

	public class INIFileFactory
	{
		readonly FileLocationHelper _fileLocationHelper;
		public INIFileFactory(FileLocationHelper fileLocationHelper) => _fileLocationHelper = fileLocationHelper;
		public INIFile Create(string name) => new INIFile(Path.Combine(_fileLocationHelper.SettingsFolder, name + ".ini"));
		internal static bool IsTrue(string value) => value.Equals("true", StringComparison.OrdinalIgnoreCase);
	}

	public interface IConfigurationSettings
	{
		bool IsDensityOnly();
	}

	public static class ConfigurationSettingsFactory
	{
		public static IConfigurationSettings GetConfigurationSettings(EApplicationType applicationType) => new ConfigurationSettings();

		class ConfigurationSettings : IConfigurationSettings
		{
			public bool IsDensityOnly() => INIFileFactory.IsTrue(ConfigurationManager.AppSettings["DensityOnly"] ?? "false");
		}
	}
}

namespace ATSIICore.Resources
{
	public class ResourceBundle
	{
		readonly IDictionary<string, string> _texts;
		protected ResourceBundle(IDictionary<string, string> texts) => _texts = texts;
		public string GetString(string key) => _texts.TryGetValue(key, out var text) ? text : key;
	}
}

namespace ATSIICore.Icons
{
	public class IconFactory
	{
		public Icon GetEditorsIcon() => SystemIcons.Application;
	}
}

namespace ATSIICore.UI
{
	public class SplashScreenSettings
	{
		public string Title { get; }
		public SplashScreenSettings(bool isBelrero, EApplicationType applicationType, bool isDensityOnly) =>
			Title = (isBelrero ? "Belrero " : "") + applicationType + " Editors" + (isDensityOnly ? " (density only)" : "");
	}

	public class FrmSplashScreen : Form
	{
		readonly Label _title = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleCenter, Font = new Font(FontFamily.GenericSansSerif, 16) };
		readonly Label _item = new Label { Dock = DockStyle.Bottom, TextAlign = ContentAlignment.MiddleCenter };

		public FrmSplashScreen()
		{
			FormBorderStyle = FormBorderStyle.None;
			StartPosition = FormStartPosition.CenterScreen;
			Size = new Size(400, 200);
			Controls.Add(_title);
			Controls.Add(_item);
		}

		public string CurrentItemLoading { set { _item.Text = value; Refresh(); } }
		public void CloseSplashScreen() => Close();

		public void ShowSplashScreen(SplashScreenSettings settings)
		{
			_title.Text = settings.Title;
			Show();
			Refresh();
		}
	}

	public class ShowerWaitDialog
	{
		public ShowerWaitDialog(Form owner) { }
	}
}

namespace ATSIICore.ExceptionLogging
{
	public static class ATSIIScanLogger
	{
		static readonly FileLog _log = new FileLog(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "ATSIIScan.log"));
		public static void LogWarning(string text) => _log.WriteLine("WARNING " + text);
		public static void LogError(string text) => _log.WriteLine("ERROR " + text);
		public static void TurnOffLogger() => _log.Close();
	}
}

namespace ATSIICore.Measurement
{
	public enum ECalSpaceType { Legacy, XRGA, SpectroEye }

	public interface ICurrentSystemCalSpaceType
	{
		ECalSpaceType CalSpaceType { get; }
	}

	public static class CalSpaceTypeUtility
	{
		static bool _spectroEyeEnabled;
		static bool _isCapricornOrZoneControl;
		public static void SetSpectroEyeEnabled(bool enabled) => _spectroEyeEnabled = enabled;
		public static void SetIsCapricornOrZoneControl(bool value) => _isCapricornOrZoneControl = value;
		public static ECalSpaceType GetDefaultCalSpaceType(bool xrgaEnabled) =>
			_spectroEyeEnabled ? ECalSpaceType.SpectroEye : xrgaEnabled || _isCapricornOrZoneControl ? ECalSpaceType.XRGA : ECalSpaceType.Legacy;
	}

	public class MismatchedCalSpaceException : Exception
	{
		public MismatchedCalSpaceException(string message) : base(message) { }
	}
}

namespace ATSIICore.DefaultSettings
{
	public interface IDefaultSystemCalSpaceType
	{
		ECalSpaceType CalSpaceType { get; }
	}

	public class DefaultSystemCalSpaceType : IDefaultSystemCalSpaceType
	{
		public ECalSpaceType CalSpaceType { get; }
		public DefaultSystemCalSpaceType(PressToolOptionsFromIniFile pressToolOptions, InstrumentOptions instrumentOptions, EApplicationType applicationType) =>
			CalSpaceType = CalSpaceTypeUtility.GetDefaultCalSpaceType(pressToolOptions.IsXRGAEnabled());
	}

	public class DefaultSettingsDataSourceFactory
	{
		public LibraryDataSource CreateDefaultSettingsDataSource() => new LibraryDataSource("DefaultSettings");
	}

	public class DefaultPaperRefls { }
	public class DefaultDensityStatusContainer { }
}

namespace ATSIICore.Library
{
	// One library entry a line in <exe folder>/Library/<name>.txt.
	public class LibraryDataSource
	{
		readonly string _path;
		public LibraryDataSource(string name) => _path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Library", name + ".txt");
		public IList<string> GetNames() => File.Exists(_path) ? File.ReadAllLines(_path).Where(n => n != "").ToList() : new List<string>();

		public void Add(string name)
		{
			Directory.CreateDirectory(Path.GetDirectoryName(_path));
			File.AppendAllLines(_path, new[] { name });
		}

		public void Remove(string name)
		{
			var names = GetNames();
			names.Remove(name);
			File.WriteAllLines(_path, names);
		}
	}

	public class LibraryCreatorLauncherContainer { }
}

namespace ATSIICore.ColorLibrary
{
	public class ColorDataSourceFactory
	{
		public LibraryDataSource CreateTemplateColorDataSource(EIllumObs illumObs, EDensityStatus densityStatus, EApplicationType applicationType) => new LibraryDataSource("Colors");
	}
}

namespace ATSIICore.WebQueryApplicationAutomaticUpdate
{
	public class AUIUtility
	{
		readonly ATSIICore.Update.BelreroApplicationLevel _level;
		public AUIUtility(ATSIICore.Update.BelreroApplicationLevel level, EApplicationType applicationType) => _level = level;
		public bool IsBelreroApplication() => _level.IsBelreroApplication();
	}
}

namespace ATSIICore.Update
{
	public class BelreroApplicationLevel
	{
		public bool IsBelreroApplication() => ConfigurationManager.AppSettings["ApplicationLevel"] == "Belrero";
	}
}
