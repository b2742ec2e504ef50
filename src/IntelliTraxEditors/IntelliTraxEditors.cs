/*
 * Small holders that the editor factories read. The calibration-space and measurement-condition
 * holders look up their value again on each read, and the paper container keeps a settable array
 * of doubles. The resource bundle is one shared instance. Shower logs an exception in full before
 * showing the user only a short message.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using ATSIICore;
using ATSIICore.Connection.Instrument;
using ATSIICore.DefaultSettings;
using ATSIICore.ExceptionLogging;
using ATSIICore.Measurement;
using ATSIICore.Resources;

namespace IntelliTraxEditors
{
	public class EditorsCurrentSystemCalSpaceType : ICurrentSystemCalSpaceType
	{
		private readonly DefaultSystemCalSpaceType _defaultSystemCalSpaceType;

		public EditorsCurrentSystemCalSpaceType(DefaultSystemCalSpaceType defaultSystemCalSpaceType)
		{
			_defaultSystemCalSpaceType = defaultSystemCalSpaceType;
		}

		public ECalSpaceType CalSpaceType
		{
			// Read through on each access, so no copy of the default calibration space is kept
			// here.
			get { return _defaultSystemCalSpaceType.CalSpaceType; }
		}
	}

	public class EditorsCurrentMeasurementConditionHolder
	{
		private readonly InstrumentOptions _instrumentOptions;

		public EditorsCurrentMeasurementConditionHolder(InstrumentOptions instrumentOptions, PressToolOptionsFromIniFile pressToolOptions)
		{
			_instrumentOptions = instrumentOptions;
		}

		public string MeasurementCondition
		{
			// Asks the instrument options on every read.
			get { return _instrumentOptions.GetMeasurementCondition(); }
		}
	}

	public class EditorsCapricornPaperInfoContainer
	{
		public double[] PaperRefls { get; set; }
	}
}

namespace IntelliTraxEditors.Resources
{
	public class ResourceBundleIntelliTraxEditors : ResourceBundle
	{
		/// <summary>
		/// Created once by the type's static initialization; every call to
		/// GetResourceBundleIntelliTraxEditors returns this same object.
		/// </summary>
		private static readonly ResourceBundleIntelliTraxEditors _instance = new ResourceBundleIntelliTraxEditors();

		// Keys that are plain English are their own text.
		private ResourceBundleIntelliTraxEditors() : base(new Dictionary<string, string>
		{
			{ "CheckingPantoneLIVEStatus", "Checking PantoneLIVE status" },
			{ "BuildingEditors", "Building editors" }
		})
		{
		}

		public static ResourceBundleIntelliTraxEditors GetResourceBundleIntelliTraxEditors()
		{
			return _instance;
		}
	}
}

namespace IntelliTraxEditors.ExceptionLogging
{
	public static class Shower
	{
		public static void PopupErrorMessageBox(string message, Exception ex)
		{
			// The log gets the full exception text with its stack trace, while the box shows only
			// the given message. A null ex throws NullReferenceException here, before any box is
			// shown.
			ATSIIScanLogger.LogError(ex.ToString());
			MessageBox.Show(message, "Error", MessageBoxButtons.OK, MessageBoxIcon.Error);
		}
	}
}
