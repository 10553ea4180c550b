/*
 * Declares a header of twenty-eight read-write ushort members and holds no logic of its own.
 * Implementers store the values, and callers get or set each one by name.
 */
namespace PM1703MO1BTWorkerLibrary.ANSIHelpers
{
    public interface IBackgroundHeader
    {
        /// <summary>
        /// Every member is a ushort, so each holds a whole number from 0 through 65535. Nothing
        /// here scales the values to other units.
        /// </summary>
        ushort W_Am {get; set; }

        ushort W_Co_57 {get; set; }

        ushort W_Ba8s {get; set; }

        ushort W_Ba8x {get; set; }

        ushort W_Ba {get; set; }

        ushort W_Bax {get; set; }

        ushort W_Cs {get; set; }

        ushort W_Co_60 {get; set; }

        ushort W_Cs_2 {get; set; }

        ushort W_Co_60_2 {get; set; }

        ushort W_Cs_2l {get; set; }
        
        ushort W_Co_60_2l {get; set; }

        ushort Porog_N {get; set; }

        /// <summary>
        /// W_0 through W_5 form a numbered run of six members. K_W_0 through K_W_7 below form a
        /// separate run of eight, and the interface does not link the two runs.
        /// </summary>
        ushort W_0 {get; set; }

        ushort W_1 {get; set; }

        ushort W_2 {get; set; }

        ushort W_3 {get; set; }

        ushort W_4 {get; set; }

        ushort W_5 {get; set; }

        ushort Flt_N {get; set; }

        ushort K_W_0 {get; set; }

        ushort K_W_1 {get; set; }

        ushort K_W_2 {get; set; }

        ushort K_W_3 {get; set; }

        ushort K_W_4 {get; set; }

        ushort K_W_5 {get; set; }

        ushort K_W_6 {get; set; }

        ushort K_W_7 {get; set; }
    }
}
