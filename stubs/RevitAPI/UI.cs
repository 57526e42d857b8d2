// Plain stand-in for the Revit API's external command interfaces (Autodesk.Revit.UI and
// Autodesk.Revit.Attributes): Revit hands an IExternalCommand the active document.
using System;
using Autodesk.Revit.DB;

namespace Autodesk.Revit.UI
{
    public enum Result
    {
        Failed = -1,
        Succeeded = 0,
        Cancelled = 1
    }

    public interface IExternalCommand
    {
        Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements);
    }

    public class UIDocument
    {
        /// <summary>
        /// Settable in this stub, unlike Revit, where UIDocument.Document and
        /// UIApplication.ActiveUIDocument are read-only.
        /// </summary>
        public Document Document { get; set; }
    }

    public class UIApplication
    {
        public UIDocument ActiveUIDocument { get; set; }
    }

    public class ExternalCommandData
    {
        public UIApplication Application { get; set; }
    }
}

namespace Autodesk.Revit.Attributes
{
    public enum TransactionMode
    {
        Manual,
        ReadOnly
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class TransactionAttribute : Attribute
    {
        public TransactionAttribute(TransactionMode mode)
        {
            Mode = mode;
        }

        public TransactionMode Mode { get; }
    }
}
