using System.Windows;
using System.Windows.Controls;


namespace UniversalMapper_05 {
    /// <summary>
    /// Interaction logic for Window4.xaml
    /// </summary>
    public partial class Window4 : System.Windows.Window {

        /// <summary>
        /// The window's constructor only loads the markup, which declares an empty grid.
        /// </summary>
        public Window4() {
            this.InitializeComponent();
        }
    }
}
