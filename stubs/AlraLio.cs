// Stand-in for the maker's AlraLio library, which cannot be had: the enumerations, command line,
// ini files, log file, message boxes and screen scaling that the editors call, and nothing more.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Windows.Forms;

namespace AlraLio
{
	public enum EApplicationType { IntelliTrax, EasyTrax, ZoneControl }
}

namespace AlraLio.ColorEnumerations
{
	public enum EIllumObs { D50_2, D65_10 }
	public enum EDensityStatus { StatusT, StatusE, StatusI }
}

namespace AlraLio.Connection
{
	public class SerialPortCommunicationHandler { }
}

namespace AlraLio.Help.UI
{
	public class HelpShower
	{
		public HelpShower(params object[] parts) { }
	}
}

namespace AlraLio.Localization
{
	public static class CultureSetter
	{
		public static void SetCulture(string name)
		{
			if (name == "")
				return;
			Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo(name);
		}
	}
}

namespace AlraLio.UI
{
	public class MessageShower
	{
		public Form Owner { get; set; }
		public void ShowError(string text) => MessageBox.Show(Owner, text, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		public void ShowWarning(string text) => MessageBox.Show(Owner, text, "Warning", MessageBoxButtons.OK, MessageBoxIcon.Warning);
		public bool Ask(string text) => MessageBox.Show(Owner, text, "Question", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
	}
}

namespace AlraLio.UI.Scalable
{
	public static class ScreenResolution
	{
		public static bool AllowOverrides { get; set; } = true;
		public static int TargetScreenWidth { get; set; } = 1920;
		public static int TargetScreenHeight { get; set; } = 1080;
		static Rectangle Screen => System.Windows.Forms.Screen.PrimaryScreen.Bounds;
		public static bool IsFullScreenBelowMinSpecs() => Screen.Width < 1920 || Screen.Height < 1080;
		public static float GetScale() => Math.Min((float)Screen.Width / TargetScreenWidth, (float)Screen.Height / TargetScreenHeight);
	}
}

namespace AlraLio.UI.Scalable.Form
{
	public class ScalableForm : System.Windows.Forms.Form
	{
		protected override void OnLoad(EventArgs e)
		{
			Scale(new SizeF(ScreenResolution.GetScale(), ScreenResolution.GetScale()));
			base.OnLoad(e);
		}
	}
}

namespace AlraLio.UI.TigerStudio
{
	public class FrmAboutBox : Form
	{
		public FrmAboutBox(string text)
		{
			Text = "About";
			var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
			Controls.Add(new Label { Text = text, Dock = DockStyle.Fill });
			Controls.Add(ok);
			AcceptButton = ok;
		}
	}
}

namespace AlraLio.Utility
{
	public class TestableDateTime
	{
		public DateTime Now => DateTime.Now;
	}
}

namespace AlraLio.Utility.Application
{
	public class CommandLineParser
	{
		readonly List<string> _args;
		public CommandLineParser(string[] args) => _args = new List<string>(args);
		public bool DisplaySplashScreen() => !_args.Contains("-nosplash");
		public bool DisplayAUINagScreen() => !_args.Contains("-nonag");
		public string GetPassword() => _args.IndexOf("-password") is int i && i >= 0 && i + 1 < _args.Count ? _args[i + 1] : "";
	}

	public static class UniqueAppEnforcer
	{
		static FileStream _lock;

		// Another process holding the lock file means another instance runs: this one exits.
		public static void BringOtherToFrontAndExitIfNotUnique()
		{
			if (_lock != null)
				return;
			_lock = new FileStream(Path.Combine(Path.GetTempPath(), AppDomain.CurrentDomain.FriendlyName + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
			try { _lock.Lock(0, 1); }
			catch (IOException) { Environment.Exit(0); }
		}
	}
}

namespace AlraLio.Utility.Diagnostics
{
	public class SerialPortSystemInfoDefaults { }
	public class BluetoothSystemInfo { }
}

namespace AlraLio.Utility.IniFile
{
	public class INIFile
	{
		readonly string _path;
		public INIFile(string path) => _path = path;

		public string GetString(string section, string key, string defaultValue)
		{
			if (!File.Exists(_path))
				return defaultValue;
			var current = "";
			foreach (var raw in File.ReadAllLines(_path))
			{
				var line = raw.Trim();
				var equals = line.IndexOf('=');
				if (line.StartsWith("[") && line.EndsWith("]"))
					current = line.Trim('[', ']').Trim();
				else if (equals > 0 && current.Equals(section, StringComparison.OrdinalIgnoreCase) && line.Substring(0, equals).Trim().Equals(key, StringComparison.OrdinalIgnoreCase))
					return line.Substring(equals + 1).Trim();
			}
			return defaultValue;
		}
	}
}

namespace AlraLio.Utility.Logging
{
	public class FileLog
	{
		readonly string _path;
		StreamWriter _writer;
		public FileLog(string path) => _path = path;

		public void WriteLine(string text)
		{
			_writer = _writer ?? new StreamWriter(_path, true);
			_writer.WriteLine(DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss ") + text);
			_writer.Flush();
		}

		public void Close()
		{
			_writer?.Close();
			_writer = null;
		}
	}
}

namespace AlraLio.Utility.Timers
{
	public class SynchronizedTimer
	{
		public SynchronizedTimer(int interval) { }
	}
}

namespace AlraLio.Utility.XML
{
	public class XSLTProcessor { }
}
