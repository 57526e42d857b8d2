using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Caliburn.Micro;
using QCUI.ViewModels;

namespace QCUI.Commands
{
    /// <summary>
    /// Opens the quantity screen on the active document.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    public class QuantityCalculatorCommand : IExternalCommand
    {
        /// <summary>
        /// Revit runs this command in read-only transaction mode, so the screen can read the active
        /// document but cannot change it.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new WindowManager().ShowDialogAsync(new QuantityCalculatorViewModel(commandData.Application.ActiveUIDocument.Document));
            return Result.Succeeded;
        }
    }

    /// <summary>
    /// Opens the quota screen on the active document.
    /// </summary>
    [Transaction(TransactionMode.ReadOnly)]
    public class QuotaCalculatorCommand : IExternalCommand
    {
        /// <summary>
        /// The same as the quantity command, but it opens the quota screen.
        /// </summary>
        public Result Execute(ExternalCommandData commandData, ref string message, ElementSet elements)
        {
            new WindowManager().ShowDialogAsync(new QuotaCalculatorViewModel(commandData.Application.ActiveUIDocument.Document));
            return Result.Succeeded;
        }
    }
}
