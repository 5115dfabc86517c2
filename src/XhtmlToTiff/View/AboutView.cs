using System.Windows.Controls;

namespace XhtmlToTiff.View
{
    /// <summary>
    /// Interaction logic for AboutView.xaml
    /// </summary>
    public partial class AboutView : UserControl
    {
        /// <summary>
        /// Code-behind only loads the XAML; the panel content is its single Frame.
        /// </summary>
        public AboutView()
        {
            // Must run first so aboutFrame exists before anything uses it.
            InitializeComponent();
        }
    }
}
