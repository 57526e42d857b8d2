/*
 * Measures each quantity item against a Revit model and writes the rounded result into that item's
 * Quantity. Calculate walks the item list and picks one of two paths per item: a named method on
 * SpecifiedMethod, found and invoked by reflection, or a sum of one built-in parameter over
 * elements of a Revit class resolved from the item's ClassName. The parameter path runs through
 * CalculateViaParameter, which uses CollectElems to gather elements by class, category, keywords
 * and level. Both paths end in ConvertResult, which converts the value to the item's unit and
 * rounds it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Caliburn.Micro;
using QCUI.Models;
using RevitTools.ExtensionMethods;

namespace QCUI.Services
{
    public class Calculator
    {
        private Document _document;
        private BindableCollection<QuantityItemDisplayModel> _quantityItems;
        private BindableCollection<QuotaItemDisplayModel> _quotaItems;
        private Assembly _assembly;

        /// <summary>
        /// The document argument is stored, but measurement reads each item's own RvtDocument.
        /// </summary>
        public Calculator(Document document, BindableCollection<QuantityItemDisplayModel> quantityItems)
        {
            _document = document;
            _quantityItems = quantityItems;
            // ClassName values from the item data are resolved as types in the Revit API assembly.
            _assembly= typeof(Document).Assembly;
        }

        public Calculator(Document document, BindableCollection<QuotaItemDisplayModel> quotaItems, BindableCollection<QuantityItemDisplayModel> quantityItems)
        {
            _document = document;
            _quantityItems = quantityItems;
            _quotaItems = quotaItems;
            _assembly = typeof(Document).Assembly;
        }

        public void Calculate()
        {
            // Type.GetType with a namespace-qualified name and no assembly name searches only the
            // calling assembly and mscorlib, so SpecifiedMethod must be defined in this assembly.
            var specifiedMethodTypeName = "QCUI.Services.SpecifiedMethod";
            Type calc = Type.GetType(specifiedMethodTypeName);

            // An exception from an item leaves that item's Quantity unchanged. The other items are
            // still measured, and then the exceptions are passed on to the caller together.
            var failures = new List<Exception>();
            foreach (QuantityItemDisplayModel quantityItem in _quantityItems)
            {
                try
                {
                    // Items with no positive ItemTypeId that name a SpecifiedMethod are measured
                    // by that method; all other items fall to the ClassName path.
                    if (quantityItem.ItemTypeId <= 0 && quantityItem.SpecifiedMethod != null)
                    {
                        // The method is looked up by its exact name, and a new instance is created
                        // for each item from the item's RvtDocument, so the type needs a public
                        // constructor that takes that document.
                        MethodInfo mi = calc.GetMethod(quantityItem.SpecifiedMethod);
                        object calculator = Activator.CreateInstance(calc, quantityItem.RvtDocument);

                        // When either list has entries, the method is called with both lists and
                        // must take exactly those two parameters; otherwise it is called with no
                        // arguments.
                        if (quantityItem.ModelKeyWords.Count > 0 || quantityItem.Levels.Count > 0)
                        {
                            object[] parameters = new object[]
                            {
                                quantityItem.ModelKeyWords,
                                quantityItem.Levels
                            };
                            object q = mi.Invoke(calculator, parameters);
                            quantityItem.Quantity = ConvertResult(Convert.ToDouble(q), quantityItem.MeasureUnit);
                        }
                        else if (quantityItem.ModelKeyWords.Count == 0 || quantityItem.Levels.Count == 0)
                        {
                            object q = mi.Invoke(calculator, null);
                            quantityItem.Quantity = ConvertResult(Convert.ToDouble(q), quantityItem.MeasureUnit);
                        }
                    }
                    else if (quantityItem.ClassName != "")
                    {
                        // The name is tried first under Autodesk.Revit.DB and then under
                        // Autodesk.Revit.DB.Architecture; if neither resolves, the item keeps its
                        // previous Quantity and no failure is recorded.
                        string classNamePrefix = "Autodesk.Revit.DB.";
                        string classname = classNamePrefix + quantityItem.ClassName;
                        Type type = _assembly.GetType(classname);

                        if (type != null)
                        {
                            quantityItem.Quantity = CalculateViaParameter(quantityItem.RvtDocument, quantityItem.CategoryId,
                                type, quantityItem.BuiltInParameter, quantityItem.ModelKeyWords, quantityItem.MeasureUnit,quantityItem.Levels);
                        }
                        else
                        {
                            classNamePrefix = "Autodesk.Revit.DB.Architecture.";
                            classname = classNamePrefix + quantityItem.ClassName;
                            type = _assembly.GetType(classname);
                            if (type != null)
                            {
                                quantityItem.Quantity = CalculateViaParameter(quantityItem.RvtDocument, quantityItem.CategoryId,
                                    type, quantityItem.BuiltInParameter, quantityItem.ModelKeyWords, quantityItem.MeasureUnit,quantityItem.Levels);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    failures.Add(e);
                }
            }
            if (failures.Count > 0)
                throw new AggregateException(failures);
        }

        /// <summary>
        /// A null parameter name or document skips collection, so the result is 0. A name that is
        /// not a BuiltInParameter member makes Enum.Parse throw, and Calculate records that as the
        /// item's failure.
        /// </summary>
        private double CalculateViaParameter(Document document, int ofCategoryid, Type classType, string builtInParameterStr, List<string> modelKeyWords, string unitStr,List<double> levelFilter)
        {
            double? result = 0;
            if (builtInParameterStr != null && document != null)
            {
                // 转换参数名
                BuiltInParameter builtInParameter = (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), builtInParameterStr);
                // 获取指定条件过滤后的类别集合
                var elems = CollectElems(document, ofCategoryid,classType,modelKeyWords,levelFilter);

                // Elements that lack the parameter yield null, and Sum over nullable doubles skips
                // those; for example, the values 2.5, null and 4.0 sum to 6.5.
                if (elems.Count > 0)
                {
                    // 获取类别指定参数的总和
                    result = elems.Sum(x => x.get_Parameter(builtInParameter)?.AsDouble());
                }
            }

            // 按照单位转换构件的量
            return ConvertResult(result, unitStr);
        }

        /// <summary>
        /// For structural framing, keywords are ignored and every element must be a FamilyInstance.
        /// </summary>
        private List<Element> CollectElems(Document document, int ofCategoryid, Type classType, List<string> keyWords,List<double> levelFilter)
        {
            
            // 收集构建
            var collector = new FilteredElementCollector(document);
            var cateId=new ElementId(ofCategoryid);
            // Elements must match both the class and the category, e.g. FamilyInstance elements of
            // the structural framing category.
            var elems = collector.OfClass(classType).OfCategoryId(cateId).ToList();
            
            // 对结构框架等特定类型过滤
            if (ofCategoryid==(int)BuiltInCategory.OST_StructuralFraming)
            {
                //只统计截面多边形为4边的结构框架
                elems = elems.Where(x => (x as FamilyInstance).GetSweptProfile().GetSweptProfile().Curves.Size==4).ToList();
            }
            // 根据关键字过滤构建
            else if (keyWords?.Count>0)
            {
                // An element matching several keywords is kept once.
                var filterElems = new List<Element>();
                foreach (var keyWord in keyWords)
                {
                    // String.Contains is an ordinal, case-sensitive substring test, so a keyword
                    // must match the element name's exact casing.
                    filterElems.AddRange(elems.Where(x => x.Name.Contains(keyWord)).ToList());
                }
                elems = filterElems.Distinct().ToList();
            }

            // With any level values given, elements whose LevelId does not resolve to a Level are
            // dropped. An element is kept when its level Elevation is within 1 of a filter value
            // converted with MilliMetersToFeet.
            if (levelFilter.Count > 0)
            {
                List<Element> levelFilterElems=new List<Element>();
                foreach (var elem in elems)
                {
                    var level = document.GetElement(elem.LevelId) as Level;
                    if (level != null)
                    {
                        var levelElevation = level.Elevation;
                        foreach (var filter in levelFilter)
                        {
                            if(Math.Abs(levelElevation-filter.MilliMetersToFeet())<1)
                                levelFilterElems.Add(elem);
                        }
                    }
                }
                return levelFilterElems;
            }
           
            return elems;
        }
        

        /// <summary>
        /// Handles the unit codes m, m2 and m3, plus t, which treats the value as a volume and
        /// multiplies the cubic meters by 7.85; a value that converts to 2 m3 gives 15.7. Any other
        /// unit, including null, returns 0, and a null target counts as 0. The result is rounded to
        /// two decimals, so 15.7036 becomes 15.7.
        /// </summary>
        private double ConvertResult(double? target, string unitStr)
        {
            double result = 0;
            if (unitStr == "m")
            {
                result = Convert.ToDouble(target).FeetToMeters();
            }
            else if (unitStr == "m2")
            {
                result = Convert.ToDouble(target).SquareFeetToSquareMeters();
            }
            else if (unitStr == "m3")
            {
                result = Convert.ToDouble(target).CubicFeetToCubicMeters();
            }else if (unitStr=="t")
            {
                result = Convert.ToDouble(target).CubicFeetToCubicMeters()*7.85;
            }
            return Math.Round(result, 2);
        }
    }
}
