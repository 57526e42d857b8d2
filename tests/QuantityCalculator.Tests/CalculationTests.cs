/*
 * Runs 计算工程量 on both view models against bill and quota rows that Db.Reset writes to the database,
 * then checks the metric quantities, rounded to two places. The constructor builds a shared model
 * on a fresh Document before each test, with element names and levels that keywords and Levels
 * values pick out. The last two tests build their own documents with box solids from Model.Box.
 * Each test stores its rows first, then constructs the screen, which reads them, and only then
 * calculates, so the rows must be in place before the view model exists.
 */
using System;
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
        /// <summary>
        /// Shared bill row whose property names become QuantityItems columns. Both keywords, 外墙 and
        /// 240, occur in the name 外墙-240, and the item ends up measuring those two walls: 100 + 50
        /// = 150 ft, or 45.72 m.
        /// </summary>
        private static readonly object WallLength = new { ItemName = "外墙长度", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", ModelKeyWords = "外墙,240", MeasureUnit = "m" };
        /// <summary>
        /// No keywords or levels, so both floors count: 500 + 250 = 750 cu ft, or 21.24 m3.
        /// </summary>
        private static readonly object FloorVolume = new { ItemName = "楼板体积", ClassName = "Floor", CategoryId = -2000032, BuiltInParameter = "HOST_VOLUME_COMPUTED", MeasureUnit = "m3" };
        /// <summary>
        /// xUnit creates a new instance for each test, so every test starts from its own document.
        /// </summary>
        private readonly Document _document = new Document();

        public CalculationTests()
        {
            // Elevations are given in millimetres and stored in feet, so this level sits at about
            // 9.84 ft. The value 3000 in a row's Levels refers to it.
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
            // Window sizes are set on the types, and each instance reaches them through Symbol.
            // The single C1515 on level 0 therefore counts 5 × 5 = 25 sq ft, or 2.32 m2.
            var large = _document.Add(new FamilySymbol { FamilyName = "推拉窗" }, BuiltInCategory.OST_Windows, "C1515").Set(BuiltInParameter.WINDOW_WIDTH, 5.0).Set(BuiltInParameter.WINDOW_HEIGHT, 5.0);
            var small = _document.Add(new FamilySymbol { FamilyName = "推拉窗" }, BuiltInCategory.OST_Windows, "C0915").Set(BuiltInParameter.WINDOW_WIDTH, 3.0).Set(BuiltInParameter.WINDOW_HEIGHT, 5.0);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)large }, BuiltInCategory.OST_Windows, "C1515", ground);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)large }, BuiltInCategory.OST_Windows, "C1515", first);
            _document.Add(new FamilyInstance { Symbol = (FamilySymbol)small }, BuiltInCategory.OST_Windows, "C0915", ground);
        }

        [Fact]
        public void QuantityScreenMeasuresEachItemByParameterOrSpecifiedMethod()
        {
            // Rows come back in insertion order, and the assertion below relies on that order of
            // QuantityItems.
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
            // Only the first item is watched. The run must raise exactly one change on it, for
            // Quantity.
            screen.QuantityItems[0].PropertyChanged += (sender, e) => changed.Add(e.PropertyName);

            screen.CalculateQuantity();

            // 150 ft; 70 ft; 500 sq ft; 750 cu ft; 5 cu ft × 7.85; 25 sq ft; 150 − 30 − 20 ft.
            Assert.Equal(new[] { 45.72, 21.34, 46.45, 21.24, 1.11, 2.32, 30.48 }, screen.QuantityItems.Select(x => x.Quantity));
            Assert.Equal(new[] { "Quantity" }, changed);
            // A completed run disables the command. The failing run below leaves it enabled.
            Assert.False(screen.CanCalculateQuantity);
        }

        [Fact]
        public void QuotaScreenScalesOrCopiesTheMeasuredBillItems()
        {
            // One quota row per rule. Rate 0.5 on 外墙长度 gives 0.5 × 45.72 = 22.86. Rate −1 copies
            // the bill item of the same name, 21.24. Rate 0 keeps the stored 7.5. An unknown
            // QuantityItemName keeps the stored 3.0 despite rate 2. Rate 1 on 楼板体积 gives 21.24.
            Db.Reset(new[] { WallLength, FloorVolume }, new object[]
            {
                new { ItemName = "砌墙", Rate = 0.5, QuantityItemName = "外墙长度" },
                new { ItemName = "楼板体积", Rate = -1.0 },
                new { ItemName = "模板", Rate = 0.0, Quantity = 7.5 },
                new { ItemName = "脚手架", Rate = 2.0, QuantityItemName = "无此清单", Quantity = 3.0 },
                new { ItemName = "机械挖土方", Rate = 1.0, QuantityItemName = "楼板体积" }
            });
            var screen = new QuotaCalculatorViewModel(_document);

            screen.CalculateQuantity();

            // The bill items are measured in the same run, before their values feed the quota
            // items.
            Assert.Equal(new[] { 45.72, 21.24 }, screen.QuantityItems.Select(x => x.Quantity));
            Assert.Equal(new[] { 22.86, 21.24, 7.5, 3.0, 21.24 }, screen.QuotaItems.Select(x => x.Quantity));
            Assert.False(screen.CanCalculateQuantity);
        }

        [Fact]
        public void ClassNamesResolveInDbThenArchitectureAndFailingItemsAreReportedAfterTheRun()
        {
            // Stairs is declared in Autodesk.Revit.DB.Architecture, not Autodesk.Revit.DB, so this
            // row only measures if class lookup falls back to that namespace.
            _document.Add(new Autodesk.Revit.DB.Architecture.Stairs(), BuiltInCategory.OST_Stairs, "钢梯").Set(BuiltInParameter.HOST_AREA_COMPUTED, 100.0);
            // Three rows fail in different ways: class, unit and parameter. Each ends at 0, yet
            // the assertion below expects only one ArgumentException to be collected.
            Db.Reset(new[]
            {
                new { ItemName = "楼梯面积", ClassName = "Stairs", CategoryId = -2000120, BuiltInParameter = "HOST_AREA_COMPUTED", MeasureUnit = "m2" },
                new { ItemName = "未知类", ClassName = "NoSuchClass", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", MeasureUnit = "m" },
                new { ItemName = "未知单位", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "CURVE_ELEM_LENGTH", MeasureUnit = "个" },
                new { ItemName = "未知参数", ClassName = "Wall", CategoryId = -2000011, BuiltInParameter = "NO_SUCH_PARAMETER", MeasureUnit = "m" },
                WallLength
            });
            var screen = new QuantityCalculatorViewModel(_document);

            // The failure is thrown only after every row has been tried.
            var failure = Assert.Throws<AggregateException>(() => screen.CalculateQuantity());

            // 100 sq ft of stairs; the walls after the unknown parameter are still measured.
            Assert.IsType<ArgumentException>(Assert.Single(failure.InnerExceptions));
            Assert.Equal(new[] { 9.29, 0, 0, 0, 45.72 }, screen.QuantityItems.Select(x => x.Quantity));
            Assert.True(screen.CanCalculateQuantity);
        }

        [Fact]
        public void FormworkCountsEachColumnFaceOnceAndHandlesRoundColumnsAndArcBeams()
        {
            // A separate document holds only the formwork model, so the constructor's walls and
            // columns play no part.
            var document = new Document();
            var concrete = new FamilySymbol { FamilyName = "混凝土矩形柱" };
            // Columns 1 × 1 × 10 ft in a row: corner A at (0, 0), edge B at (10, 0), round corner R at (20, 0).
            document.Add(new FamilyInstance { Symbol = concrete, Location = new LocationPoint(new XYZ(0, 0, 0)) }, BuiltInCategory.OST_StructuralColumns, "A").Box(-0.5, -0.5, 0, 0.5, 0.5, 10);
            document.Add(new FamilyInstance { Symbol = concrete, Location = new LocationPoint(new XYZ(10, 0, 0)) }, BuiltInCategory.OST_StructuralColumns, "B").Box(9.5, -0.5, 0, 10.5, 0.5, 10);
            var round = document.Add(new FamilyInstance { Symbol = concrete, Location = new LocationPoint(new XYZ(20, 0, 0)) }, BuiltInCategory.OST_StructuralColumns, "R").Box(19.5, -0.5, 0, 20.5, 0.5, 10);
            // R keeps only the bottom and top of its box and gets one cylindrical face in place of
            // the four sides. This leaves it no planar side face for 墙3 to meet.
            var box = (Solid)round.Solids[0];
            box.Faces.RemoveRange(2, 4);
            box.Faces.Add(new CylindricalFace(31.4, new XYZ(1, 0, 0)));
            // Two 0.3 ft walls butt onto the same faces of A and B; one 0.5 ft wall runs from B to R.
            document.Add(new Wall { Width = 0.3 }, BuiltInCategory.OST_Walls, "墙1").Box(0.5, -0.4, 0, 9.5, -0.1, 10);
            document.Add(new Wall { Width = 0.3 }, BuiltInCategory.OST_Walls, "墙2").Box(0.5, 0.1, 0, 9.5, 0.4, 10);
            document.Add(new Wall { Width = 0.5 }, BuiltInCategory.OST_Walls, "墙3").Box(10.5, -0.25, 0, 19.5, 0.25, 10);
            // A straight 20 × 1 × 2 ft beam, and a quarter-arc beam whose flat faces are its top,
            // bottom and ends (2 sq ft each); its top is 10 sq ft.
            var beamType = new FamilySymbol { FamilyName = "混凝土梁" };
            // Straight beam: the bottom, 20 × 1, and the two sides, 20 × 2 each, count 100 sq ft.
            // The top and ends are not counted.
            document.Add(new FamilyInstance { Symbol = beamType, Location = new LocationCurve(Line.CreateBound(new XYZ(0, 30, 0), new XYZ(20, 30, 0))) }, BuiltInCategory.OST_StructuralFraming, "KL1").Box(0, 29.5, 0, 20, 30.5, 2);
            var arc = Arc.Create(new XYZ(0, 0, 0), 10, 0, Math.PI / 2, new XYZ(1, 0, 0), new XYZ(0, 1, 0));
            var arcBeam = document.Add(new FamilyInstance { Symbol = beamType, Location = new LocationCurve(arc) }, BuiltInCategory.OST_StructuralFraming, "KL2");
            arcBeam.Solids.Add(new Solid(new[]
            {
                new PlanarFace(new XYZ(9.5, 0, 2), new XYZ(10.5, 0, 2), new XYZ(0, 10.5, 2), new XYZ(0, 9.5, 2)),
                new PlanarFace(new XYZ(9.5, 0, 0), new XYZ(0, 9.5, 0), new XYZ(0, 10.5, 0), new XYZ(10.5, 0, 0)),
                new PlanarFace(new XYZ(9.5, 0, 0), new XYZ(10.5, 0, 0), new XYZ(10.5, 0, 2), new XYZ(9.5, 0, 2)),
                new PlanarFace(new XYZ(0, 9.5, 0), new XYZ(0, 9.5, 2), new XYZ(0, 10.5, 2), new XYZ(0, 10.5, 0))
            }));
            // Expected totals: columns 4 (A) + 19 (B) = 23 sq ft, or 2.14 m2; beams 100 + 10 = 110
            // sq ft, or 10.22 m2.
            Db.Reset(new[]
            {
                new { ItemName = "柱模板", SpecifiedMethod = "CalColumnTemplate", MeasureUnit = "m2" },
                new { ItemName = "梁模板", SpecifiedMethod = "CalBeamTemplate", MeasureUnit = "m2" }
            });
            var screen = new QuantityCalculatorViewModel(document);

            screen.CalculateQuantity();

            // A: 10 − 3 − 3 on its +X face. B: 10 − 3 − 3 and 10 − 5, plus its free −Y face, 10.
            // R's curved side is skipped. Beams: 20 + 40 + 40 on the straight one, 10 on the arc.
            Assert.Equal(new[] { 2.14, 10.22 }, screen.QuantityItems.Select(x => x.Quantity));
        }

        [Fact]
        public void EarthworkAndTheWallOutlineFollowTheModel()
        {
            // Centre lines of 30 × 20 ft with 1 ft walls put the outer outline at 31 × 21 = 651 sq
            // ft, or 60.48 m2.
            var document = new Document();
            // Walls 1 ft thick round a 30 × 20 ft outline; a 2000 sq ft cushion slab down to −12 ft.
            foreach (var (start, end) in new[] { (new XYZ(0, 0, 0), new XYZ(30, 0, 0)), (new XYZ(30, 0, 0), new XYZ(30, 20, 0)), (new XYZ(30, 20, 0), new XYZ(0, 20, 0)), (new XYZ(0, 20, 0), new XYZ(0, 0, 0)) })
                document.Add(new Wall { Width = 1, Location = new LocationCurve(Line.CreateBound(start, end)) }, BuiltInCategory.OST_Walls, "外墙");
            // The 12 ft in the expected excavation is this box's bottom. Area and volume come from
            // the parameters, not from the box.
            document.Add(new Floor(), BuiltInCategory.OST_Floors, "垫层-100").Box(-5, -5, -12, 35, 45, -11.5)
                .Set(BuiltInParameter.HOST_AREA_COMPUTED, 2000.0).Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 200.0);
            // The raft has no solid. Only its 1000 cu ft volume enters the discarded earth.
            document.Add(new Floor(), BuiltInCategory.OST_Floors, "基础筏板").Set(BuiltInParameter.HOST_VOLUME_COMPUTED, 1000.0);
            Db.Reset(new[]
            {
                new { ItemName = "三防面积", SpecifiedMethod = "CalculateConstructorArea", MeasureUnit = "m2" },
                new { ItemName = "挖土方", SpecifiedMethod = "CalculateEarthExcavation", MeasureUnit = "m3" },
                new { ItemName = "弃土", SpecifiedMethod = "CalculateDiscardEarth", MeasureUnit = "m3" },
                new { ItemName = "回填土", SpecifiedMethod = "CalculateBackfillEarth", MeasureUnit = "m3" }
            });
            var screen = new QuantityCalculatorViewModel(document);

            // Worked: 12 − 4.92 = 7.08 ft × 2000 = 14158 cu ft, or 400.9 m3. Discard is 200 + 1000
            // + 651 × 5.91 ≈ 5045 cu ft, or 142.84 m3. Backfill is 400.9 − 142.84 = 258.06.
            screen.CalculateQuantity();

            // 31 × 21 sq ft; (12 ft − 1500 mm) × 2000 sq ft; 200 + 1000 cu ft + 651 sq ft × 1800 mm;
            // what is dug out less what is discarded.
            Assert.Equal(new[] { 60.48, 400.9, 142.84, 258.06 }, screen.QuantityItems.Select(x => x.Quantity));
        }
    }
}
