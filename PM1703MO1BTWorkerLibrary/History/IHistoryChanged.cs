/*
 * Internal view of a settings change. Each old gamma sigma, neutron sigma, SettingsPermissions and
 * AlarmSettings value is paired with its new counterpart.
 */
namespace PM1703MO1BTWorkerLibrary.History
{
    internal interface IHistoryChanged
    {
        ushort OldGammaSigma { get; }

        ushort OldNeutronSigma { get; }

        SettingsPermissions OldStatus { get; }

        AlarmSettings OldStatusA { get; }
        
        ushort NewGammaSigma { get; }

        ushort NewNeutronSigma { get; }

        SettingsPermissions NewStatus { get; }

        AlarmSettings NewStatusA { get; }
    }
}
