/*
 * Handlers fill two text boxes with paths from AccessFiles.LoadFile, one called with
 * "localCodes"/"xml" and one with "localvalues"/"mdb", then create a table in that database from
 * the XML file.
 */
using System.Windows;

namespace UniversalMapper_05 {
    /// <summary>
    /// Interaction logic for Window8.xaml
    /// </summary>
    public partial class Window8 : System.Windows.Window {

        public Window8() {
            this.InitializeComponent();
        }

        private void openLocalTarget(object sender, RoutedEventArgs e) {
            AccessFiles openFile = new AccessFiles();
            string lclcodes = openFile.LoadFile("localCodes","xml");
            textBox11.Text = lclcodes;
        }

        private void openAccessTarget(object sender, RoutedEventArgs e) {
            AccessFiles openFile = new AccessFiles();
            string valuesdb = openFile.LoadFile("localvalues","mdb");
            textBox12.Text = valuesdb;
        }

        private void createAccessTarget(object sender, RoutedEventArgs e) {
            AccessFiles createFile = new AccessFiles();
            string lclxmlfile = textBox11.Text;
            string localdbfile = textBox12.Text;
            string localdbtablename = textBox13.Text;
            // The paths and table name are read from the boxes at click time, and "Table" is the
            // table name ExportXML2 in Window3 gives its XML export.
            createFile.CreateTable(localdbfile, lclxmlfile, "Table", localdbtablename);
        }
    }
}
