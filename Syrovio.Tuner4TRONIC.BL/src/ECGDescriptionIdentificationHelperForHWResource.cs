/*
 * Pairs a GTIN_NAED string with an ECGDescriptionGUID in a mutable holder, with no validation or
 * behavior of its own.
 */
using System;


using Syrovio.Tuner4TRONIC.DataModel;

namespace Syrovio.Tuner4TRONIC.BL
{
    public class ECGDescriptionIdentificationHelperForHWResource
    {
        public string GTIN_NAED { get; set; }   
        public Guid ECGDescriptionGUID { get; set; }
       
    }


}
