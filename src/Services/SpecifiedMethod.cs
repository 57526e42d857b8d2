/*
 * Computes quantity-takeoff figures (areas, lengths and volumes) from one Revit document, each
 * public method returning a single double. Every method collects element instances of a built-in
 * category, either through the CollectAll extension or a FilteredElementCollector. It narrows them
 * by substrings in element, type, family or room names, then sums built-in or name-looked-up
 * parameters or face areas from solid geometry. The document passed to the constructor is the only
 * shared state, and nothing is cached, so each call reads the model as it is at that moment. Most
 * public methods are independent, but CalculateBackfillEarth calls CalculateEarthExcavation and
 * CalculateDiscardEarth, and CalculateDiscardEarth in turn calls CalculateConstructorArea. Some
 * results are rounded to two decimals and others are returned unrounded, in Revit internal units.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Architecture;
using Autodesk.Revit.DB.Structure;
using RevitTools.ExtensionMethods;
using Document = Autodesk.Revit.DB.Document;

namespace QCUI.Services
{
    /// <summary>
    /// Holds no state but the document, so one instance can serve any number of calls in any order
    /// against that document.
    /// </summary>
    public class SpecifiedMethod
    {
        /// <summary>
        /// Set once in the constructor and read by every query method below.
        /// </summary>
        private Document _document;

        public SpecifiedMethod(Document document)
        {
            _document = document;
        }

        /// <summary>
        /// Keeps the stair instances whose Name contains the keyword and passes them to
        /// CalculateStairsArea, which does the per-stair arithmetic and rounding.
        /// </summary>
        public double CalConcreteStairsArea()
        {
            List<Element> concreteStairs = CollectStairs().Where(x => x.Name.Contains("混凝土")).ToList();
            return CalculateStairsArea(concreteStairs);
        }

        /// <summary>
        /// Returns instances only, with types excluded, of the stairs category. That includes both
        /// Stairs elements and any other element in the category, which CalculateStairsArea handles
        /// on separate paths.
        /// </summary>
        private List<Element> CollectStairs()
        {
            List<Element> stairs = new FilteredElementCollector(_document)
                .WhereElementIsNotElementType()
                .OfCategory(BuiltInCategory.OST_Stairs).ToList();
            return stairs;
        }


        /// <summary>
        /// Each stair adds (tread count − 1) × riser height × width; for example, 12 treads, a 0.5
        /// ft riser and a 4 ft width give 11 × 0.5 × 4 = 22. An empty list returns 0.
        /// </summary>
        private double CalculateStairsArea(List<Element> stairsTarget)
        {
            double area = 0;

            foreach (Element stair in stairsTarget)
            {
                double height = stair.get_Parameter(BuiltInParameter.STAIRS_ACTUAL_RISER_HEIGHT).AsDouble();
                int number = stair.get_Parameter(BuiltInParameter.STAIRS_ACTUAL_TREAD_COUNT).AsInteger();
                // Stairs elements take their width from their first run; any other element in the
                // category falls back to a width parameter looked up by name on the element
                // itself.
                Stairs stairs = stair as Stairs;
                double width = 0;
                if (stairs != null)
                {
                    // FirstOrDefault yields the ElementId of the first run, and GetElement
                    // resolves it; runs after the first do not affect the width.
                    StairsRun run = _document.GetElement(stairs.GetStairsRuns().FirstOrDefault()) as StairsRun;
                    width = run.ActualRunWidth;
                }
                else
                {
                    width = stair.LookupParameter("宽度").AsDouble();
                }

                var oneArea = ((number - 1) * height * width);
                area += oneArea;
            }

            // Rounding is applied once to the total, not to each stair.
            return Math.Round(area, 2);
        }

        /// <summary>
        /// Same calculation as CalConcreteStairsArea, applied to stair instances whose Name
        /// contains a different keyword.
        /// </summary>
        public double CalSteelStairsArea()
        {
            List<Element> steelStairs = CollectStairs().Where(x => x.Name.Contains("钢梯")).ToList();
            return CalculateStairsArea(steelStairs);
        }

        /// <summary>
        /// 水平防震龙骨，跨域屋面结构件
        /// </summary>
        /// <returns></returns>
        public double CalSteelVolumn()
        {
            double all = 0;
            // Structural column and framing instances pass the filter when their family name
            // contains either keyword. Their computed volume parameters are summed together and
            // rounded once.
            var structuralFamilyInstances
                = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralColumns)
                    .Where(x => x.Symbol.FamilyName.Contains("龙骨") || x.Symbol.FamilyName.Contains("型钢"));

            var framingFamilyInstances
                = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralFraming)
                    .Where(x => x.Symbol.FamilyName.Contains("龙骨") || x.Symbol.FamilyName.Contains("型钢"));

            all += structuralFamilyInstances.Sum(x => x.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble());
            all += framingFamilyInstances.Sum(x => x.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble());
            return Math.Round(all, 2);
        }

        /// <summary>
        /// 主变室墙净长度(有体量)-外墙-内墙A-内墙C
        /// </summary>
        /// <returns></returns>
        public double CalWallOtherInterior()
        {
            // Returns the summed length of walls matching the first keyword minus those matching
            // each of the other two. A wall whose Name matches several keywords is counted in each
            // group. Example: 100 − 20 − 10 = 70, returned without rounding.
            var walls = _document.CollectAll<Wall>(BuiltInCategory.OST_Walls);
            var outWalls = walls.Where(x => x.Name.Contains("外墙"));
            var innerWalls1 = walls.Where(x => x.Name.Contains("内墙A"));
            var innerWalls2 = walls.Where(x => x.Name.Contains("内墙C"));
            double wallLength = outWalls.Sum(x => x.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble());
            double innerLength1 = innerWalls1.Sum(x => x.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble());
            double innerLength2 = innerWalls2.Sum(x => x.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble());
            return wallLength - innerLength1 - innerLength2;
        }

        /// <summary>
        /// 窗材料面积
        /// </summary>
        public double CalWindowsArea(List<string> keyWords, List<double> levelElevations)
        {
            // 获取所有窗族实例
            List<FamilyInstance> windowsInstances =
                _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_Windows).ToList();

            // 筛选窗族实例名称中包含指定关键字的窗
            if (keyWords.Count > 0)
            {
                // Each keyword appends its matches in turn. When the keyword list is empty, this
                // block is skipped and every window is kept.
                List<FamilyInstance> selectedWindows = new List<FamilyInstance>();
                // A window whose name matches two keywords is kept once.
                foreach (string keyWord in keyWords)
                {
                    selectedWindows.AddRange(windowsInstances.Where(x => x.Name.Contains(keyWord)).ToList());
                }

                windowsInstances = selectedWindows.Distinct().ToList();
            }

            // 检查窗是否位于指定标高
            if (levelElevations.Count > 0)
            {
                // The elevation of each window's level is compared with every target, after the
                // target is converted by MilliMetersToFeet. A difference under one internal unit
                // counts as a match. Windows without a Level are dropped, and an empty target list
                // keeps all windows.
                List<FamilyInstance> windowsAtLevelElevations = new List<FamilyInstance>();
                foreach (FamilyInstance window in windowsInstances)
                {
                    Level windowLevel = _document.GetElement(window.LevelId) as Level;
                    if (windowLevel != null)
                    {
                        double windowElevation = windowLevel.Elevation;
                        foreach (double targetElevation in levelElevations)
                        {
                            if (Math.Abs(windowElevation - UnitConverter.MilliMetersToFeet(targetElevation)) < 1)
                            {
                                windowsAtLevelElevations.Add(window);
                            }
                        }
                    }
                }

                windowsInstances = windowsAtLevelElevations;
            }

            // Width and height come from the window type, not the instance, so every instance of a
            // type adds the same width × height. The total is not rounded.
            double windowArea = 0;
            foreach (FamilyInstance window in windowsInstances)
            {
                FamilySymbol windowSymbol = window.Symbol;

                double width = windowSymbol.get_Parameter(BuiltInParameter.WINDOW_WIDTH).AsDouble();
                double height = windowSymbol.get_Parameter(BuiltInParameter.WINDOW_HEIGHT).AsDouble();
                var area = width * height;
                windowArea += area;
            }

            return windowArea;
        }


        /// <summary>
        /// 墙下土方量
        /// </summary>
        /// <returns></returns>
        public double CalWallAreaUnderground()
        {
            // Keeps walls whose level elevation is below the negated, converted 3000. Their summed
            // length is multiplied by a fixed height converted from 1800, and the product is
            // rounded to two decimals.
            var underGroundWalls = _document.CollectAll<Wall>(BuiltInCategory.OST_Walls)
                .Where(x => (_document.GetElement(x.LevelId) as Level).Elevation <
                            -UnitConverter.MilliMetersToFeet(3000));
            double length = underGroundWalls.Sum(x => x.get_Parameter(BuiltInParameter.CURVE_ELEM_LENGTH).AsDouble());
            var height = UnitConverter.MilliMetersToFeet(1800);
            var area = length * height;
            return Math.Round(area, 2);
        }


        /// <summary>
        /// 屋盖楼板面积(有体量)
        /// </summary>
        /// <returns>屋盖楼板面积值</returns>
        public double CalAssemblyFloor()
        {
            // Floors count only when their level elevation lies within one internal unit of the
            // fixed value. Every extrusion roof's computed area is then added regardless of its
            // level.
            var floors = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors);
            var floorUp = 0.0;
            foreach (var floor in floors)
            {
                var level = _document.GetElement(floor.LevelId) as Level;
                var elevation = level.Elevation;
                if (Math.Abs(elevation - 15.74803149606299) < 1)
                {
                    floorUp += floor.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
                }
            }

            var roofSections = _document.CollectAll<ExtrusionRoof>(BuiltInCategory.OST_Roofs);
            var roofSection = roofSections.Sum(x => x.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble());

            return floorUp + roofSection;
        }


        /// <summary>
        /// 设备平台面积(墙上有孔洞设备计算孔洞)
        /// </summary>
        public double CalWindowPlatformArea()
        {
            // For each window hosted by a wall, adds the host wall's thickness times the window
            // type's height; windows with any other host, or none, add nothing. Example: a 0.8 ft
            // wall and a 5 ft window add 4.
            var windows = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_Windows);
            var windowsArea = 0.0;
            foreach (var window in windows)
            {
                var host = window.Host as Wall;
                if (host != null)
                {
                    var width = host.Width;
                    var height = window.Symbol.get_Parameter(BuiltInParameter.WINDOW_HEIGHT).AsDouble();
                    windowsArea += width * height;
                }
            }

            return windowsArea;
        }

        /// <summary>
        /// 散水面积
        /// </summary>
        /// <returns></returns>
        public double CalWallSweepArea()
        {
            // Each sweep adds its computed perimeter times a width parameter read by name from the
            // sweep's profile family symbol.
            var wallSweeps = _document.CollectAll<WallSweep>(BuiltInCategory.OST_Sweeps);
            var totalArea = 0.0;
            foreach (var wallSweep in wallSweeps)
            {
                var length = wallSweep.get_Parameter(BuiltInParameter.HOST_PERIMETER_COMPUTED).AsDouble();
                var profileId = wallSweep.GetWallSweepInfo().ProfileId;
                var profile = _document.GetElement(profileId) as FamilySymbol;
                var width = profile.LookupParameter("散水宽").AsDouble();

                totalArea += length * width;
            }

            return totalArea;
        }


        /// <summary>
        /// ⾬蓬1外侧混凝疑⼟⽴⾯⾯积单个
        /// </summary>
        public double CalCanopy1()
        {
            // Sums the computed area parameter of generic model instances whose family name
            // contains the keyword, without rounding.
            var canopies = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_GenericModel)
                .Where(x => x.Symbol.FamilyName.Contains("混凝土"));

            return canopies.Sum(x => x.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble());
        }

        /// <summary>
        /// ⾬蓬1钢制檐⼝
        /// </summary>
        public double CalCanopy2()
        {
            // Same summation as CalCanopy1, with a different family-name keyword.
            var canopies = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_GenericModel)
                .Where(x => x.Symbol.FamilyName.Contains("钢雨棚"));


            return canopies.Sum(x => x.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble());
        }



        /// <summary>
        /// 吸⾳结构
        /// </summary>
        public double Cal吸音结构()
        {
            // Collects room instances whose name contains the keyword. Their total perimeter is
            // multiplied by a fixed height converted from 10650 by MilliMetersToFeet.
            var rooms = new FilteredElementCollector(_document)
                .OfCategory(BuiltInCategory.OST_Rooms)
                .OfClass(typeof(SpatialElement))
                .Where(x => x.get_Parameter(BuiltInParameter.ROOM_NAME).AsString().Contains("主变室")).ToList();

            var totalPerimeter = rooms.Sum(x => x.get_Parameter(BuiltInParameter.ROOM_PERIMETER).AsDouble());

            var height = UnitConverter.MilliMetersToFeet(10650);
            return totalPerimeter * height;
        }

        /// <summary>
        /// 土建三防(墙体外包面积)
        /// </summary>
        public double CalculateConstructorArea()
        {
            var walls = _document.CollectAll<Wall>(BuiltInCategory.OST_Walls);
            // With no walls, walls[0] and Max/Min would throw, so zero is returned first.
            if (walls.Count < 1)
                return 0;
            // Builds a rectangle from the start point of every wall's location curve and pads each
            // side by the first wall's thickness. Example: start X from 0 to 30, Y from 0 to 20,
            // thickness 1 gives 31 × 21 = 651. CalculateDiscardEarth reuses this result.
            double padding = walls[0].Width;
            double maxX = walls.Max(x => (((LocationCurve)x.Location).Curve).GetEndPoint(0).X);

            double minX = walls.Min(x => (((LocationCurve)x.Location).Curve).GetEndPoint(0).X);
            double maxY = walls.Max(x => (((LocationCurve)x.Location).Curve).GetEndPoint(0).Y);
            double minY = walls.Min(x => (((LocationCurve)x.Location).Curve).GetEndPoint(0).Y);
            var area = (maxX - minX + padding) * (maxY - minY + padding);
            return Math.Round(area, 2);
        }

        /// <summary>
        /// 钢柱用量
        /// </summary>
        public double CalSteelColumnVolumn()
        {
            // Sums the computed volume of structural column instances whose family name contains
            // the keyword, without rounding.
            var structuralFamilyInstances
                = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralColumns)
                    .Where(x => x.Symbol.FamilyName.Contains("钢"));


            var volume = structuralFamilyInstances.Sum(x => x.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble());
            return volume;
        }

        /// <summary>
        /// 钢梁用量
        /// </summary>
        public double CalSteelBeamVolumn()
        {
            // Same as CalSteelColumnVolumn, applied to structural framing instances.
            var structuralFamilyInstances
                = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralFraming)
                    .Where(x => x.Symbol.FamilyName.Contains("钢"));


            var volume = structuralFamilyInstances.Sum(x => x.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble());
            return volume;
        }

        /// <summary>
        ///  基础模板面积
        /// </summary>
        /// <returns></returns>
        public double CalFoundationTemplate()
        {
            // Only the first floor whose Name contains the keyword is measured; when there is
            // none, 0 is returned.
            Floor floorTarget = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors)
                .FirstOrDefault(x => x.Name.Contains("筏板"));
            if (floorTarget == null)
            {
                return 0;
            }
            else
            {
                double aggregate = 0;
                // Keeps the six largest faces, then drops those whose normal at UV (0,0) points
                // straight up or down. For a 40 × 30 × 2 slab, the sides left give 2·80 + 2·60 =
                // 280.
                var faces = GetSixFaces(GetFaces(floorTarget));
                faces = faces.Where(x =>
                    !x.ComputeNormal(new UV()).IsAlmostEqualTo(new XYZ(0, 0, 1))
                    && !x.ComputeNormal(new UV()).IsAlmostEqualTo(new XYZ(0, 0, -1))).ToList();
                aggregate = faces.Sum(x => x.Area);
                return aggregate;
            }
        }

        private List<Face> GetSixFaces(List<Face> faces)
        {
            // Sorts faces by area, largest first, and copies up to six. With fewer than six faces
            // the indexer throws, and the catch returns whatever was copied before that.
            faces = faces.OrderByDescending(x => x.Area).ToList();
            List<Face> topSixFaces = new List<Face>();
            try
            {
                for (int i = 0; i < 6; i++)
                {
                    topSixFaces.Add(faces[i]);
                }
            }
            catch
            {
                // ignored
            }

            return topSixFaces;
        }

        private List<Face> GetFaces(Element element)
        {
            List<Face> solidFaces = new List<Face>();
            // Uses default Options and reads only top-level Solid objects with positive volume.
            // Other geometry objects, including GeometryInstance, are not expanded.
            GeometryElement geometry = element.get_Geometry(new Options());
            foreach (GeometryObject geom in geometry)
            {
                Solid solid = geom as Solid;
                if (solid != null && solid.Volume > 0)
                {
                    foreach (Face face in solid.Faces)
                    {
                        solidFaces.Add(face);
                    }
                }
            }

            return solidFaces;
        }

        /// <summary>
        /// 柱模板面积
        /// </summary>
        /// <returns></returns>
        public double CalColumnTemplate()
        {
            // Selects concrete-keyword columns by family name. Each column is then classed as
            // corner, edge or interior by IsCornerColumn and IsEdgeColumn, which compute the
            // extremes of the location points themselves.
            var columns = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralColumns)
                .Where(x => x.Symbol.FamilyName.Contains("混凝土")).ToList();

            // Returning early keeps Max and Min from running on an empty sequence.
            if (columns.Count < 1)
            {
                return 0;
            }

            double maxX = columns.Max(x => ((LocationPoint)x.Location).Point.X);

            double minX = columns.Min(x => ((LocationPoint)x.Location).Point.X);
            double maxY = columns.Max(x => ((LocationPoint)x.Location).Point.Y);
            double minY = columns.Min(x => ((LocationPoint)x.Location).Point.Y);
            double columnArea = 0;
            foreach (FamilyInstance column in columns)
            {
                var point = ((LocationPoint)column.Location).Point;
                var x = point.X;
                var y = point.Y;
                // The column height from the GetHeight extension sizes the strip removed for every
                // wall touching a face: wall width × height.
                var height = column.GetHeight();
                var solid = ElementSolid.GetElementSolid(column);
                // A corner column sits at both an extreme X and an extreme Y, an edge column at
                // only one extreme, and all other columns are interior.
                if (IsCornerColumn(column, columns))
                {
                    foreach (var face in solid.Faces)
                    {
                        var planarFace = face as PlanarFace;
                        // Only planar side faces are measured; top, bottom and curved faces are
                        // skipped in all three branches.
                        if (planarFace == null || planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, 1)) || planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                        {
                            continue;
                        }

                        // A face that walls touch counts once, less each wall's width times the
                        // column height. A face with no neighbouring wall adds nothing in this
                        // branch, and curved faces are skipped.
                        var filter = planarFace.GetNeighbors(_document).Excluding(new List<ElementId> { column.Id });
                        var elements = filter.ToElements();
                        // Example: a 12 sq ft face touched by one wall 0.6 ft wide, with a column
                        // height of 10, adds 12 − 6 = 6.
                        if (elements.Any(e => e is Wall))
                        {
                            columnArea += planarFace.Area;
                        }
                        foreach (var element in elements)
                        {
                            var wall = element as Wall;
                            if (wall != null)
                            {
                                columnArea -= wall.Width * height;
                            }
                        }
                    }
                }
                else if (IsEdgeColumn(column, columns))
                {
                    PlanarFace freeFace = null;
                    foreach (var face in solid.Faces)
                    {
                        var planarFace = face as PlanarFace;
                        if (planarFace == null || planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, 1)) || planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                        {
                            continue;
                        }

                        var filter = planarFace.GetNeighbors(_document).Excluding(new List<ElementId> { column.Id });
                        var elements = filter.ToElements();
                        // Only the first untouched face is recorded; later untouched faces in this
                        // branch add nothing.
                        if (elements.Count == 0 && freeFace == null)
                        {
                            freeFace = planarFace;
                        }
                        if (elements.Any(e => e is Wall))
                        {
                            columnArea += planarFace.Area;
                        }
                        foreach (var element in elements)
                        {
                            var wall = element as Wall;
                            if (wall != null)
                            {
                                columnArea -= wall.Width * height;
                            }
                        }
                    }

                    // On top of the wall-adjusted faces, an edge column also adds the full area of
                    // its first flat side face that no element touches.
                    columnArea += freeFace?.Area ?? 0;
                }
                else
                {
                    foreach (Face face in solid.Faces)
                    {
                        var planarFace = face as PlanarFace;
                        if (planarFace == null)
                        {
                            continue;
                        }

                        if (planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, 1)) ||
                            planarFace.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, -1)))
                        {
                            continue;
                        }

                        var filter = planarFace.GetNeighbors(_document).Excluding(new List<ElementId> { column.Id });
                        // An exception while reading neighbours or walls for one face is
                        // swallowed. Any amount already added for that face stays, and the loop
                        // continues with the next face.
                        try
                        {
                            var elements = filter.ToElements();
                            // An interior face with no neighbouring element counts in full. A face
                            // that walls touch counts once, less each wall's width times the column
                            // height, and neighbours that are not walls add nothing.
                            if (elements.Count == 0)
                            {
                                columnArea += planarFace.Area;
                            }
                            else
                            {
                                if (elements.Any(e => e is Wall))
                                {
                                    columnArea += planarFace.Area;
                                }
                                foreach (var element in elements)
                                {
                                    var wall = element as Wall;
                                    if (wall != null)
                                    {
                                        columnArea -= wall.Width * height;
                                    }
                                }
                            }
                        }
                        catch (Exception)
                        {
                            // ignored
                        }
                    }
                }
            }

            return columnArea;
        }

        /// <summary>
        /// Recomputes the set's extremes on every call. A column is a corner when it lies within
        /// 0.01 of both an extreme X and an extreme Y, so with a single column that column is a
        /// corner.
        /// </summary>
        private bool IsCornerColumn(FamilyInstance column, List<FamilyInstance> columns)
        {
            double maxX = columns.Max(c => ((LocationPoint)c.Location).Point.X);

            double minX = columns.Min(c => ((LocationPoint)c.Location).Point.X);
            double maxY = columns.Max(c => ((LocationPoint)c.Location).Point.Y);
            double minY = columns.Min(c => ((LocationPoint)c.Location).Point.Y);

            var point = ((LocationPoint)column.Location).Point;
            var x = point.X;
            var y = point.Y;
            bool isCorner = false;
            if (Math.Abs(x - maxX) < 0.01 && Math.Abs(y - maxY) < 0.01
                                          || Math.Abs(x - maxX) < 0.01 && Math.Abs(y - minY) < 0.01
                                          || Math.Abs(x - minX) < 0.01 && Math.Abs(y - minY) < 0.01
                                          || Math.Abs(x - minX) < 0.01 && Math.Abs(y - maxY) < 0.01
               )
            {
                isCorner = true;
            }

            return isCorner;
        }

        /// <summary>
        /// A column is an edge column when it lies within 0.01 of any one extreme but is not a
        /// corner. On a 3 × 3 grid of X and Y values {0, 10, 20}, (0,0) is a corner, (10,0) an edge
        /// and (10,10) interior.
        /// </summary>
        private bool IsEdgeColumn(FamilyInstance column, List<FamilyInstance> columns)
        {
            double maxX = columns.Max(c => ((LocationPoint)c.Location).Point.X);

            double minX = columns.Min(c => ((LocationPoint)c.Location).Point.X);
            double maxY = columns.Max(c => ((LocationPoint)c.Location).Point.Y);
            double minY = columns.Min(c => ((LocationPoint)c.Location).Point.Y);
            var point = ((LocationPoint)column.Location).Point;
            var x = point.X;
            var y = point.Y;
            bool isCorner = false;
            if (
                Math.Abs(x - maxX) < 0.01
                || Math.Abs(x - minX) < 0.01
                || Math.Abs(y - maxY) < 0.01
                || Math.Abs(y - minY) < 0.01
            )
            {
                if (!IsCornerColumn(column, columns))
                {
                    isCorner = true;
                }
            }

            return isCorner;
        }

        /// <summary>
        /// 梁模板面积
        /// </summary>
        /// <returns></returns>
        public double CalBeamTemplate()
        {
            // For each concrete-keyword beam, sums the area of the faces returned by
            // GetFacesFromSolid that pass the normal filter below.
            var beams = _document.CollectAll<FamilyInstance>(BuiltInCategory.OST_StructuralFraming)
                .Where(x => x.Symbol.FamilyName.Contains("混凝土")).ToList();
            double area = 0;
            foreach (var beam in beams)
            {
                var curve = ((LocationCurve)beam.Location).Curve;
                // With normalized parameters, 0 and 1 are the curve's start and end, so dir and
                // endDir are the unit axis directions at the two ends.
                var dir = curve.ComputeDerivatives(0, true).BasisX.Normalize();
                var endDir = curve.ComputeDerivatives(1, true).BasisX.Normalize();
                Solid solid = ElementSolid.GetElementSolid(beam);
                // Keeps faces that do not face straight down and whose normal is not parallel to
                // the beam axis at either end, so the bottom face and both end faces are left out
                // while the sides and top count, for a straight beam and for one on an arc.
                var faces = solid.GetFacesFromSolid().Where(x => !x.FaceNormal.IsAlmostEqualTo(new XYZ(0, 0, -1))).Where(x => x.FaceNormal.CrossProduct(dir).GetLength()>0.001 && x.FaceNormal.CrossProduct(endDir).GetLength()>0.001)
                    .ToList();
                faces.ForEach(x => area+=x.Area);
            }
            return area;
        }


        /// <summary>
        /// 土方开挖
        /// </summary>
        public double CalculateEarthExcavation()
        {
            // Volume is (fixed top elevation − cushion bottom) × cushion area. A zero area returns
            // before GetCushionBottomElevation, which reads that same floor.
            double elevationTop = GetTopographySurfaceElevation();
            double cushionArea = GetCushionArea();
            if (cushionArea == 0)
            {
                return 0;
            }

            double elevationBottom = GetCushionBottomElevation();
            // Rounding happens in cubic meters before converting back. For example, 500 ft³
            // becomes 14.1584 m³, which rounds to 14.16 m³ and returns about 500.06 ft³.
            var soilVolume = Math.Round(((elevationTop - elevationBottom) * cushionArea).CubicFeetToCubicMeters(), 2);
            var soilVolumeCubicFeet =
                UnitUtils.Convert(soilVolume, DisplayUnitType.DUT_CUBIC_METERS, DisplayUnitType.DUT_CUBIC_FEET);
            return soilVolumeCubicFeet;
        }

        private double GetTopographySurfaceElevation()
        {
            return -UnitConverter.MilliMetersToFeet(1500);
        }

        private double GetCushionArea()
        {
            // Uses the same FirstOrDefault keyword as GetCushionBottomElevation, so both read the
            // same floor.
            Floor floor = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors)
                .FirstOrDefault(x => x.Name.Contains("垫层"));
            if (floor == null)
            {
                return 0;
            }

            return floor.get_Parameter(BuiltInParameter.HOST_AREA_COMPUTED).AsDouble();
        }

        private double GetCushionBottomElevation()
        {
            Floor floor = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors)
                .FirstOrDefault(x => x.Name.Contains("垫层"));
            double elevationBottom = floor.GetBottomElevation();
            return elevationBottom;
        }


        /// <summary>
        /// 弃土量
        /// </summary>
        public double CalculateDiscardEarth()
        {
            // Returns 0 unless both keyword floors exist. Otherwise it adds their volumes and the
            // volume of CalculateConstructorArea × depth, all in cubic meters, rounds the sum and
            // converts it back to cubic feet.
            Floor floor1 = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors)
                .FirstOrDefault(x => x.Name.Contains("垫层"));
            Floor floor2 = _document.CollectAll<Floor>(BuiltInCategory.OST_Floors)
                .FirstOrDefault(x => x.Name.Contains("基础"));

            double volume1 = 0;
            double volume2 = 0;
            if (floor1 != null)
            {
                volume1 = floor1.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble()
                    .CubicFeetToCubicMeters();
            }
            else
            {
                return 0;
            }

            if (floor2 != null)
            {
                volume2 = floor2.get_Parameter(BuiltInParameter.HOST_VOLUME_COMPUTED).AsDouble()
                    .CubicFeetToCubicMeters();
            }
            else
            {
                return 0;
            }

            var minZ = -UnitConverter.MilliMetersToFeet(1500);
            var maxZ = -UnitConverter.MilliMetersToFeet(3300);
            // minZ − maxZ is the converted 3300 minus the converted 1500, a positive depth in
            // feet. Multiplying it by the padded wall rectangle area gives cubic feet before the
            // conversion.
            var otherVolume = (CalculateConstructorArea() * (minZ - maxZ)).CubicFeetToCubicMeters();
            var discardEarth = Math.Round(volume1 + volume2 + otherVolume, 2);
            var discardEarthCubicFeet =
                UnitUtils.Convert(discardEarth, DisplayUnitType.DUT_CUBIC_METERS, DisplayUnitType.DUT_CUBIC_FEET);
            return discardEarthCubicFeet;
        }

        /// <summary>
        /// 回填土
        /// </summary>
        public double CalculateBackfillEarth()
        {
            // Both calls query the model again, and either may return 0 when its floors are
            // missing, so the difference can be negative when the discard exceeds the excavation.
            double excavationVolume = CalculateEarthExcavation();
            double discardEarth = CalculateDiscardEarth();
            var fillVolume =
                excavationVolume - discardEarth;
            return fillVolume;
        }
    }
}
