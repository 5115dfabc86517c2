using System.ComponentModel;

namespace XhtmlToTiff.ViewModel
{
    /// <summary>
    /// A view model shown under a display name.
    /// </summary>
    public abstract class WorkspaceViewModel : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public abstract string DisplayName { get; }

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
