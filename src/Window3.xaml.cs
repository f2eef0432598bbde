using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Xml;

namespace UniversalMapper_05 {
    /// <summary>
    /// Interaction logic for Window3.xaml
    /// </summary>
    public partial class Window3 : System.Windows.Window {
        #region constructors

        public Window3() {
            this.InitializeComponent();
        }
        #endregion
        #region DB2 to XML codes properties
        /// <summary>
        /// Open Access Datafile containing the codesets
        /// </summary>

        private void OpenAccess2(object sender, RoutedEventArgs e) {
            AccessFiles openaccess = new AccessFiles();
            string mdbdataFile = openaccess.LoadFile("codesets", "mdb");
            textBox6.Text = mdbdataFile;
        }

        /// <summary>
        /// Retrieve tablenames from Access datafile and display in combobox
        /// </summary>

        private void DB2Display(object sender, RoutedEventArgs e) {
            AccessFiles dbnames = new AccessFiles();
            string mdbdataname = textBox6.Text;
            ArrayList tabNames = dbnames.GetTableNames(mdbdataname);
            comboBox5.ItemsSource = tabNames;
            comboBox5.SelectedIndex = 0;
        }

        /// <summary>
        /// Retrieve fieldnames from selected Access table and display in listbox
        /// </summary>

        private void OpenDB2(object sender, RoutedEventArgs e) {
            AccessFiles openaccess = new AccessFiles();
            string mdbdataname = textBox6.Text;
            // SelectedItem is null until Display Tables has filled the combo box, and then there
            // is no table to show fields of.
            if (comboBox5.SelectedItem == null) {
                return;
            }
            string mdbtablename = comboBox5.SelectedItem.ToString();
            ArrayList fieldNames = openaccess.GetFieldName(mdbdataname, mdbtablename);
            listBox2.ItemsSource = fieldNames;
            listBox2.SelectedIndex = 0;
        }

        /// <summary>
        /// Save fieldname for Codeset1 into textbox
        /// </summary>

        private void Codeset1Click(object sender, RoutedEventArgs e) {
            int selectindex = listBox2.SelectedIndex;
            // A SelectedIndex of -1 means nothing is picked, and then SelectedValue would be null.
            if (selectindex > -1) {
                string sel1 = listBox2.SelectedValue.ToString();
                // Trailing whitespace is dropped before the name is wrapped in brackets at export
                // time.
                sel1 = sel1.TrimEnd();
                textBox5.Text = sel1;
            }
        }

        /// <summary>
        /// Save fieldname for Codeset2 into textbox
        /// </summary>

        private void Codeset2Click(object sender, RoutedEventArgs e) {
            int selectindex = listBox2.SelectedIndex;
            if (selectindex > -1) {
                string sel1 = listBox2.SelectedValue.ToString();
                sel1 = sel1.TrimEnd();
                textBox7.Text = sel1;
            }
        }

        /// <summary>
        /// Save fieldname for Codeset3 into textbox
        /// </summary>
        private void Codeset3Click(object sender, RoutedEventArgs e) {
            int selectindex = listBox2.SelectedIndex;
            if (selectindex > -1) {
                string sel1 = listBox2.SelectedValue.ToString();
                sel1 = sel1.TrimEnd();
                textBox8.Text = sel1;
            }
        }

        /// <summary>
        /// Save fieldname for Codeset4 into textbox
        /// </summary>

        private void Codeset4Click(object sender, RoutedEventArgs e) {
            int selectindex = listBox2.SelectedIndex;
            if (selectindex > -1) {
                string sel1 = listBox2.SelectedValue.ToString();
                sel1 = sel1.TrimEnd();
                textBox9.Text = sel1;
            }
        }

        /// <summary>
        /// Copy codeset data from the Access table into an XML data file and write a matching config file
        /// </summary>

        private void ExportXML2(object sender, RoutedEventArgs e) {
            // Only Codeset 1 is required; Codesets 2 to 4 may be left empty.
            if (!textBox5.Text.Equals("") & !textBox5.Text.Equals(null)) {
                string source = textBox6.Text; // Access data file
                string codesettable = comboBox5.SelectedItem.ToString(); //Access table(user selected)

                // Brackets let column names containing spaces appear in the SQL select list.
                string selectcolumn1 = "[" + textBox5.Text + "]";
                string selectcolumn2 = "[" + textBox7.Text + "]";
                string selectcolumn3 = "[" + textBox8.Text + "]";
                string selectcolumn4 = "[" + textBox9.Text + "]";

                // An empty box yields "[]", which is replaced by the literal 'NONE' so the query
                // still returns four columns. For example, an empty textBox7 becomes "'NONE'".
                if (selectcolumn2 == "[]") {
                    selectcolumn2 = "'NONE'";
                }
                if (selectcolumn3 == "[]") {
                    selectcolumn3 = "'NONE'";
                }
                if (selectcolumn4 == "[]") {
                    selectcolumn4 = "'NONE'";
                }
                // textBox10 holds a base name: "codes" gives the data file "codes.xml" and the
                // config file "codesconfig.xml".
                string xmlpath = textBox10.Text + ".xml"; //xml data file

                string configpath = textBox10.Text + "config.xml";

                AccessFiles exportxml = new AccessFiles();
                DataSet exportxmldata = exportxml.StandardCodes(source, codesettable, selectcolumn1, selectcolumn2, selectcolumn3, selectcolumn4);

                // The DataSet table carries the Access table's name; renaming it to "Table" makes
                // every row element <Table>, which matches the name CreateTable expects.
                exportxmldata.Tables[codesettable].TableName = "Table";
                exportxmldata.WriteXml(xmlpath);

                // A null encoding writes UTF-8.
                XmlTextWriter tr = new XmlTextWriter(configpath, null);

                tr.WriteStartDocument();
                tr.WriteStartElement("FilesData");

                // The column expressions are recorded exactly as queried, including the brackets
                // or 'NONE'.
                tr.WriteElementString("Datasource", "StandardDataSource");
                tr.WriteElementString("server", source);
                tr.WriteElementString("catalog", codesettable);
                tr.WriteElementString("datatable", codesettable);
                tr.WriteElementString("columnname1", selectcolumn1);
                tr.WriteElementString("columnname2", selectcolumn2);
                tr.WriteElementString("columnname3", selectcolumn3);
                tr.WriteElementString("columnname4", selectcolumn4);

                tr.WriteEndElement();
                tr.Close();
                MessageBox.Show("Export Complete!");
            }
        }
        #endregion
    }
}//namespace universalmapper
