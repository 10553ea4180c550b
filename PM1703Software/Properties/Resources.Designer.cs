namespace PM1703Software.Properties {
    using System;
    
    
    /// <summary>
    ///   Класс ресурса со строгой типизацией для поиска локализованных строк и пр.
    /// </summary>
    // Этот класс создан автоматически классом StronglyTypedResourceBuilder
    // с помощью такого средства, как ResGen или Visual Studio.
    // Чтобы добавить или удалить член, измените файл .ResX и снова запустите ResGen
    // с параметром /str или перестройте свой проект VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    public class Resources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }
        
        /// <summary>
        ///   Возвращает кэшированный экземпляр ResourceManager, использованный этим классом.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("PM1703Software.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Перезаписывает свойство CurrentUICulture текущего потока для всех
        ///   обращений к ресурсу с помощью этого класса ресурса со строгой типизацией.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1st DE threshold was exceeded.
        /// </summary>
        public static string _1st_DE_threshold_was_exceeded {
            get {
                return ResourceManager.GetString("1st_DE_threshold_was_exceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 1st DER threshold was exceeded.
        /// </summary>
        public static string _1st_DER_threshold_was_exceeded {
            get {
                return ResourceManager.GetString("1st_DER_threshold_was_exceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 2st DE threshold was exceeded.
        /// </summary>
        public static string _2st_DE_threshold_was_exceeded {
            get {
                return ResourceManager.GetString("2st_DE_threshold_was_exceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на 2st DER threshold was exceeded.
        /// </summary>
        public static string _2st_DER_threshold_was_exceeded {
            get {
                return ResourceManager.GetString("2st_DER_threshold_was_exceeded", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Alarm gamma.
        /// </summary>
        public static string Alarm_gamma {
            get {
                return ResourceManager.GetString("Alarm_gamma", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Alarm neutron.
        /// </summary>
        public static string Alarm_neutron {
            get {
                return ResourceManager.GetString("Alarm_neutron", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Another instance of program is working..
        /// </summary>
        public static string Alert_AnotherInstanceOfProgramIsWorking {
            get {
                return ResourceManager.GetString("Alert_AnotherInstanceOfProgramIsWorking", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на All.
        /// </summary>
        public static string All {
            get {
                return ResourceManager.GetString("All", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Instrument conforming to ANSI standard.
        /// </summary>
        public static string ANSI_Instrument {
            get {
                return ResourceManager.GetString("ANSI_Instrument", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Background.
        /// </summary>
        public static string Background {
            get {
                return ResourceManager.GetString("Background", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Battery low.
        /// </summary>
        public static string Battery_low {
            get {
                return ResourceManager.GetString("Battery_low", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Calibration.
        /// </summary>
        public static string Calibration {
            get {
                return ResourceManager.GetString("Calibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Centroid not found.
        /// </summary>
        public static string Centroid_not_found {
            get {
                return ResourceManager.GetString("Centroid_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Close.
        /// </summary>
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на CRC.
        /// </summary>
        public static string Crc {
            get {
                return ResourceManager.GetString("Crc", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Delete history?.
        /// </summary>
        public static string Delete_History_ {
            get {
                return ResourceManager.GetString("Delete_History_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство.
        /// </summary>
        public static string Device_Config {
            get {
                return ResourceManager.GetString("Device_Config", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Device error.
        /// </summary>
        public static string Device_error {
            get {
                return ResourceManager.GetString("Device_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на DEVICE NOT FOUND.
        /// </summary>
        public static string Device_not_found {
            get {
                return ResourceManager.GetString("Device_not_found", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на OFF.
        /// </summary>
        public static string Device_off {
            get {
                return ResourceManager.GetString("Device_off", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Device on.
        /// </summary>
        public static string Device_on {
            get {
                return ResourceManager.GetString("Device_on", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Device not found.
        /// </summary>
        public static string DeviceNotFound {
            get {
                return ResourceManager.GetString("DeviceNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Device response error.
        /// </summary>
        public static string DeviceResponseError {
            get {
                return ResourceManager.GetString("DeviceResponseError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройки.
        /// </summary>
        public static string DeviceType_Settings {
            get {
                return ResourceManager.GetString("DeviceType_Settings", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на English.
        /// </summary>
        public static string English {
            get {
                return ResourceManager.GetString("English", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Error event code.
        /// </summary>
        public static string ErrorEventCode {
            get {
                return ResourceManager.GetString("ErrorEventCode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Excahge cannel.
        /// </summary>
        public static string ExcahgeCannel {
            get {
                return ResourceManager.GetString("ExcahgeCannel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Exclusive access to device required. Agree?.
        /// </summary>
        public static string Exclusive_access_question {
            get {
                return ResourceManager.GetString("Exclusive_access_question", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на История.
        /// </summary>
        public static string History {
            get {
                return ResourceManager.GetString("History", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на History row: &quot;{0}&quot;.
        /// </summary>
        public static string History_row___0_ {
            get {
                return ResourceManager.GetString("History_row___0_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранет в CSV невозможно: выбранное окружение историю не содержит..
        /// </summary>
        public static string HistoryCsvSaveError {
            get {
                return ResourceManager.GetString("HistoryCsvSaveError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Uncorrect format.
        /// </summary>
        public static string IncorrectFormat {
            get {
                return ResourceManager.GetString("IncorrectFormat", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Light change.
        /// </summary>
        public static string Light_change {
            get {
                return ResourceManager.GetString("Light_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на No.
        /// </summary>
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Overload DE.
        /// </summary>
        public static string Overload_DE {
            get {
                return ResourceManager.GetString("Overload_DE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Overload DER.
        /// </summary>
        public static string Overload_DER {
            get {
                return ResourceManager.GetString("Overload_DER", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Field is empty.
        /// </summary>
        public static string RangeValidationRule_Validate_Field_is_empty {
            get {
                return ResourceManager.GetString("RangeValidationRule_Validate_Field_is_empty", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Value is not a numeric.
        /// </summary>
        public static string RangeValidationRule_Validate_Value_is_not_a_numeric {
            get {
                return ResourceManager.GetString("RangeValidationRule_Validate_Value_is_not_a_numeric", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Value is not a TimeSpan.
        /// </summary>
        public static string RangeValidationRule_Validate_Value_is_not_a_Time_Span {
            get {
                return ResourceManager.GetString("RangeValidationRule_Validate_Value_is_not_a_Time_Span", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Value is not in the range from {0} to {1}..
        /// </summary>
        public static string RangeValidationRule_Validate_Value_is_not_in_the_range_from__0__to__1_ {
            get {
                return ResourceManager.GetString("RangeValidationRule_Validate_Value_is_not_in_the_range_from__0__to__1_", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Reset DE.
        /// </summary>
        public static string Reset_DE {
            get {
                return ResourceManager.GetString("Reset_DE", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Russian.
        /// </summary>
        public static string Russian {
            get {
                return ResourceManager.GetString("Russian", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Serial number.
        /// </summary>
        public static string SerialNumber {
            get {
                return ResourceManager.GetString("SerialNumber", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sigma gamma change.
        /// </summary>
        public static string Sigma_gamma_change {
            get {
                return ResourceManager.GetString("Sigma_gamma_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sigma neutron change.
        /// </summary>
        public static string Sigma_neutron_change {
            get {
                return ResourceManager.GetString("Sigma_neutron_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sigma number change.
        /// </summary>
        public static string Sigma_number_change {
            get {
                return ResourceManager.GetString("Sigma_number_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Signaling change.
        /// </summary>
        public static string Signaling_change {
            get {
                return ResourceManager.GetString("Signaling_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Software version.
        /// </summary>
        public static string Software_version {
            get {
                return ResourceManager.GetString("Software_version", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Sound change.
        /// </summary>
        public static string Sound_change {
            get {
                return ResourceManager.GetString("Sound_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Spectrum reading error.
        /// </summary>
        public static string Spectrum_reading_error {
            get {
                return ResourceManager.GetString("Spectrum_reading_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на TimeOut.
        /// </summary>
        public static string TimeOut {
            get {
                return ResourceManager.GetString("TimeOut", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Transmission error.
        /// </summary>
        public static string Transmission_error {
            get {
                return ResourceManager.GetString("Transmission_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknow error.
        /// </summary>
        public static string Unknow_error {
            get {
                return ResourceManager.GetString("Unknow_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Unknown.
        /// </summary>
        public static string Unknown {
            get {
                return ResourceManager.GetString("Unknown", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Версия НЕ подходит под поиск результат обнаружения устройства MKS-05 может быть неверным.
        /// </summary>
        public static string VersionError {
            get {
                return ResourceManager.GetString("VersionError", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Vibro change.
        /// </summary>
        public static string Vibro_change {
            get {
                return ResourceManager.GetString("Vibro_change", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Writing error.
        /// </summary>
        public static string Writing_error {
            get {
                return ResourceManager.GetString("Writing_error", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Loading());.
        /// </summary>
        public static string XamlAnsiWorkerView_Loading {
            get {
                return ResourceManager.GetString("XamlAnsiWorkerView_Loading", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запуск.
        /// </summary>
        public static string XamlAnsiWorkerView_StartTitle {
            get {
                return ResourceManager.GetString("XamlAnsiWorkerView_StartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Запустить проверку воздействия.
        /// </summary>
        public static string XamlAnsiWorkerView_StartTooltip {
            get {
                return ResourceManager.GetString("XamlAnsiWorkerView_StartTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Останов.
        /// </summary>
        public static string XamlAnsiWorkerView_StopTitle {
            get {
                return ResourceManager.GetString("XamlAnsiWorkerView_StopTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Остановить проверку воздействия.
        /// </summary>
        public static string XamlAnsiWorkerView_StopTooltip {
            get {
                return ResourceManager.GetString("XamlAnsiWorkerView_StopTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Настройка предупреждений.
        /// </summary>
        public static string XamlDeviceConfigView_AlarmSetup {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_AlarmSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Предупреждения.
        /// </summary>
        public static string XamlDeviceConfigView_AlarmsHeader {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_AlarmsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство по умолчанию разрешает подавать звуковое и световое предупреждение о превышении порога..
        /// </summary>
        public static string XamlDeviceConfigView_AllowAlarm {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_AllowAlarm", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Авто калибровка.
        /// </summary>
        public static string XamlDeviceConfigView_AutoCalibration {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_AutoCalibration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Поведение.
        /// </summary>
        public static string XamlDeviceConfigView_BehaviorHeader {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_BehaviorHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим категоризации.
        /// </summary>
        public static string XamlDeviceConfigView_CategorizationMode {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_CategorizationMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить накопленную дозу.
        /// </summary>
        public static string XamlDeviceConfigView_ClearDose {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_ClearDose", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гамма.
        /// </summary>
        public static string XamlDeviceConfigView_CoefficientsNGammaTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_CoefficientsNGammaTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нейтрон.
        /// </summary>
        public static string XamlDeviceConfigView_CoefficientsNNeutronTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_CoefficientsNNeutronTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Коэффициенты n.
        /// </summary>
        public static string XamlDeviceConfigView_CoeffNSetup {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_CoeffNSetup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Часы устройства.
        /// </summary>
        public static string XamlDeviceConfigView_DeviceTimeTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_DeviceTimeTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог.
        /// </summary>
        public static string XamlDeviceConfigView_DoseThresholdRTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_DoseThresholdRTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог.
        /// </summary>
        public static string XamlDeviceConfigView_DoseThresholdSvTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_DoseThresholdSvTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вести историю.
        /// </summary>
        public static string XamlDeviceConfigView_EnableHistory {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_EnableHistory", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Устройство подает сигнал тревоги, если мощность кэрма превышает установленный пользователем порог. Если описанный параметр включен, тогда устройство подает сигнал тревоги, если текущее значение фоновой интенсивность превышает установленный пользователем порог. При этом фоновая интенсивность вычисляется за время от 2 до 300 сек. в зависимости от фонового излучения. Если описанный параметр выключен, тогда устройство подает сиг [остаток строки не уместился].
        /// </summary>
        public static string XamlDeviceConfigView_FixedThreshold {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_FixedThreshold", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на История.
        /// </summary>
        public static string XamlDeviceConfigView_HistoryHeader {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_HistoryHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время записи истории.
        /// </summary>
        public static string XamlDeviceConfigView_HistoryRecordingInterval {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_HistoryRecordingInterval", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время:.
        /// </summary>
        public static string XamlDeviceConfigView_HistoryRecordingIntervalT {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_HistoryRecordingIntervalT", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация.
        /// </summary>
        public static string XamlDeviceConfigView_IndicationHeader {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_IndicationHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация.
        /// </summary>
        public static string XamlDeviceConfigView_LightTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_LightTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Mode 0.9.
        /// </summary>
        public static string XamlDeviceConfigView_Mode09 {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_Mode09", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог нейтронный, с⁻¹.
        /// </summary>
        public static string XamlDeviceConfigView_NeutronThresholdTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_NeutronThresholdTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Обнулить дозу.
        /// </summary>
        public static string XamlDeviceConfigView_ResetDoseTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_ResetDoseTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Рентгеновая (1...100 мкР/ч).
        /// </summary>
        public static string XamlDeviceConfigView_RoentgenScale {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_RoentgenScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог превышения мощности эквивалентной дозы гамма-излучения, мкР/с, 0000.0 – сброс.
        /// </summary>
        public static string XamlDeviceConfigView_SafetyThresholdRTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SafetyThresholdRTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог превышения мощности эквивалентной дозы гамма-излучения, мЗв/ч, 000 – сброс.
        /// </summary>
        public static string XamlDeviceConfigView_SafetyThresholdSvTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SafetyThresholdSvTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Режим поиска.
        /// </summary>
        public static string XamlDeviceConfigView_SearchMeasurementMode {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SearchMeasurementMode", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Порог поиска.
        /// </summary>
        public static string XamlDeviceConfigView_SearchThresholdTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SearchThresholdTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Зиверт (0.01...10 мЗв/ч).
        /// </summary>
        public static string XamlDeviceConfigView_SivertScale {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SivertScale", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Звук.
        /// </summary>
        public static string XamlDeviceConfigView_SoundTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_SoundTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пороги.
        /// </summary>
        public static string XamlDeviceConfigView_ThresholdsHeader {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_ThresholdsHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Индикация времени.
        /// </summary>
        public static string XamlDeviceConfigView_TimeIndication {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_TimeIndication", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Вибро.
        /// </summary>
        public static string XamlDeviceConfigView_VibroTitle {
            get {
                return ResourceManager.GetString("XamlDeviceConfigView_VibroTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Все.
        /// </summary>
        public static string XamlHistoryView_AllEventTypes {
            get {
                return ResourceManager.GetString("XamlHistoryView_AllEventTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Применить загрузку истории.
        /// </summary>
        public static string XamlHistoryView_ApplyToolTip {
            get {
                return ResourceManager.GetString("XamlHistoryView_ApplyToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата начала.
        /// </summary>
        public static string XamlHistoryView_BeginDateHint {
            get {
                return ResourceManager.GetString("XamlHistoryView_BeginDateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Очистить.
        /// </summary>
        public static string XamlHistoryView_ClearTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_ClearTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Относительная скорость счета гамма-излучения во времени.
        /// </summary>
        public static string XamlHistoryView_CpsNChartHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_CpsNChartHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Относительная скорость счета нейтронного излучения во времени.
        /// </summary>
        public static string XamlHistoryView_CpsNeutronChartHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_CpsNeutronChartHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cps n, imp/s.
        /// </summary>
        public static string XamlHistoryView_DataGridCpsGammaHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridCpsGammaHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Cps n, imp/s.
        /// </summary>
        public static string XamlHistoryView_DataGridCpsNeutronHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridCpsNeutronHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Время записи.
        /// </summary>
        public static string XamlHistoryView_DataGridDateTimeHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridDateTimeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Dose.
        /// </summary>
        public static string XamlHistoryView_DataGridDoseHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridDoseHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Dose rate.
        /// </summary>
        public static string XamlHistoryView_DataGridDoseRateHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridDoseRateHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип.
        /// </summary>
        public static string XamlHistoryView_DataGridTypeHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DataGridTypeHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мощность дозы эквивалентной дозы гамма излучения.
        /// </summary>
        public static string XamlHistoryView_DerChartHeader {
            get {
                return ResourceManager.GetString("XamlHistoryView_DerChartHeader", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Мощность эквивалентной дозы гамма излучения.
        /// </summary>
        public static string XamlHistoryView_DerChartTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_DerChartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Dose rate, uR/h.
        /// </summary>
        public static string XamlHistoryView_DerChartTitleInR {
            get {
                return ResourceManager.GetString("XamlHistoryView_DerChartTitleInR", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Дата конца.
        /// </summary>
        public static string XamlHistoryView_EndDateHint {
            get {
                return ResourceManager.GetString("XamlHistoryView_EndDateHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Экспорт.
        /// </summary>
        public static string XamlHistoryView_ExportTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_ExportTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Гамма cps.
        /// </summary>
        public static string XamlHistoryView_GammaCpsTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_GammaCpsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Тип истории.
        /// </summary>
        public static string XamlHistoryView_HistoryTypeHint {
            get {
                return ResourceManager.GetString("XamlHistoryView_HistoryTypeHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Нейтрон cps.
        /// </summary>
        public static string XamlHistoryView_NeutronCpsTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_NeutronCpsTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Загрузить историю.
        /// </summary>
        public static string XamlHistoryView_ReadHistoryTitle {
            get {
                return ResourceManager.GetString("XamlHistoryView_ReadHistoryTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Типы выбранных событий.
        /// </summary>
        public static string XamlHistoryView_SelectedHistoryEventTypes {
            get {
                return ResourceManager.GetString("XamlHistoryView_SelectedHistoryEventTypes", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на О поризводителе.
        /// </summary>
        public static string XamlHostView_AboutTitle {
            get {
                return ResourceManager.GetString("XamlHostView_AboutTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Об устройстве и производителе.
        /// </summary>
        public static string XamlHostView_AboutToolTip {
            get {
                return ResourceManager.GetString("XamlHostView_AboutToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Скрыть окно.
        /// </summary>
        public static string XamlHostView_Hide {
            get {
                return ResourceManager.GetString("XamlHostView_Hide", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считать.
        /// </summary>
        public static string XamlHostView_ReadTitle {
            get {
                return ResourceManager.GetString("XamlHostView_ReadTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считать настройки из устройства.
        /// </summary>
        public static string XamlHostView_ReadToolTip {
            get {
                return ResourceManager.GetString("XamlHostView_ReadToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать.
        /// </summary>
        public static string XamlHostView_WriteTitle {
            get {
                return ResourceManager.GetString("XamlHostView_WriteTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Записать настройки в устройство.
        /// </summary>
        public static string XamlHostView_WriteToolTip {
            get {
                return ResourceManager.GetString("XamlHostView_WriteToolTip", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Изменить язык.
        /// </summary>
        public static string XamlProgramSettingsDialogView_ChangeLanguage {
            get {
                return ResourceManager.GetString("XamlProgramSettingsDialogView_ChangeLanguage", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Сохранить настройки изменений.
        /// </summary>
        public static string XamlProgramSettingsDialogView_SaveChanges {
            get {
                return ResourceManager.GetString("XamlProgramSettingsDialogView_SaveChanges", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Пожалуйста перезапустите программу дляприменения изменений языка!.
        /// </summary>
        public static string XamlSettingsView_LanguageHint {
            get {
                return ResourceManager.GetString("XamlSettingsView_LanguageHint", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считать настройки устройства после подключения.
        /// </summary>
        public static string XamlSettingsView_ReadAfterConnecting {
            get {
                return ResourceManager.GetString("XamlSettingsView_ReadAfterConnecting", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Считывать историю при запуске программы.
        /// </summary>
        public static string XamlSettingsView_ReadOnStartup {
            get {
                return ResourceManager.GetString("XamlSettingsView_ReadOnStartup", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Ищет локализованную строку, похожую на Yes.
        /// </summary>
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
    }
}
