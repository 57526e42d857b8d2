// Replacement for Caliburn.Micro's WPF WindowManager (NuGet serves only Caliburn.Micro.Core):
// shows a view model's view, found by name, with its buttons bound by name to its methods.
using System;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace Caliburn.Micro
{
    public class WindowManager
    {
        /// <summary>
        /// Shows the view model's view as a dialog. The view is the type named like the view model
        /// with "ViewModel" read as "View" (QCUI.ViewModels.XViewModel: QCUI.Views.XView).
        /// </summary>
        public Task<bool?> ShowDialogAsync(object rootModel)
        {
            var modelType = rootModel.GetType();
            var viewName = modelType.FullName.Replace("ViewModel", "View");
            var window = (Window)Activator.CreateInstance(modelType.Assembly.GetType(viewName, true));
            window.DataContext = rootModel;
            Bind(window, rootModel);
            return Task.FromResult(window.ShowDialog());
        }

        /// <summary>
        /// Each named button calls the model's method of that name; a Can... property of the model
        /// enables the button and follows the model's change notices.
        /// </summary>
        private static void Bind(DependencyObject element, object model)
        {
            foreach (var child in LogicalTreeHelper.GetChildren(element).OfType<DependencyObject>())
            {
                if (child is Button button && model.GetType().GetMethod(button.Name, Type.EmptyTypes) is var method && method != null)
                {
                    button.Click += (sender, e) => method.Invoke(model, null);
                    var guard = model.GetType().GetProperty("Can" + button.Name);
                    if (guard != null)
                    {
                        button.IsEnabled = (bool)guard.GetValue(model);
                        if (model is INotifyPropertyChanged notifier)
                            notifier.PropertyChanged += (sender, e) =>
                            {
                                if (e.PropertyName == guard.Name)
                                    button.IsEnabled = (bool)guard.GetValue(model);
                            };
                    }
                }
                Bind(child, model);
            }
        }
    }
}
