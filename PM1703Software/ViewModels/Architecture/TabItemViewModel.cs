/*
 * Wraps a program view model as a main-window tab whose kind and title are fixed and which starts
 * enabled; only Value notifies when replaced. Unqualified ViewModelBase means this namespace's own
 * type, which wins over the imported GalaSoft one the class derives from.
 */
using GalaSoft.MvvmLight;

namespace PM1703Software.ViewModels.Architecture
{
    /// <summary>
    /// Вкладка главного окна
    /// </summary>
    public class TabItemViewModel : GalaSoft.MvvmLight.ViewModelBase, ITabItemViewModel
    {
        private ViewModelBase _value;

        public TabItemViewModel(TabItemType type, string title, ViewModelBase value)
        {
            Type = type;
            Title = title;
            _value = value;
            IsEnabled = true;
        }

        /// <summary>
        /// член ITabItemViewModel; вкладку никто не выключает
        /// </summary>
        public bool IsEnabled { get; set; }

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
