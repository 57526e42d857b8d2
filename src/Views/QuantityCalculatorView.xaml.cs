/*
 * Code-behind for the quantity calculator window, which only loads its XAML layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace QCUI.Views
{
    /// <summary>
    /// QuantityCalculatorView.xaml 的交互逻辑
    /// </summary>
    public partial class QuantityCalculatorView : Window
    {
        public QuantityCalculatorView()
        {
            InitializeComponent();
        }
    }
}
