using System.Windows;
using System.Windows.Controls;

namespace XhtmlToTiff.View
{
    /// <summary>
    /// Interaction logic for XhtmlView.xaml
    /// </summary>
    public partial class XhtmlView : UserControl
    {
        public XhtmlView()
        {
            // Named controls such as xhtmlTxt stay null until InitializeComponent runs.
            InitializeComponent();
        }
    }
}
