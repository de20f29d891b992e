/*
 * A list of scan positions that can render itself as a compact text of number, description and
 * quantity per position.
 */
using System;
using System.Collections.Generic;

namespace GarraTix
{
    public class ScanPositionList : List<ScanPosition>
    {
        /// <summary>
        /// Separate from the list's own items; ToString does not read it.
        /// </summary>
        public ScanPosition[] positions { get; set; }

        /// <summary>
        /// Two positions ("A1","Bolt",3) and ("B2","Nut",5) give "A1;Bolt;3|B2;Nut;5"; an empty
        /// list gives "".
        /// </summary>
        public override string ToString()
        {
            string csvString = "";
            List<string> positions = new List<string>();
            foreach(ScanPosition pos in this)
            {
                positions.Add(pos.Number + ";" + pos.Description + ";" + pos.Quantity.ToString());
            }
            if (positions.Count > 0)
                csvString = String.Join("|", positions);
            return csvString;
        }
    }
}
