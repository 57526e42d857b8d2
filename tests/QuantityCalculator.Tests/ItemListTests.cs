/*
 * Checks how each view model's constructor lists the stored rows: numbering from 1, splitting of
 * the level and keyword strings, and resolving RvtDocument names to the host document or a linked
 * one. The constructor adds one Revit link, whose document stands for the linked model.
 */
using System.Linq;
using Autodesk.Revit.DB;
using QCUI.ViewModels;
using Xunit;

namespace QuantityCalculator.Tests
{
    public class ItemListTests
    {
        private readonly Document _document = new Document();
        private readonly Document _linked = new Document();

        public ItemListTests()
        {
            // Rows naming 结构模型, or just 结构 on the quota screen, resolve to _linked through this
            // name. 设备模型 has no such link and falls back to _document.
            _document.Add(new RevitLinkInstance { LinkDocument = _linked }, BuiltInCategory.OST_RvtLinks, "结构模型.rvt : 1 : 位置<未共享>");
        }

        [Fact]
        public void QuantityScreenListsTheStoredItemsMappedToTheirModels()
        {
            Db.Reset(new object[]
            {
                new { ItemCoding = "010401003001", ItemName = "实心砖墙", TypeName = "砌筑工程", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", Levels = "0,3000", ModelKeyWords = "外墙,内墙", ItemDescription = "MU10", MeasureUnit = "m" },
                new { ItemCoding = "010502001001", ItemName = "矩形柱", TypeName = "混凝土工程", RvtDocument = "结构模型", SpecifiedMethod = "CalSteelColumnVolumn", MeasureUnit = "t" },
                new { ItemCoding = "010503002001", ItemName = "矩形梁", RvtDocument = "设备模型", MeasureUnit = "m3" }
            });

            var items = new QuantityCalculatorViewModel(_document).QuantityItems;

            Assert.Equal(new[] { 1, 2, 3 }, items.Select(x => x.Number));
            Assert.Equal(new[] { _document, _linked, _document }, items.Select(x => x.RvtDocument));
            Assert.Equal(new[] { "实心砖墙", "矩形柱", "矩形梁" }, items.Select(x => x.ItemName));
            Assert.Equal(new[] { 0.0, 3000.0 }, items[0].Levels);
            Assert.Equal(new[] { "外墙", "内墙" }, items[0].ModelKeyWords);
            Assert.Equal(("Wall", -2000011, "CURVE_ELEM_LENGTH", "MU10"), (items[0].ClassName, items[0].CategoryId, items[0].BuiltInParameter, items[0].ItemDescription));
            Assert.Null(items[0].SpecifiedMethod);
            Assert.Equal("CalSteelColumnVolumn", items[1].SpecifiedMethod);
            // Missing Levels and ModelKeyWords columns give empty lists, not null.
            Assert.Empty(items[1].Levels);
            Assert.Empty(items[1].ModelKeyWords);
        }

        [Fact]
        public void QuotaScreenListsQuotaItemsAndTheBillItemsTheyDrawOn()
        {
            // Only one bill row is stored, so the quota screen's QuantityItems holds just that
            // one.
            Db.Reset(new object[] { new { ItemName = "实心砖墙", MeasureUnit = "m3" } }, new object[]
            {
                new { ItemCoding = "A3-1", ItemName = "砖墙砌筑", RvtDocument = "结构", Rate = 0.1, QuotaMethod = "比例", QuantityItemName = "实心砖墙", Quantity = 2.5, MeasureUnit = "10m3" },
                new { ItemCoding = "A3-2", ItemName = "实心砖墙", Rate = -1.0, MeasureUnit = "m3" }
            });

            var screen = new QuotaCalculatorViewModel(_document);

            Assert.Equal(new[] { 1, 2 }, screen.QuotaItems.Select(x => x.Number));
            Assert.Equal(new[] { _linked, _document }, screen.QuotaItems.Select(x => x.RvtDocument));
            var first = screen.QuotaItems[0];
            // Stored rate, method, source name and quantity are listed as stored, without any
            // calculation.
            Assert.Equal((0.1, "比例", "实心砖墙", 2.5), (first.Rate, first.QuotaMethod, first.QuantityItemName, first.Quantity));
            Assert.Equal(-1.0, screen.QuotaItems[1].Rate);
            Assert.Equal("实心砖墙", screen.QuantityItems.Single().ItemName);
        }
    }
}
