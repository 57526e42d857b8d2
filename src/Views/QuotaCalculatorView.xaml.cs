/*
 * Code-behind for the quota window, which only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace QCUI.Views
{
    /// <summary>
    /// QuotaCalculatorView.xaml 的交互逻辑
    /// </summary>
    public partial class QuotaCalculatorView : Window
    {
        public QuotaCalculatorView()
        {
            InitializeComponent();
        }
    }
}
