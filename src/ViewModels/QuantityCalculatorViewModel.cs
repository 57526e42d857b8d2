/*
 * Screen that loads every quantity item from the database for a Revit document and lets the user
 * measure and export them. The constructor reads the items with the configured connection string
 * and maps them to display models. CalculateQuantity fills in their quantities through Calculator,
 * and ExportToExcel writes the display models to a spreadsheet.
 */
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Caliburn.Micro;
using QCData.Library.DataAccess;
using QCData.Library.Models;
using QCUI.Models;
using QCUI.Services;

namespace QCUI.ViewModels
{
    public class QuantityCalculatorViewModel : Screen
    {
        private Document _document;
        private string _connectionString = Properties.Settings.Default.QuantityCalculatorConnectionString;
        private List<QuantityItemDisplayModel> _displayModels;

        public BindableCollection<QuantityItemDisplayModel> QuantityItems
        {
            get => _quantityItems;
            set
            {
                _quantityItems = value;
                NotifyOfPropertyChange(() => QuantityItems);
            }
        }
        
        private BindableCollection<QuantityItemDisplayModel> _quantityItems = new BindableCollection<QuantityItemDisplayModel>();

        public QuantityCalculatorViewModel(Document document)
        {
            _document = document;

            var qiService = new QuantityItemData(_connectionString);
            var quantityItems = qiService.GetAllItems();

            var mapping = new ModelMapping();
            var dms = mapping.ToQuantityItemDisplayModel(_document, quantityItems);
            _displayModels = dms;
            QuantityItems = new BindableCollection<QuantityItemDisplayModel>(dms);
        }


        /// <summary>
        /// Caliburn.Micro binds this guard to the CalculateQuantity action; it is cleared after one
        /// successful run.
        /// </summary>
        public bool CanCalculateQuantity { get; set; } = true;

        public void CalculateQuantity()
        {  
            var calculator = new Calculator(_document, QuantityItems);
            
            // If Calculate throws, the notification below is skipped and the action stays enabled.
            calculator.Calculate();
            
            CanCalculateQuantity = false;
            NotifyOfPropertyChange(() => CanCalculateQuantity);
        }

        public void ExportToExcel()
        {
            // Exports the mapped display-model list, not the bound collection.
            var exporter= new ExcelExporter(_displayModels, "分部分项工程和单价措施项目清单与计价表 土建工程");
            exporter.ExportToExcel();
        }

        public void Test()
        {
            
        }
    }
}
