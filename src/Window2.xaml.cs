/*
 * Lets the user pick an Access file, list its tables and a chosen table's fields, copy up to three
 * field names into text boxes, and export the data to localcodes.xml plus a filesconfig.xml that
 * describes the source. The buttons must be used in order: the table list fills from the path in
 * textBox1, the field list from the selected table, and the export reads the path, the table and
 * textBox2 to textBox4. Each handler creates its own AccessFiles, so only the on-screen controls
 * carry state between steps.
 */
using System;
using System.Collections;
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace UniversalMapper_05
{
	// ===  Opens the Access data and opens it to be saved as an XML ==== //
	public partial class Window2: Window
	{
		public Window2()
		{
			InitializeComponent();
		}
		
		private void OpenAccess1(object sender, RoutedEventArgs e)
        {
            AccessFiles af = new AccessFiles();
            // The returned path is only shown in textBox1; every later handler reads it back from
            // there.
            String s1=af.LoadFile("localvalues", "mdb");
			textBox1.Text = s1;
			

		}
		
		private void DBDisplay(object sender, RoutedEventArgs e)
		{
            AccessFiles af = new AccessFiles();
            String accessbase = textBox1.Text;
            ArrayList tableNames = af.GetTableNames(accessbase);
            comboBox1.ItemsSource = tableNames;
			// Selecting the first table lets OpenDB list fields without a manual choice.
			comboBox1.SelectedIndex = 0;

		}
		
		private void OpenDB(object sender, RoutedEventArgs e)
        {
            AccessFiles af = new AccessFiles();
            String accessbase = textBox1.Text;
            // With no table chosen there is nothing to list, so the handler exits quietly.
            if (comboBox1.SelectedItem == null)
            {
                return;
            }
            String s1 = comboBox1.SelectedItem.ToString();
            ArrayList fieldNames = af.GetFieldName(accessbase, s1);
			listBox3.ItemsSource = fieldNames;
			listBox3.SelectedIndex = 0;
		}
		private void Col1Click(object sender, RoutedEventArgs e)
		{
            int i = listBox3.SelectedIndex;
            if (i > -1)
            {
                String s1 = listBox3.SelectedValue.ToString();
                // TrimEnd drops trailing whitespace before the field name is copied; Col2Click and
                // Col3Click do the same for textBox3 and textBox4.
                s1 = s1.TrimEnd();
                textBox2.Text = s1;
			}
		}

		private void Col2Click(object sender, RoutedEventArgs e)
		{
            int i = listBox3.SelectedIndex;
            if (i > -1)
            {
                String s1 = listBox3.SelectedValue.ToString();
                s1 = s1.TrimEnd();
                textBox3.Text = s1;
			}
		}

		private void Col3Click(object sender, RoutedEventArgs e)
		{
            int i = listBox3.SelectedIndex;
            if (i > -1)
            {
                String s1 = listBox3.SelectedValue.ToString();
                s1 = s1.TrimEnd();
                textBox4.Text = s1;
			}
		}
		
//Saves the Local Codes XML Dataset and the Filesconfig.xml Datasets. 
//Also adds a Mapped Attribute to Localcodes.
		
		private void ExportXML(object sender, RoutedEventArgs e)
		{
            // Export runs only when the first column box has text; otherwise the click does
            // nothing.
            if (!textBox2.Text.Equals(""))
            {//Creates the Dataset
                String server = textBox1.Text;
                // The selected table name is used as the catalog and as the table to rename below.
                String catalog = comboBox1.SelectedItem.ToString();
                String datatable = "lclcd";
                // Each box is wrapped in square brackets, so an empty box becomes "[]", which the
                // checks below use to choose how many columns to pass.
                String columnname1 = "[" + textBox2.Text + "]";
                String columnname2 = "[" + textBox3.Text + "]";
                String columnname3 = "[" + textBox4.Text + "]";
                AccessFiles af = new AccessFiles();
                DataSet localDataSet = new DataSet();

                // For example, boxes A, B and empty give [A], [B], [] and the two-column
                // LocalCodes call; a filled third box with an empty second still takes the
                // one-column call, because column 3 is only checked when column 2 is set.
                if (!(columnname1.Equals("[]")))
                {
                    if (!(columnname2.Equals("[]")))
                    {

                        if (!(columnname3.Equals("[]")))
                        {
                            localDataSet = af.LocalCodes(server, catalog, datatable, columnname1, columnname2, columnname3);

                        }
                        if (columnname3.Equals("[]"))
                        {
                            localDataSet = af.LocalCodes(server, catalog, datatable, columnname1, columnname2);
                        }
                    }

                    if (columnname2.Equals("[]"))
                    {
                        localDataSet = af.LocalCodes(server, catalog, datatable, columnname1);
                    }
                }

                // WriteXml names each row element after its table, so renaming makes rows appear
                // as Table elements, the name the mapping window later passes when it updates this
                // file.
                localDataSet.Tables[catalog].TableName = "Table";
                localDataSet.WriteXml("localcodes.xml");



                //Add the Mapped Attribute
                XmlDocument doc = new XmlDocument();
                doc.Load("localcodes.xml");
                XmlAttribute attribute = doc.CreateAttribute("Mapped");
                attribute.Value = "0";
                // Every lclcd element gets Mapped="0"; the mapping window loads lclcd values by
                // passing Mapped and 0 to its loader, so this marks each exported value as still
                // to map.
                XmlNodeList nodes = doc.GetElementsByTagName("lclcd");
                foreach (XmlNode node in nodes)
                {
                    ((XmlElement)node).SetAttribute("Mapped", "0");
                }

                // Saving to the same name replaces the file WriteXml wrote with the attributed
                // version.
                doc.Save("localcodes.xml");

                //Create the Filesconfig.xml Dataset
                {

                    // A null encoding makes XmlTextWriter write UTF-8.
                    XmlTextWriter textWriter = new XmlTextWriter("filesconfig.xml", null);
                    textWriter.WriteStartDocument();


                    textWriter.WriteStartElement("FilesData");
                    textWriter.WriteElementString("Datasource", "LocalDataSet");
                    textWriter.WriteElementString("server", server);
                    textWriter.WriteElementString("catalog", catalog);
                    textWriter.WriteElementString("datatable", catalog);
                    // The column entries keep their brackets, including "[]" for unused columns.
                    textWriter.WriteElementString("columnname1", columnname1);
                    textWriter.WriteElementString("columnname2", columnname2);
                    textWriter.WriteElementString("columnname3", columnname3);
                    textWriter.WriteEndElement();
                    textWriter.Close();
                    MessageBox.Show("Export Complete!");
                }
            }
			
		}
		
	}
}
