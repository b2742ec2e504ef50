// Stand-in for the maker's ATSIICore instrument library and its devices, which cannot be had: no
// Exact, Exact2 or Capricorn instrument answers here; the virtual Exact instrument connects.
// The calibration, LED and station-button parts only take what the editors hand them.
using System;
using System.IO;
using AlraLio;
using AlraLio.ColorEnumerations;
using AlraLio.Connection;
using AlraLio.UI;
using AlraLio.Utility.Diagnostics;
using AlraLio.Utility.IniFile;
using AlraLio.Utility.Timers;
using ATSIICore.Connection.Exact;
using ATSIICore.Connection.Handheld;
using ATSIICore.Connection.Instrument;
using ATSIICore.Handheld;
using ATSIICore.Measurement;
using ATSIICore.Measurement.Capricorn;
using ATSIICore.Util;
using Handheld;
using IntelliTraxEditors;

namespace Handheld
{
	public enum EHandheldType { None, Exact, Exact2, SpectroEye }
}

namespace ATSIICore.Handheld
{
	public interface IHandheldDeviceManager : IHandheldConnectionStatus
	{
		void Connect();
	}

	public class HandheldDeviceManager : IHandheldDeviceManager
	{
		static readonly HandheldDeviceManager _instance = new HandheldDeviceManager();
		InstrumentOptions _instrumentOptions;
		ICurrentSystemCalSpaceType _calSpaceHolder;
		public static HandheldDeviceManager GetInstance() => _instance;
		public BluetoothSystemInfo BluetoothSystemInfo { get; } = new BluetoothSystemInfo();
		public bool IsDeviceConnected { get; private set; }
		public void SetInstrumentOptions(InstrumentOptions options) => _instrumentOptions = options;
		public void SetCurrentSystemHolders(ICurrentSystemCalSpaceType calSpaceHolder) => _calSpaceHolder = calSpaceHolder;
		public bool IsHandheldEnabled() => _instrumentOptions.GetHandheldModel() != EHandheldType.None;

		public void Initialize()
		{
			var handheld = _instrumentOptions.GetHandheldCalSpace();
			if (IsHandheldEnabled() && handheld != _calSpaceHolder.CalSpaceType)
				throw new MismatchedCalSpaceException("The handheld is calibrated for " + handheld + ", but the system uses " + _calSpaceHolder.CalSpaceType + ".");
		}

		public void Connect()
		{
			(HandheldDeviceFactory.Device ?? throw new InvalidOperationException("No handheld instrument is set up.")).Connect();
			IsDeviceConnected = true;
		}

		public void RemoveDevice()
		{
			HandheldDeviceFactory.Device.Disconnect();
			IsDeviceConnected = false;
		}
	}

	public static class HandheldDeviceFactory
	{
		public static IInstrumentConnectionAries Device { get; private set; }
		public static void SetDeviceExact(IInstrumentConnectionAries device) => Device = device;
	}

	public class HandheldCalSpaceNagShower
	{
		readonly MessageShower _shower;
		public HandheldCalSpaceNagShower(ATS2IniFile ats2IniFile, MessageShower shower) => _shower = shower;
		public void HandleMismatchedCalSpaceException(MismatchedCalSpaceException e) => _shower.ShowWarning(e.Message);
	}
}

namespace ATSIICore.Connection.Instrument
{
	public class InstrumentOptions
	{
		readonly INIFile _ini;
		public InstrumentOptions(INIFileFactory factory) => _ini = factory.Create("Instrument");
		T Get<T>(string section, string key, T fallback) where T : struct => Enum.TryParse(_ini.GetString(section, key, ""), true, out T value) ? value : fallback;
		public EHandheldType GetHandheldModel() => Get("Handheld", "Model", EHandheldType.None);
		public string GetInstrumentName() => _ini.GetString("Handheld", "Name", "Handheld");
		public ECalSpaceType GetHandheldCalSpace() => Get("Handheld", "CalSpace", ECalSpaceType.XRGA);
		public string GetCapricornName() => _ini.GetString("Capricorn", "Name", "Capricorn");
		public string GetCapricornPort() => _ini.GetString("Capricorn", "Port", "COM1");
		public EIllumObs GetIllumObs() => Get("Measurement", "IllumObs", EIllumObs.D50_2);
		public EDensityStatus GetDensityStatus() => Get("Measurement", "DensityStatus", EDensityStatus.StatusT);
		public string GetMeasurementCondition() => _ini.GetString("Measurement", "Condition", "M0");
	}

	// The Capricorn device: none answers here.
	public class ThreadSafeInstrument
	{
		public ThreadSafeInstrument(InstrumentOptions options) { }
		public bool IsConnected => false;
		public void Connect(string name, string port) => throw new IOException("No Capricorn instrument " + name + " answered on port " + port + ".");
		public void Disconnect() { }
	}

	public class CapricornInstrumentConnectionWrapper : ICapricornIO
	{
		readonly ThreadSafeInstrument _instrument;
		public CapricornInstrumentConnectionWrapper(ThreadSafeInstrument instrument, InstrumentOptions options, KeepAliveTimer timer) => _instrument = instrument;
		public bool IsConnected => _instrument.IsConnected;
		public void Connect(string name, string port) => _instrument.Connect(name, port);
		public void Disconnect() => _instrument.Disconnect();
	}

	public class KeepAliveTimer
	{
		public KeepAliveTimer(SynchronizedTimer timer) { }
	}
}

namespace ATSIICore.Connection.Exact
{
	public interface IInstrumentConnectionAries
	{
		void Connect();
		void Disconnect();
	}

	// The Exact device: none is found here.
	public class InstrumentConnectionAries : IInstrumentConnectionAries
	{
		public void Connect() => throw new IOException("No Exact instrument was found.");
		public void Disconnect() { }
	}

	public class InstrumentConnectionExact2 : InstrumentConnectionAries { }

	// Switched on by VirtualInstrument.ini in the settings folder; always connects.
	public class VirtualInstrumentConnection : IInstrumentConnectionAries
	{
		public VirtualInstrumentConnection(FileLocationHelper fileLocationHelper) { }
		public static bool IsVirtualConnectionEnabled(FileLocationHelper fileLocationHelper) => File.Exists(Path.Combine(fileLocationHelper.SettingsFolder, "VirtualInstrument.ini"));
		public void Connect() { }
		public void Disconnect() { }
	}
}

namespace ATSIICore.Connection.Handheld
{
	public interface IHandheldConnectionStatus
	{
		bool IsDeviceConnected { get; }
	}

	public interface IHandheldConnectionLauncher
	{
		void Launch();
	}

	public class HandheldConnectionModel
	{
		readonly IHandheldDeviceManager _deviceManager;
		public HandheldConnectionModel(SerialPortSystemInfoDefaults defaults, IHandheldDeviceManager deviceManager, string instrumentName, HandheldDeviceManager manager,
			SerialPortCommunicationHandler handler, InstrumentOptions options, BluetoothSystemInfo bluetooth, EApplicationType applicationType) => _deviceManager = deviceManager;
		public void Connect() => _deviceManager.Connect();
	}

	public class HandheldConnectionConstructor
	{
		readonly HandheldConnectionModel _model;
		public HandheldConnectionConstructor(HandheldConnectionModel model, params object[] parts) => _model = model;
		public void Connect() => _model.Connect();
	}

	public class HandheldConnectionLauncher : IHandheldConnectionLauncher
	{
		readonly HandheldConnectionConstructor _constructor;
		readonly MessageShower _shower;

		public HandheldConnectionLauncher(HandheldConnectionConstructor constructor, MessageShower shower)
		{
			_constructor = constructor;
			_shower = shower;
		}

		public void Launch()
		{
			try { _constructor.Connect(); }
			catch (Exception e) { _shower.ShowError(e.Message); }
		}
	}
}

namespace ATSIICore.Connection
{
	public interface IIntelliTraxConnectionModel
	{
		bool Connected { get; }
		void Connect();
		void Disconnect();
	}

	public class CapricornConnectionCreator : IHandheldConnectionStatus
	{
		readonly ICapricornIO _capricorn;
		string _name, _port;
		public CapricornConnectionCreator(ICapricornIO capricorn, params object[] parts) => _capricorn = capricorn;
		public bool IsDeviceConnected => _capricorn.IsConnected;
		public void Connect() => _capricorn.Connect(_name, _port);
		public void Disconnect() => _capricorn.Disconnect();

		public void CreateConnection(string name, string port, ref int readTimeout)
		{
			_name = name;
			_port = port;
			readTimeout = readTimeout == 0 ? 2000 : readTimeout;
		}
	}

	public class SimpleCapricornConnectionModel : IIntelliTraxConnectionModel
	{
		readonly CapricornConnectionCreator _creator;
		public SimpleCapricornConnectionModel(CapricornConnectionCreator creator, params object[] parts) => _creator = creator;
		public bool Connected => _creator.IsDeviceConnected;
		public void Connect() => _creator.Connect();
		public void Disconnect() => _creator.Disconnect();
	}

	public class IntelliTraxConnectionConstructor
	{
		readonly IIntelliTraxConnectionModel _model;
		readonly MessageShower _shower;

		public IntelliTraxConnectionConstructor(IIntelliTraxConnectionModel model, MessageShower shower, params object[] parts)
		{
			_model = model;
			_shower = shower;
		}

		public void Connect()
		{
			try { _model.Connect(); }
			catch (Exception e) { _shower.ShowError(e.Message); }
		}
	}

	public class CapricornHandheldConnectionLauncher : IHandheldConnectionLauncher
	{
		readonly IntelliTraxConnectionConstructor _constructor;
		public CapricornHandheldConnectionLauncher(IntelliTraxConnectionConstructor constructor) => _constructor = constructor;
		public void Launch() => _constructor.Connect();
	}
}

namespace ATSIICore.Measurement.Capricorn
{
	public interface ICapricornIO
	{
		void Connect(string name, string port);
		void Disconnect();
		bool IsConnected { get; }
	}

	public interface ILEDController { }

	public class CapricornLEDController : ILEDController
	{
		public CapricornLEDController(params object[] parts) { }
	}

	public class IntelliTraxLEDController : ILEDController { }

	public class CapricornPaperMeasurer
	{
		public CapricornPaperMeasurer(params object[] parts) { }
		public double[] Measure() => throw new IOException("No Capricorn instrument is connected.");
	}
}

namespace ATSIICore.Driver.Commands
{
	public interface ICapricornCommandFactory { }
	public class CapricornCommandFactory : ICapricornCommandFactory { }
	public class CommandEncoderFactory { }
}

namespace ATSIICore.Errors
{
	public interface IErrorChecker { }
	public class SimpleResultErrorChecker : IErrorChecker { }
	public class ReceiverUserError { }
}

namespace ATSIICore.Calibration
{
	public class CapricornCalibrate
	{
		public CapricornCalibrate(params object[] parts) { }
	}

	public class CalibrationMonitor
	{
		public CalibrationMonitor(params object[] parts) { }
	}

	public class NeedToCalibrateDialogShower
	{
		public NeedToCalibrateDialogShower(params object[] parts) { }
	}
}

namespace ATSIICore.GenericStation
{
	public class ReceiverSpotMeasurementStationButtonPushed
	{
		public ReceiverSpotMeasurementStationButtonPushed(Util.IConfigurationSettings settings) { }
	}

	// The station's button, on the device, would call the listener.
	public class ReceiverPaperMeasurementStationButtonPushed
	{
		Action _listener;
		public ReceiverPaperMeasurementStationButtonPushed(Util.IConfigurationSettings settings) { }
		public void AddStationButtonListener(Action listener) => _listener = listener;
	}

	public class GenericStationButtonReceiverContainer
	{
		public GenericStationButtonReceiverContainer(params object[] parts) { }
	}
}

namespace ATSIICore.CapricornPaperInfo
{
	public class MeasureCapricornPaperInfoModel
	{
		readonly EditorsCapricornPaperInfoContainer _container;
		readonly Measurement.Capricorn.CapricornPaperMeasurer _measurer;

		public MeasureCapricornPaperInfoModel(EditorsCapricornPaperInfoContainer container, Measurement.Capricorn.CapricornPaperMeasurer measurer, params object[] parts)
		{
			_container = container;
			_measurer = measurer;
		}

		public void OnMeasurePaperRequestedFromInstrument() => _container.PaperRefls = _measurer.Measure();
	}

	public class MeasureCapricornPaperInfoVerifier
	{
		public MeasureCapricornPaperInfoVerifier(params object[] parts) { }
	}

	public class MeasureCapricornPaperInfoLauncher
	{
		public MeasureCapricornPaperInfoLauncher(params object[] parts) { }
	}

	public class CapricornPaperInfoMonitor
	{
		public CapricornPaperInfoMonitor(params object[] parts) { }
	}

	public static class HandheldCapricornConfigurer
	{
		public static void Configure(params object[] parts) { }
	}
}

namespace ATSIICore.Jobs
{
	public class DefaultJobColorSettings
	{
		public DefaultJobColorSettings(DefaultSettings.IDefaultSystemCalSpaceType calSpaceType) { }
	}
}

namespace ATSIICore.CalibrationCheck
{
	public class CalibrationCheckDefaultXPathNavigator { }
	public class CalibrationCheckGenerator { }
}

namespace ATSIICore.CachedCalibrationExpirationServerQuery
{
	public class CalibrationCheckFileWriter
	{
		public CalibrationCheckFileWriter(CalibrationCheck.CalibrationCheckGenerator generator) { }
	}

	public class CalibrationCheckReportGenerator
	{
		public CalibrationCheckReportGenerator(params object[] parts) { }
	}
}

namespace ATSIICore.ColorMeasurementFile
{
	public class CalibrationCheckXMLConverter { }
}

namespace ATSIICore.FileProducer
{
	public class CalibrationCheckFileNamer
	{
		public CalibrationCheckFileNamer(FileLocationHelper fileLocationHelper) { }
	}
}
