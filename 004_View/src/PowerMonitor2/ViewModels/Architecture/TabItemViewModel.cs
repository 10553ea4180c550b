using GalaSoft.MvvmLight;

namespace PM1703Software.ViewModels.Architecture
{
    /// <summary>
    /// Вкладка главного окна
    /// </summary>
    public class TabItemViewModel : GalaSoft.MvvmLight.ViewModelBase, ITabItemViewModel
    {
        private bool _isEnabled = true;
        private ViewModelBase _value;

        public TabItemViewModel(TabItemType type, string title, ViewModelBase value)
        {
            Type = type;
            Title = title;
            _value = value;
        }

        public bool IsEnabled
        {
            get { return _isEnabled; }
            set
            {
                _isEnabled = value;
                RaisePropertyChanged(() => IsEnabled);
            }
        }

        public string Title { get; private set; }

        public TabItemType Type { get; private set; }

        public ViewModelBase Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(() => Value);
            }
        }
    }
}
