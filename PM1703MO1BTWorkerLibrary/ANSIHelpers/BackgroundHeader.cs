
namespace PM1703MO1BTWorkerLibrary.ANSIHelpers
{
    /// <summary>
    /// A plain container of 16-bit values. The parameterless constructor leaves all of them at
    /// zero.
    /// </summary>
    public class BackgroundHeader : IBackgroundHeader
    {
        /// <summary>
        /// The WinEnrg indexes in the trailing comments run from 0 to 11 in declaration order, W_Am
        /// through W_Co_60_2l.
        /// </summary>
        public ushort W_Am { get; set; }          //Am-241                    //[WinEnrg(0)]
        public ushort W_Co_57 { get; set; }       //Со-57                     //[WinEnrg(1)]
        public ushort W_Ba8s { get; set; }        //Ba-133                    //[WinEnrg(2)]
        public ushort W_Ba8x { get; set; }        //Ba-133x                   //[WinEnrg(3)]
        public ushort W_Ba { get; set; }          //Ba-133                    //[WinEnrg(4)]
        public ushort W_Bax { get; set; }         //Ba-133x                   //[WinEnrg(5)]
        public ushort W_Cs { get; set; }          //Cs-137                    //[WinEnrg(6)]
        public ushort W_Co_60 { get; set; }       //Со-60                     //[WinEnrg(7)]
        public ushort W_Cs_2 { get; set; }        //Cs-137(2)                 //[WinEnrg(8)]
        public ushort W_Co_60_2 { get; set; }     //Со-60(2)                  //[WinEnrg(9)]
        public ushort W_Cs_2l { get; set; }       //Cs-137(2L)                //[WinEnrg(10)]
        public ushort W_Co_60_2l { get; set; }    //Со-60(2L)                 //[WinEnrg(11)]
        public ushort Porog_N { get; set; }       //Порог н                   //[Поріг_н]
        public ushort W_0 { get; set; }           //W0                        //[W0]
        public ushort W_1 { get; set; }           //W1                        //[W1]
        public ushort W_2 { get; set; }           //W2                        //[W2]
        public ushort W_3 { get; set; }           //W3                        //[W3]
        public ushort W_4 { get; set; }           //W4                        //[W4]
        public ushort W_5 { get; set; }           //W5                        //[W5]
        public ushort Flt_N { get; set; }         //Flt_N                     //[Гранична_обл_н ДН]
        public ushort K_W_0 { get; set; }         //W0(Am),W1(Co_57),W2(Ba8s, Ba8x), W3(Ba, Bax),  W4(Cs),  W5(Co_60),W6,W7 [К_W0(Am),K_W1(Co_57),K_W2(Ba8s,Ba8x),K_W3(Ba,Bax),K_W4(Cs),K_W5(Co_60),K_W6,K_W7]
        /// <summary>
        /// K_W_1 to K_W_7 continue the order listed in the comment on K_W_0.
        /// </summary>
        public ushort K_W_1 { get; set; }
        public ushort K_W_2 { get; set; }
        public ushort K_W_3 { get; set; }
        public ushort K_W_4 { get; set; }
        public ushort K_W_5 { get; set; }
        public ushort K_W_6 { get; set; }
        public ushort K_W_7 { get; set; }

        public BackgroundHeader()
        {
        }
    }
}
