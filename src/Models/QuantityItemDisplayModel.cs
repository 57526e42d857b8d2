using System.Collections.Generic;
using Autodesk.Revit.DB;
using Caliburn.Micro;

namespace QCUI.Models
{
    /// <summary>
    /// A bill item as the screens show it, mapped to the model it is measured in. A changed
    /// Quantity is notified to the bound grid.
    /// </summary>
    public class QuantityItemDisplayModel : PropertyChangedBase
    {
        private double _quantity;

        public int Number { get; set; }
        public string ItemCoding { get; set; }
        public string ItemName { get; set; }
        public string TypeName { get; set; }
        public Document RvtDocument { get; set; }
        public string ClassName { get; set; }
        public int CategoryId { get; set; }
        public string BuiltInParameter { get; set; }
        public string SpecifiedMethod { get; set; }
        public List<double> Levels { get; set; }
        public List<string> ModelKeyWords { get; set; }
        public string ItemDescription { get; set; }
        public string MeasureUnit { get; set; }
        public int ItemTypeId { get; set; }

        public double Quantity
        {
            get => _quantity;
            set
            {
                _quantity = value;
                NotifyOfPropertyChange(() => Quantity);
            }
        }
    }
}
