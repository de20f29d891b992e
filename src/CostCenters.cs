/*
 * Wraps the cost-center list from a JSON "costCenters" array and turns it into a lookup keyed by
 * cost-center number.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace GarraTix
{
    public class CostCenters
    {
        [JsonProperty(PropertyName ="costCenters")]
        public List<CostCenter> CostCenterList { get; set; }

        /// <summary>
        /// CostCenterList must be set before this call, because the loop reads it directly.
        /// </summary>
        public Dictionary<string, CostCenter> GetCostCenters()
        {
            Dictionary<string, CostCenter> costCenters = new Dictionary<string, CostCenter>();
            foreach(CostCenter costCenter in CostCenterList)
            {
                // The first cost center with a given number wins, and later duplicates are only
                // logged. A null Number makes ContainsKey throw.
                if(!costCenters.ContainsKey(costCenter.Number))
                    costCenters.Add(costCenter.Number, costCenter);
                else
                    Console.WriteLine("Cost-center " + costCenter.Number + " already exists !");
            }
            return costCenters;
        }
    }
}
