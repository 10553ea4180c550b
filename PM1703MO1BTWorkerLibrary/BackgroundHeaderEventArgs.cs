using System;

namespace PM1703MO1BTWorkerLibrary
{
  /// <summary>
  /// Event payload carrying a background header; it is set only in the constructor, so handlers
  /// cannot replace it.
  /// </summary>
  public class BackgroundHeaderEventArgs : EventArgs
  {
    /// <summary>
    /// Заголовок фона
    /// </summary>
    public ANSIHelpers.IBackgroundHeader BackgroundHeader { get; private set; }

    /// <summary>
    /// типовой конструктор
    /// </summary>
    /// <param name="backgroundHeader">заголовок фона</param>
    public BackgroundHeaderEventArgs(ANSIHelpers.IBackgroundHeader backgroundHeader)
    {
      BackgroundHeader = backgroundHeader;
    }
  }
}
