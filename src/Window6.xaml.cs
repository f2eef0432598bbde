namespace UniversalMapper_05
{
    using System;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using UniversalMapper_05;

    public partial class Window6 : Window
    {
        public Window6()
        {
            this.InitializeComponent();
        }


        private void openLocal(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            // Only pre-fills the name; the user can pick any xml file.
            dlg.FileName = "localcodes"; /* it's the most likely name*/
            dlg.DefaultExt = ".xml"; /* Required file extension */
            dlg.Filter = "xml documents (.xml)|*.xml"; /* Optional file extensions */

            /* Show open file dialog box */
            Nullable<bool> result = dlg.ShowDialog();

            /* Process open file dialog box results */
            // On cancel the text box keeps its previous path.
            if (result == true)
            {
                /* Open document */
                textBox1.Text = dlg.FileName;
            }
        }

        private void openStandard(object sender, RoutedEventArgs e)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = "Standard"; /* it's the most likely name*/
            dlg.DefaultExt = ".xml"; /* Required file extension */
            dlg.Filter = "xml documents (.xml)|*.xml"; /* Optional file extensions */

            /* Show open file dialog box */
            Nullable<bool> result = dlg.ShowDialog();

            /* Process open file dialog box results */
            if (result == true)
            {
                /* Open document */
                textBox2.Text = dlg.FileName;
            }
        }

        /// <summary>
        /// Copies whatever the text boxes hold into the shared App.Sources, even empty text. Then
        /// it closes the window.
        /// </summary>
        private void closeWin(object sender, RoutedEventArgs e)
        {
            // The cast holds because Main creates App as the application object.
            App currentObj = (App)Application.Current;
            currentObj.Sources.Unmappedvaluedb = textBox1.Text;
            currentObj.Sources.Standarddb = textBox2.Text;

            this.Close();
        }
    }
}
