using System;

namespace PM1703Software.ViewModel.Architecture
{
    /// <summary>
    /// Обработчик ошибок
    /// </summary>
    public interface IErrorHandler
    {
        /// <summary>
        /// Происходит, когда заверщиляась работа обработчика ошибок
        /// </summary>
        event EventHandler<ErrorResultEventArgs> ErrorHandled;

        /// <summary>
        /// Выполняет инструкцию обрабатывая пойманные исключения
        /// </summary>
        /// <param name="act">Действие</param>
        void Handle(Action act);
    }
}
