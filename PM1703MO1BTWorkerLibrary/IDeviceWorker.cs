/*
 * Gathers the device-facing operations into one disposable contract. It combines the history,
 * spectrum, calibration, technological history and replay workers with calls for data, address
 * access, temperature and detector readings. Most methods return void and report through the
 * events declared here or inherited. LastLoadedData exposes the latest loaded IDeviceData.
 */
using System;
using PM1703MO1BTWorkerLibrary.History;
using PM1703MO1BTWorkerLibrary.Spectr;
using PM1703MO1BTWorkerLibrary.TechnologicalHistory;
using PM1703ReplayTools;

namespace PM1703MO1BTWorkerLibrary
{
    public interface IDeviceWorker : IDeviceHistoryWorker,
                                     IDeviceSpectrumWorker,
                                     IDeviceCalibration,
                                     IDeviceTechnologicalHistoryWorker,
                                     IReplayToolsWorker,
                                     IDisposable
    {
        #region Events

        event EventHandler<DeviceDataEventArgs> ReceivedDeviceData;

        /// <summary>
        /// Uses plain EventHandler, so handlers get no payload beyond sender and empty EventArgs.
        /// </summary>
        event EventHandler SentDeviceData;

        event EventHandler<TempratureTableEventArgs> ReadTempratureTableCompleted; 

        /// <summary>
        /// This is the event form of detector readings. GetDetectorInfo below returns an
        /// IDetectorInfo directly.
        /// </summary>
        event EventHandler<DetectorInfoEventArgs> ReceivedDetectorInfo;

        #endregion Events

        #region Properties

        /// <summary>
        /// Посление загруженные данные из прибора
        /// </summary>
        IDeviceData LastLoadedData { get; }

        #endregion Properties


        #region Methods

        void ReceiveDeviceData();

        /// <summary>
        /// This overload takes an IDeviceData argument. The interface leaves to the implementer
        /// which of its values are used.
        /// </summary>
        void ReceiveDeviceData(IDeviceData data);

        void ReceiveDeviceDataWithoutFinding();

        void ReceiveDeviceTypeData();

        void ReceiveDeviceTypeWithoutFinding();

        void SaveDeviceData(IDeviceData deviceData);

        void SaveDeviceDataWithoutFinding(IDeviceData deviceData);

        void SaveDeviceTypeData(IDeviceData deviceData);

        void SaveDeviceTypeDataWithoutFinding(IDeviceData deviceData);

        /// <summary>
        /// Returns the word directly, while IDeviceCommandManager.ReadValueByAddress returns a bool
        /// and passes the word through an out parameter.
        /// </summary>
        ushort ReadValueByAddress(ushort address);

        /// <summary>
        /// Moves one ushort to a ushort address. Unlike the bool-returning version in
        /// IDeviceCommandManager, it gives no success flag.
        /// </summary>
        void WriteValueByAddress(ushort address, ushort val);

        void TurnOffDevice();

        void ReadTempratureTable();

        void ClearTempratureTable();

        /// <summary>
        /// Returns a raw ushort, the same type as IDeviceData.DeviceTemperature.
        /// </summary>
        ushort GetTemperature();

        IDetectorInfo GetDetectorInfo();

        void SetTemperatureCorrection(ushort val);

        void ResetDe();

        void Close();

        void ClearLoadedData();

        void SetDeviceTime(DateTime datetime);
        #endregion Methods
    }
}
