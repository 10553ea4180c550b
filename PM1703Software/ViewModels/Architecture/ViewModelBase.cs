/*
 * Common base for the view models. It stores the HostViewModel parent given at construction,
 * requires each screen to supply its read and write commands, and offers an empty virtual Dispose
 * for subclasses to override.
 */
using System;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.Command;
using PM1703Software.ViewModel;

namespace PM1703Software.ViewModels.Architecture
{
    /// <summary>Главный класс ViewModel</summary>
    public abstract class ViewModelBase : GalaSoft.MvvmLight.ViewModelBase, IDisposable
    {
        #region Public data

        public HostViewModel Parent { get; private set; }

        public abstract RelayCommand ReadCommand { get;}

        public abstract RelayCommand WriteCommand { get;}

        #endregion

        #region Constructor

        protected ViewModelBase(HostViewModel parent)
        {
            Parent = parent;
        }

        #endregion

        #region IDisposable

        public virtual void Dispose()
        {
        }

        #endregion
    }
}
