/*
 * Wraps one Xhtml model and its repository as a bindable WPF view model, and exposes each stage of
 * a conversion chain as a property. Convert runs the stages in a fixed order: XHTML to XAML text,
 * the saved XAML file to an XPS file, each XPS page to image files, and then those images are
 * loaded back. Each stage reads what the previous one wrote into a per-run working folder. A
 * failure in creating the folder, converting to XAML, or saving the XPS shows a message box and
 * ends the run, and properties set by earlier stages keep their values.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Windows.Xps.Packaging;
using HTMLConverter;
using SDKSample.XamlToXps;
using XhtmlToTiff.DataAccess;
using XhtmlToTiff.XpsToTiff;
using XhtmlToTiff.Model;
using XhtmlToTiff.Properties;

namespace XhtmlToTiff.ViewModel
{
	public class XhtmlViewModel : WorkspaceViewModel, IDataErrorInfo
	{
		#region Fields

		readonly Xhtml _xhtml;
		readonly XhtmlRepository _xhtmlRepository;
		string _xamlContent;
		IDocumentPaginatorSource _xpsContent;
		/// <summary>
		/// Kept open so the pages handed to XpsContent stay readable; it is closed at the start of
		/// the next conversion, before another document is opened.
		/// </summary>
		XpsDocument _xpsDocument;
		List<BitmapImage> _tiffContent;
		string _workingFileLocation;
		bool _isSelected;
		RelayCommand _convertCommand;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Both arguments are required; a null one throws ArgumentNullException.
		/// </summary>
		public XhtmlViewModel(Xhtml xhtml, XhtmlRepository xhtmlRepository)
		{
			if (xhtml == null)
			{
				throw new ArgumentNullException("xhtml");
			}

			if (xhtmlRepository == null)
			{
				throw new ArgumentNullException("xhtmlRepository");
			}

			_xhtml = xhtml;
			_xhtmlRepository = xhtmlRepository;
		}

		#endregion Constructors

		/// <summary>
		/// Reads and writes straight through to the model's Content, and raises a change only when
		/// the value actually differs.
		/// </summary>
		public string XhtmlContent
		{
			get { return _xhtml.Content; }
			set
			{
				if (value == _xhtml.Content)
				{
					return;
				}
				_xhtml.Content = value;
				OnPropertyChanged("XhtmlContent");
			}
		}

		public string XamlContent
		{
			get { return _xamlContent; }
			set
			{
				if (value == _xamlContent)
				{
					return;
				}

				_xamlContent = value;
				OnPropertyChanged("XamlContent");
			}
		}

		public IDocumentPaginatorSource XpsContent
		{
			get { return _xpsContent; }
			set
			{
				if (value == _xpsContent) { return; }

				_xpsContent = value;
				OnPropertyChanged("XpsContent");
			}
		}

		public List<BitmapImage> TiffContent
		{
			get { return _tiffContent; }
			set
			{
				if (value == _tiffContent) { return; }

				_tiffContent = value;
				OnPropertyChanged("TiffContent");
			}
		}

		public string WorkingFileLocation
		{
			get { return _workingFileLocation; }
			set
			{
				if (value == _workingFileLocation) { return; }
				_workingFileLocation = value;
				OnPropertyChanged("WorkingFileLocation");
			}
		}

		public override string DisplayName
		{
			get
			{
					// Comes from a fixed resource string whatever the model holds; Convert raises
					// its change notification at the end of a successful run.
					return Strings.XhtmlViewModel_DisplayName;
			}
		}

		#region IsSelected

		/// <summary>
		/// Gets/sets whether this view model is selected in the UI.
		/// </summary>
		public bool IsSelected
		{
			get { return _isSelected; }
			set
			{
				if (value == _isSelected) { return; }
				_isSelected = value;

				OnPropertyChanged("IsSelected");
			}
		}

		#endregion IsSelected

		#region Convert Command

		/// <summary>
		/// Returns the command used to convert the xhtml.
		/// </summary>
		public ICommand ConvertCommand
		{
			get
			{
				if (_convertCommand == null)
				{
					// Created once on first access. Its CanExecute reads CanConvert, which is
					// re-queried whenever CommandManager is invalidated, for example by the
					// validation indexer below.
					_convertCommand = new RelayCommand(param => Convert(), param => this.CanConvert);
				}
				return _convertCommand;
			}
		}

		public void Convert()
		{
			// An invalid model throws, while a valid one with null content returns quietly without
			// creating a folder.
			if (!_xhtml.IsValid)
			{
				throw new InvalidOperationException(Strings.XhtmlViewModel_Exception_CannotConvertXhtml);
			}

			if (_xhtml.Content == null)
			{
				return;
			}

			// create a working folder
			try
			{
				// The folder name uses local time to the second, so two runs within the same
				// second share a folder and overwrite its files.
				WorkingFileLocation = @"C:\temp\XhtmlToTiff\" + DateTime.Now.ToString("yyyyMMdd-HHmmss");
				Directory.CreateDirectory(WorkingFileLocation);
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Strings.XhtmlViewModel_Exception_CannotCreateWorkingDirectory + "\nError message '{0}'", ex.Message));
				return;
			}

			// tempName has no extension; ChangeExtension gives x2t.xaml and x2t.xps, and page
			// images use the prefix x2t_page_.
			var tempName = Path.Combine(WorkingFileLocation, "x2t");
			var xamlFileLocation = Path.ChangeExtension(tempName, "xaml");
			var xpsFileLocation = Path.ChangeExtension(tempName, "xps");
			var tiffFileLocationPrefix = tempName + "_page_";

			// Create xaml
			try
			{
				// The flag stays false if ConvertHtmlToXaml throws, because the catch returns
				// before it is set again.
				_xhtml.XhtmlParseCompleted = false;
				XamlContent = HtmlToXamlConverter.ConvertHtmlToXaml(_xhtml.Content, true);

				_xhtml.XhtmlParseCompleted = true;
			}
			catch (Exception ex)
			{
				MessageBox.Show(string.Format(Strings.XhtmlViewModel_Exception_CannotConvertXhtml + "\nError message '{0}'", ex.Message));
				return;
			}

			// This write is outside any try, so an IO failure here propagates to the caller.
			File.WriteAllText(xamlFileLocation, _xamlContent);

			// Convert the saved xaml file to xps
			int numberOfPages;
			try
			{
				_xpsDocument?.Close();
				// SaveAsXps takes the XAML path and returns the page count; the next line opens
				// the XPS path, so that file must exist by then. Only the two exception types
				// below are caught.
				numberOfPages = DocumentPaginatorWrapper.SaveAsXps(xamlFileLocation);
				_xpsDocument = new XpsDocument(xpsFileLocation, FileAccess.Read);
			}
			catch (UnauthorizedAccessException)
			{
				MessageBox.Show(string.Format("Unable to access {0}", xamlFileLocation));
				return;
			}
			catch (System.Windows.Markup.XamlParseException ex)
			{
				MessageBox.Show(string.Format(Strings.XhtmlViewModel_Exception_CannotConvertXaml + "\nError message '{0}'", ex.Message));
				return;
			}

			XpsContent = _xpsDocument.GetFixedDocumentSequence();

			// save all pages in the xps document
			var pageRange = new int[numberOfPages];
			// For three pages this builds {0, 1, 2}; zero pages gives an empty range.
			for (var i = 0; i < numberOfPages; i++)
			{
				// page index start at zero.
				pageRange[i] = i;
			}
			XpsJpegHelper.SaveXpsPageToTiff(xpsFileLocation, tiffFileLocationPrefix, pageRange);
			// Images are read back by the same file name prefix they were saved under, so both
			// calls must use one prefix.
			TiffContent = XpsJpegHelper.LoadImages(tiffFileLocationPrefix);

			// The model is added only on the first successful conversion; later runs find it
			// already in the repository.
			if (IsNewXhtml)
			{
				_xhtmlRepository.AddXhtml(_xhtml);
			}

			OnPropertyChanged("DisplayName");
		}

		bool IsNewXhtml { get { return !_xhtmlRepository.ContainsXhtml(_xhtml); } }
		bool CanConvert { get { return _xhtml.IsValid; } }

		#endregion Convert Command

		#region IDataErrorInfo Members

		string System.ComponentModel.IDataErrorInfo.Error
		{
			// Delegates to the model's own IDataErrorInfo.
			get { return (_xhtml as IDataErrorInfo).Error; }
		}

		string System.ComponentModel.IDataErrorInfo.this[string propertyName]
		{
			get
			{
				string error = null;

				// XhtmlType is answered by ValidateXhtmlType, which returns the same message on
				// every call; every other name is passed to the model.
				if (propertyName == "XhtmlType")
					error = ValidateXhtmlType();
				else
					error = (_xhtml as IDataErrorInfo)[propertyName];

				// Dirty the commands registered with CommandManager
				// so they validate their CanExecute()'s.
				CommandManager.InvalidateRequerySuggested();

				return error;
			}
		}

		string ValidateXhtmlType()
		{
			return "Xhtml format was not understood.";
		}

		#endregion
	}
}
