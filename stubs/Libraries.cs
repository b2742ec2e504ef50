// Stand-in for the maker's smaller libraries (GenericGUI, JobData, JobTypeLibrary, JobTypeEditor,
// PressLibrary, ColorBar) and for the PantoneLIVE subscription server, which cannot be had:
// the data sources are plain libraries, and a palette counts as subscribed when the colour library holds it.
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using AlraLio;
using ATSIICore;
using ATSIICore.ColorLibrary;
using ATSIICore.DefaultSettings;
using ATSIICore.Library;
using ATSIICore.Util;
using JobTypeLibrary;

namespace GenericGUI
{
	public class NumericEditBox : TextBox
	{
		public static int DecimalPrecision { get; set; }
	}
}

namespace JobData
{
	public class ProjectFactory
	{
		public ProjectFactory(PressToolGraphOptions options) { }
		public string CreateProject(string name, string press, string colorBar) => name + " (" + press + ", " + colorBar + ")";
	}

	public class ProjectDataSourceFactory
	{
		public LibraryDataSource CreateTemplateProjectDataSource(IConfigurationSettings settings, PressToolOptionsFromIniFile pressToolOptions, ATS2IniFile ats2IniFile,
			ColorDataSourceFactory colorDataSourceFactory, IDefaultSystemCalSpaceType calSpaceType) => new LibraryDataSource("Projects");
	}
}

namespace JobTypeLibrary
{
	public class PressToolGraphOptions
	{
		public PressToolGraphOptions(PressToolOptionsFromIniFile options) { }
	}
}

namespace JobTypeEditor
{
	public class ProjectEditorHelper
	{
		public ProjectEditorHelper(ColorDataSourceFactory colorDataSourceFactory, EApplicationType applicationType) { }
	}
}

namespace PressLibrary.Data
{
	public class PressDataSourceFactory
	{
		public LibraryDataSource CreateTemplatePressDataSource() => new LibraryDataSource("Presses");
	}
}

namespace ColorBar
{
	public class ColorBarDataSourceFactory
	{
		public LibraryDataSource CreateTemplateColorBarDataSource() => new LibraryDataSource("ColorBars");
	}
}

namespace PantoneLIVE
{
	public class PLSubscribedPalettes
	{
		readonly ATS2IniFile _ats2IniFile;
		readonly LibraryDataSource _colors;
		public IList<string> ValidPLSubscriptions { get; private set; }

		public PLSubscribedPalettes(ATS2IniFile ats2IniFile, LibraryDataSource colors)
		{
			_ats2IniFile = ats2IniFile;
			_colors = colors;
		}

		public void CheckStatus() => ValidPLSubscriptions = _ats2IniFile.GetPLSubscriptions().Where(_colors.GetNames().Contains).ToList();
	}
}
