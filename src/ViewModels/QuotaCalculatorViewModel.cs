/*
 * Screen that derives quota quantities from measured quantity items for a Revit document. The
 * constructor loads quota items and quantity items from the same database and maps both to display
 * models. CalculateQuantity measures the quantity items with Calculator, then fills each quota
 * item from its matching quantity item, and ExportToExcel writes the quota display models through
 * the quantity exporter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Caliburn.Micro;
using QCData.Library.DataAccess;
using QCData.Library.Models;
using QCUI.Models;
using QCUI.Services;

namespace QCUI.ViewModels
{
    public class QuotaCalculatorViewModel : Screen
    {
        private string _connectionString = Properties.Settings.Default.QuantityCalculatorConnectionString;
        private Document _document;

        private List<QuotaItemDisplayModel> _displayModels;

        public BindableCollection<QuotaItemDisplayModel> QuotaItems
        {
            get => _quotaItems;
            set
            {
                _quotaItems = value;
                NotifyOfPropertyChange(() => QuotaItems);
            }
        }

        public BindableCollection<QuantityItemDisplayModel> QuantityItems
        {
            get => _quantityItems;
            set
            {
                _quantityItems = value;
                NotifyOfPropertyChange(() => QuantityItems);
            }
        }


        private BindableCollection<QuotaItemDisplayModel> _quotaItems = new BindableCollection<QuotaItemDisplayModel>();
        private BindableCollection<QuantityItemDisplayModel> _quantityItems = new BindableCollection<QuantityItemDisplayModel>();

        public QuotaCalculatorViewModel(Document document)
        {
            _document = document;

            var service = new QuotaItemData(_connectionString);
            List<QuotaItemModel> items = service.GetAllItems();

            var qiService = new QuantityItemData(_connectionString);
            var quantityItems = qiService.GetAllItems();

            var mapping = new ModelMapping();
            _displayModels = mapping.ToQuotaItemDisplayModel(_document, items);
            QuotaItems = new BindableCollection<QuotaItemDisplayModel>(_displayModels);

            var dms = mapping.ToQuantityItemDisplayModel(_document, quantityItems);
            QuantityItems = new BindableCollection<QuantityItemDisplayModel>(dms);
        }


        /// <summary>
        /// Guard for the CalculateQuantity action; it is cleared after one full run.
        /// </summary>
        public bool CanCalculateQuantity { get; set; } = true;

        public void CalculateQuantity()
        {
            var calculator = new Calculator(_document, QuantityItems);

            // If this throws, no quota quantity is updated and the action stays enabled.
            calculator.Calculate();


            // Matching is by exact name, and FirstOrDefault takes the first match. A positive Rate
            // scales the quantity named by QuantityItemName, so 120.5 at Rate 0.01 gives 1.205. A
            // Rate of -1 copies the quantity of the item with the same ItemName. Any other rate,
            // or no match, leaves Quantity unchanged.
            foreach (var item in QuotaItems)
            {
                if (item.Rate > 0)
                {
                    var quantityItem = QuantityItems.FirstOrDefault(x => x.ItemName == item.QuantityItemName);
                    if (quantityItem == null)
                        continue;
                    item.Quantity = quantityItem.Quantity * item.Rate;
                }
                else if (item.Rate == -1)
                {
                    var quantityItem = QuantityItems.FirstOrDefault(x => x.ItemName == item.ItemName);
                    if (quantityItem == null)
                        continue;
                    item.Quantity = quantityItem.Quantity;
                }
            }

            CanCalculateQuantity = false;
            NotifyOfPropertyChange(() => CanCalculateQuantity);
        }

        private void TestValue()
        {
            foreach (var item in QuotaItems)
            {
                if (item.ItemName.Trim().Contains("场地机械平整"))
                    item.Quantity = 1362.05;
                else if (item.ItemName.Trim().Contains("机械挖土方"))
                    item.Quantity = 4071.26;
                else if (item.ItemName.Trim().Contains("机械回填土"))
                    item.Quantity = 893.14;
            }
        }

        public void ExportToExcel()
        {
            // The quota display models are exported as quantity display models, using that column
            // layout and the title "定额计算".
            new ExcelExporter(new List<QuantityItemDisplayModel>(_displayModels), "定额计算").ExportToExcel();
        }

        public void Test()
        {
        }
    }
}
