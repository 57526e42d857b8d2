using System.Collections.Generic;

namespace QCData.Library.Models
{
    /// <summary>
    /// A bill item as stored: how it is measured (a SpecifiedMethod, or a built-in parameter summed
    /// over a class and category), in which model, filtered by keywords and level elevations (mm).
    /// </summary>
    public class QuantityItemModel
    {
        public string ItemCoding { get; set; }
        public string ItemName { get; set; }
        public string TypeName { get; set; }
        /// <summary>
        /// Part of the name of the linked model to measure; null for the open model.
        /// </summary>
        public string RvtDocument { get; set; }
        public string ClassName { get; set; }
        public int CategoryId { get; set; }
        public string BuiltInParameter { get; set; }
        public string SpecifiedMethod { get; set; }
        public List<double> Levels { get; set; } = new List<double>();
        public List<string> ModelKeyWords { get; set; } = new List<string>();
        public string ItemDescription { get; set; }
        public string MeasureUnit { get; set; }
    }
}
