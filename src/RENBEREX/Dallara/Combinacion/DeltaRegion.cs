/*
 * Holds the level change and extra section names that RegionID.Delta computes between two regions.
 */
using System;

namespace RENBEREX.Dallara.Combinacion
{
    public class DeltaRegion
    {
        public Int32 CambioNivel { get; set; }
        public String[] CambioNombre { get; set; }
    }
}
