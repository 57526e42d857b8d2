using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using QCUI.ViewModels;
using Xunit;

namespace QuantityCalculator.Tests
{
    /// <summary>
    /// 计算工程量 on both screens, over a stand-in model with walls, floors, windows and columns on
    /// two levels (0 and 3000 mm). Lengths are in feet, areas in square feet, volumes in cubic feet.
    /// </summary>
    public class CalculationTests
    {
        private static readonly object WallLength = new { ItemName = "外墙长度", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", ModelKeyWords = "外墙", MeasureUnit = "m" };
        private static readonly object FloorVolume = new { ItemName = "楼板体积", ClassName = "Floor", CategoryId = -2000032, BuiltInParameter = "HOST_VOLUME_COMPUTED", MeasureUnit = "m3" };
        private readonly Document _document = new Document();

        public CalculationTests()
        {
            var ground = _document.Level(0);
            var first = _document.Level(3000);
            _document.Add(new Wall(), BuiltInCategory.OST_Walls, "外墙-240", ground).Set(BuiltInParameter.CURVE_ELEM_LENGTH, 100.0);
            _document.Add(new Wall(), BuiltInCategory.OST_Walls, "外墙-240", first).Set(BuiltInParameter.CURVE_ELEM_LENGTH, 50.0);
            _document.Add(new Wall(), BuiltInCategory.OST_Walls, "内墙A-200", ground).Set(BuiltInParameter.CURVE_ELEM_LENGTH, 30.0);
            _document.Add(new Wall(), BuiltInCategory.OST_Walls, "内墙C-100", first).Set(BuiltInParameter.CURVE_ELEM_LENGTH, 20.0);
            _document.Add(new Floor(), BuiltInCategory.OST_Floors, "楼板-120", ground).Set(BuiltInParameter.HOST_AREA_COMPUTED, 1000.0).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 500.0);
            _document.Add(new Floor(), BuiltInCategory.OST_Floors, "楼板-120", first).Set(BuiltInParameter.HOST_AREA_COMPUTED, 500.0).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 250.0);
            _document.Add(new FamilyInstance(), BuiltInCategory.OST_StructuralColumns, "钢柱 H400", ground).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 2.0);
            _document.Add(new FamilyInstance(), BuiltInCategory.OST_StructuralColumns, "钢柱 H400", first).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 3.0);
            _document.Add(new FamilyInstance(), BuiltInCategory.OST_StructuralColumns, "混凝土柱 600", ground).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 40.0);
            var large = _document.Add(new FamilySymbol { FamilyName = "推拉窗" }, BuiltInCategory.OST_Windows, "C1515").Set(BuiltInParameter.WINDOW_WIDTH, 5.0).Set(BuiltInParameter.WINDOW_HEIGHT, 5.0);
            var small = _document.Add(new FamilySymbol { FamilyName = "推拉窗" }, BuiltInCategory.OST_Windows, "C0915").Set(BuiltInParameter.WINDOW_WIDTH, 3.0).Set(BuiltInParameter.WINDOW_HEIGHT, 5.0);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)large }, BuiltInCategory.OST_Windows, "C1515", ground);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)large }, BuiltInCategory.OST_Windows, "C1515", first);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)small }, BuiltInCategory.OST_Windows, "C0915", ground);
        }

        [Fact]
        public void QuantityScreenMeasuresEachItemByParameterOrSpecifiedMethod()
        {
            Db.Reset(new[]
            {
                WallLength,
                new { ItemName = "二层墙长", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", Levels = "3000", MeasureUnit = "m" },
                new { ItemName = "二层楼板面积", ClassName = "Floor", CategoryId = -2000032, BuiltInParameter = "HOST_AREA_COMPUTED", Levels = "3000", MeasureUnit = "m2" },
                FloorVolume,
                new { ItemName = "钢柱用钢量", ClassName = "FamilyInstance", CategoryId = -2001330, BuiltInParameter = "HOST_VOLUME_COMPUTED", ModelKeyWords = "钢柱", MeasureUnit = "t" },
                new { ItemName = "首层窗面积", SpecifiedMethod = "CalWindowsArea", ModelKeyWords = "C1515", Levels = "0", MeasureUnit = "m2" },
                new { ItemName = "墙净长", SpecifiedMethod = "CalWallOtherInterior", MeasureUnit = "m" }
            });
            var screen = new QuantityCalculatorViewModel(_document);
            var changed = new List<string>();
            screen.QuantityItems[0].PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            screen.CalculateQuantity();

            // 150 ft; 70 ft; 500 sq ft; 750 cu ft; 5 cu ft × 7.85; 25 sq ft; 150 − 30 − 20 ft.
            Assert.Equal(new[] { 45.72, 21.34, 46.45, 21.24, 1.11, 2.32, 30.48 }, screen.QuantityItems.Select(x => x.Quantity));
            Assert.Equal(new[] { "Quantity" }, changed);
            Assert.False(screen.CanCalculateQuantity);
        }

        [Fact]
        public void QuotaScreenScalesOrCopiesTheMeasuredBillItems()
        {
            Db.Reset(new[] { WallLength, FloorVolume }, new object[]
            {
                new { ItemName = "砌墙", Rate = 0.5, QuantityItemName = "外墙长度" },
                new { ItemName = "楼板体积", Rate = -1.0 },
                new { ItemName = "模板", Rate = 0.0, Quantity = 7.5 },
                new { ItemName = "脚手架", Rate = 2.0, QuantityItemName = "无此清单", Quantity = 3.0 }
            });
            var screen = new QuotaCalculatorViewModel(_document);

            screen.CalculateQuantity();

            Assert.Equal(new[] { 45.72, 21.24 }, screen.QuantityItems.Select(x => x.Quantity));
            Assert.Equal(new[] { 22.86, 21.24, 7.5, 3.0 }, screen.QuotaItems.Select(x => x.Quantity));
            Assert.False(screen.CanCalculateQuantity);
        }

        [Fact]
        public void ClassNamesResolveInDbThenArchitectureAndAFailingItemEndsTheRun()
        {
            _document.Add(new Autodesk.Revit.DB.Architecture.Stairs(), BuiltInCategory.OST_Stairs, "钢梯").Set(BuiltInParameter.HOST_AREA_COMPUTED, 100.0);
            Db.Reset(new[]
            {
                new { ItemName = "楼梯面积", ClassName = "Stairs", CategoryId = -2000120, BuiltInParameter = "HOST_AREA_COMPUTED", MeasureUnit = "m2" },
                new { ItemName = "未知类", ClassName = "NoSuchClass", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", MeasureUnit = "m" },
                new { ItemName = "未知单位", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", MeasureUnit = "个" },
                new { ItemName = "未知参数", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "NO_SUCH_PARAMETER", MeasureUnit = "m" },
                WallLength
            });
            var screen = new QuantityCalculatorViewModel(_document);

            screen.CalculateQuantity();

            // 100 sq ft of stairs; the wall measured after the unknown parameter is never reached.
            Assert.Equal(new[] { 9.29, 0, 0, 0, 0 }, screen.QuantityItems.Select(x => x.Quantity));
        }
    }
}
