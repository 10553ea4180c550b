/*
 * Cloneable ushort value at an Index that has no setter.
 */
using System;
namespace PM1703MO1BTWorkerLibrary
{
    public interface IWindowValue : System.ICloneable
    {
        int Index { get; }

        ushort Value { get; set; }
    }
}
