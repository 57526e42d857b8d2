/*
 * Converts stored quantity-list records and quota records into display models for the UI, giving
 * each one a Revit document to work against. Both methods follow the same path. If a record names
 * a document, they look for the first Revit link instance in the host document whose name contains
 * that text. The display model gets that link's document, or the host document when no name is
 * given or no link matches. Each finished list is then numbered from 1 in input order.
 */
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QCData.Library;
using RevitTools.ExtensionMethods;
using QCUI.Models;

namespace QCUI.Services
{
    public class ModelMapping
    {
        /// <summary>
        ///     数据模型转换为显示模型(工程量清单)
        /// </summary>
        public List<QuantityItemDisplayModel> ToQuantityItemDisplayModel(
            Document document,
            List<QCData.Library.Models.QuantityItemModel> quantityItemModels)
        {
            var quantityItemDisplayModels = new List<QuantityItemDisplayModel>();

            foreach (var item in quantityItemModels)
            {
                // The match is by substring, so if several link instance names contain the text,
                // the first one the collector yields is used. The collector runs again for every
                // record that names a document.
                var linkInstance = item.RvtDocument is null
                    ? null
                    : document.CollectAll<RevitLinkInstance>(BuiltInCategory.OST_RvtLinks)
                        .FirstOrDefault(x => x.Name.Contains(item.RvtDocument));

                // When no link matched, RvtDocument falls back to the host document. A record
                // whose named link is absent is therefore mapped to the host without any signal.
                // GetLinkDocument returns null for a link that is not loaded.
                var newItem = new QuantityItemDisplayModel
                {
                    ItemCoding = item.ItemCoding,
                    ItemName = item.ItemName,
                    TypeName = item.TypeName,
                    RvtDocument = linkInstance is null
                        ? document
                        : linkInstance.GetLinkDocument(),
                    ClassName = item.ClassName,
                    CategoryId = item.CategoryId,
                    BuiltInParameter = item.BuiltInParameter,
                    SpecifiedMethod = item.SpecifiedMethod,
                    Levels = item.Levels,
                    ModelKeyWords = item.ModelKeyWords,
                    ItemDescription = item.ItemDescription,
                    MeasureUnit = item.MeasureUnit
                };

                quantityItemDisplayModels.Add(newItem);
            }

            // Numbering is 1-based and follows input order, so three records get Number 1, 2 and
            // 3; an empty input returns an empty list.
            for (var i = 0; i < quantityItemDisplayModels.Count; i++)
                quantityItemDisplayModels[i].Number = i + 1;

            return quantityItemDisplayModels;
        }

        /// <summary>
        ///     数据模型转换为显示模型(定额)
        /// </summary>
        public List<QuotaItemDisplayModel> ToQuotaItemDisplayModel(
            Document document,
            List<QCData.Library.Models.QuotaItemModel> quotaItemModels)
        {
            var quotaItemDisplayModels = new List<QuotaItemDisplayModel>();

            foreach (var item in quotaItemModels)
            {
                // This uses the same substring lookup and host-document fallback as the
                // quantity-list conversion.
                var linkInstance = item.RvtDocument is null
                    ? null
                    : document.CollectAll<RevitLinkInstance>(BuiltInCategory.OST_RvtLinks)
                        .FirstOrDefault(x => x.Name.Contains(item.RvtDocument));

                // Beyond the fields shared with quantity-list rows, quota rows copy Rate,
                // QuotaMethod, QuantityItemName and Quantity unchanged.
                var newItem = new QuotaItemDisplayModel
                {
                    ItemCoding = item.ItemCoding,
                    ItemName = item.ItemName,
                    TypeName = item.TypeName,
                    Rate = item.Rate,
                    QuotaMethod = item.QuotaMethod,
                    QuantityItemName = item.QuantityItemName,
                    Quantity = item.Quantity,
                    RvtDocument = linkInstance is null
                        ? document
                        : linkInstance.GetLinkDocument(),
                    ClassName = item.ClassName,
                    CategoryId = item.CategoryId,
                    BuiltInParameter = item.BuiltInParameter,
                    SpecifiedMethod = item.SpecifiedMethod,
                    Levels = item.Levels,
                    ModelKeyWords = item.ModelKeyWords,
                    ItemDescription = item.ItemDescription,
                    MeasureUnit = item.MeasureUnit
                };

                quotaItemDisplayModels.Add(newItem);
            }

            // Quota rows are numbered from 1 in input order, independently of any quantity-list
            // numbering.
            for (var i = 0; i < quotaItemDisplayModels.Count; i++)
                quotaItemDisplayModels[i].Number = i + 1;

            return quotaItemDisplayModels;
        }
    }
}
