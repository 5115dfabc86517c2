/*
 * Loads MainWindow.xaml at startup and shows it over a view model built from a new Xhtml with no
 * content and a new in-memory repository.
 */
using System;
using System.Windows;
using XhtmlToTiff.DataAccess;
using XhtmlToTiff.Model;
using XhtmlToTiff.ViewModel;

namespace XhtmlToTiff
{
    /// <summary>
    /// Shows the main window over one xhtml document.
    /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            var window = (Window)LoadComponent(new Uri("MainWindow.xaml", UriKind.Relative));
            window.DataContext = new XhtmlViewModel(new Xhtml(), new XhtmlRepository());
            window.Show();
        }
    }
}
