/*
 * Base view model with a plain ID and a Name that raises PropertyChanged("Name") on every
 * assignment, even when the value does not change; ID raises no notification.
 */
using System.ComponentModel;
using System.Windows.Threading;

namespace VideoClient.ViewModels
{
    public class ViewModelBase : INotifyPropertyChanged
    {
        private string name;
        public string ID { get; set; }

        public virtual string Name
        {
            get { return name; }
            set
            {
                name = value;
                NotifyPropertyChanged("Name");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void NotifyPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


    }
}
