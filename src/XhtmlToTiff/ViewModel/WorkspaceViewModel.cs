using System.ComponentModel;

namespace XhtmlToTiff.ViewModel
{
    /// <summary>
    /// A view model with a display name that tells of its property changes.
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
