using System;
using System.Collections.ObjectModel;
using System.ComponentModel;

// To significantly reduce the sample data footprint in your production application, you can set
// the DISABLE_SAMPLE_DATA conditional compilation constant and disable sample data at runtime.
#if DISABLE_SAMPLE_DATA
#else

namespace Expression.Blend.SampleData.SampleDataSource_Profiles
{
    public class SampleDataSource_Profiles : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
            {
                PropertyChangedEventArgs e = new PropertyChangedEventArgs(propertyName);
                PropertyChanged(this, e);
            }
        }
        #endregion

        private ItemCollection _Collection = new ItemCollection();

        public SampleDataSource_Profiles()
        {
            try
            {
                Uri resourceUri = new Uri("/Camera Control;component/SampleData/SampleDataSource_Profiles/SampleDataSource_Profiles.xaml", UriKind.RelativeOrAbsolute);
                System.Windows.Application.LoadComponent(this, resourceUri);
            }
            catch { }
        }

        public ItemCollection Collection
        {
            get { return this._Collection; }
        }
    }

    public class Item : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        protected virtual void OnPropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
                handler(this, new PropertyChangedEventArgs(propertyName));
        }

        private string _Property1 = string.Empty;
        public string Property1
        {
            get
            {
                return this._Property1;
            }

            set
            {
                if (this._Property1 != value)
                {
                    this._Property1 = value;
                    OnPropertyChanged("Property1");
                }
            }
        }
    }

    public class ItemCollection : ObservableCollection<Item>
    {
        public ItemCollection()
        {
        }
    }
}

#endif
