/*
 * Reads from and writes to Access database files through the Jet OLE DB provider, and lets the
 * user pick a file with a standard open dialog. Each database method builds its own connection
 * string from the file path, opens a connection, does one job and closes it again, so no
 * connection is held between calls. The schema methods return table names and column names as
 * ArrayLists. The LocalCodes overloads and StandardCodes run a distinct select and return the rows
 * in a new DataSet whose table is named after the source table. CreateTable turns the elements of
 * an XML store into a new table of text columns and inserts its rows.
 */
namespace UniversalMapper_05
{
    using System;
    using System.Collections;
    using System.Data; /*provides access to DataTable class*/
    using System.Data.OleDb; /*used to access the access database files */
    using System.Linq;
    using System.Text;
    using System.Windows;
    using Microsoft.Win32;
    using System.Xml.Linq;


    public class AccessFiles
    {
        /// <summary>
        /// Returns the full path the user chose, or null when the dialog is cancelled; extn "mdb"
        /// gives the filter "mdb documents (.mdb)|*.mdb", so only files with that ending are
        /// listed.
        /// </summary>
        public string LoadFile(string deffileName, string extn)
        {
            OpenFileDialog dlg = new OpenFileDialog();
            dlg.FileName = deffileName; /* it's the most likely name*/
            dlg.DefaultExt = "." + extn; /* Required file extension */
            dlg.Filter = extn + " documents (." + extn + ")|*." + extn; /* Optional file extensions */

            /* Show open file dialog box */
            Nullable<bool> result = dlg.ShowDialog();

            /* Process open file dialog box results */

            string returnstring = null;

            // ShowDialog returns a nullable bool, and comparing with true treats both false and
            // null as no choice.
            if (result == true)
            {
                returnstring = dlg.FileName;
            }

            return returnstring;
        }
        public ArrayList GetTableNames(string accessFilename)
        {
            // Jet 4.0 opens .mdb files; the login is the default admin user with an empty
            // password.
            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            OleDbConnection AccessCon = new OleDbConnection();
            AccessCon.ConnectionString = strconnection;
            AccessCon.Open();

            // The restriction array follows the Tables schema rowset columns in order (catalog,
            // schema, table name, table type); only the type is set, so system tables and views
            // are left out and only user tables come back.
            DataTable dtSchema = AccessCon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

            ArrayList ns = new ArrayList();
            DataTableReader dtreader = dtSchema.CreateDataReader();
            while (dtreader.Read())
            {
                // Column 2 of the Tables schema rowset is TABLE_NAME.
                string ds = dtreader.GetString(2);
                ns.Add(ds);
            }

            AccessCon.Close();
            return ns;
        }

        public ArrayList GetFieldName(string accessFilename, string accessTablename)
        {
            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            OleDbConnection AccessCon = new OleDbConnection();
            AccessCon.ConnectionString = strconnection;
            AccessCon.Open();

            // Restricting the third position, the table name, returns one schema row per column of
            // accessTablename.
            DataTable dtSchema = AccessCon.GetOleDbSchemaTable(OleDbSchemaGuid.Columns, new object[] { null, null, accessTablename, null });

            ArrayList ns = new ArrayList();
            DataTableReader dtreader = dtSchema.CreateDataReader();
            while (dtreader.Read())
            {
                // Column 3 of the Columns schema rowset is COLUMN_NAME.
                string ds = dtreader.GetString(3);
                ns.Add(ds);
            }

            AccessCon.Close();
            return ns;
        }

        /// <summary>
        /// Returns each distinct value of col1 twice, once under its own name and once as
        /// outputfield, plus Codesetname and Codesetno columns holding a single space. For col1
        /// "Sex", outputfield "Local" and table "Patients" the query is: select distinct Sex , Sex
        /// as Local, ' ' as Codesetname, ' ' as Codesetno from Patients order by Sex.
        /// </summary>
        public DataSet LocalCodes(string accessFilename, string accessTablename, string outputfield, string col1)
        {
            string sqlcommand = "select distinct " + col1 + " , " + col1 + " as " + outputfield +
                ",  ' ' as Codesetname, ' ' as Codesetno from " + accessTablename + " order by " + col1;
            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            DataSet AccessDataSet = new DataSet();
            OleDbConnection AccessCon = new OleDbConnection();

            AccessCon.ConnectionString = strconnection;

            OleDbCommand AccessCommand = new OleDbCommand(sqlcommand, AccessCon);
            OleDbDataAdapter AccessDataAdaptor = new OleDbDataAdapter(AccessCommand);
            AccessCon.Open();
            // The finally block closes the connection even when Fill throws, and the exception
            // still reaches the caller; the filled table takes the name accessTablename, so
            // callers look it up by that name.
            try { AccessDataAdaptor.Fill(AccessDataSet, accessTablename); }
            finally { AccessCon.Close(); }
            return AccessDataSet;
        }

        /// <summary>
        /// Two-column form: the output column joins both values with one space, so "01" and "Male"
        /// give "01 Male"; rows are distinct over both columns together and sorted by col1, then
        /// col2.
        /// </summary>
        public DataSet LocalCodes(string accessFilename, string accessTablename, string outputfield, string col1, string col2)
        {
            string sqlcommand = "select distinct " + col1 + ", " + col2 + ", " + col1 + " + ' ' + " + col2 + " as " + outputfield +
               ",  ' ' as Codesetname, ' ' as Codesetno from " + accessTablename + " order by " + col1 + "," + col2;

            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            DataSet AccessDataSet = new DataSet();
            OleDbConnection AccessCon = new OleDbConnection();

            AccessCon.ConnectionString = strconnection;

            OleDbCommand AccessCommand = new OleDbCommand(sqlcommand, AccessCon);
            OleDbDataAdapter AccessDataAdaptor = new OleDbDataAdapter(AccessCommand);
            AccessCon.Open();
            try { AccessDataAdaptor.Fill(AccessDataSet, accessTablename); }
            finally { AccessCon.Close(); }
            return AccessDataSet;
        }

        /// <summary>
        /// Three-column form: the output joins all three values with single spaces, so "A", "B" and
        /// "C" give "A B C"; rows are sorted by col1, col2 and col3.
        /// </summary>
        public DataSet LocalCodes(string accessFilename, string accessTablename, string outputfield, string col1, string col2, string col3)
        {
            string sqlcommand = "select distinct " + col1 + ", " + col2 + ", " + col3 + ", " + col1 + " + ' ' +"
                  + col2 + " +  ' ' + " + col3 + " as " + outputfield +
               ",  ' ' as Codesetname, ' ' as Codesetno from " + accessTablename + " order by " + col1 + "," + col2 + "," + col3;

            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            DataSet AccessDataSet = new DataSet();
            OleDbConnection AccessCon = new OleDbConnection();

            AccessCon.ConnectionString = strconnection;

            OleDbCommand AccessCommand = new OleDbCommand(sqlcommand, AccessCon);
            OleDbDataAdapter AccessDataAdaptor = new OleDbDataAdapter(AccessCommand);
            AccessCon.Open();
            try { AccessDataAdaptor.Fill(AccessDataSet, accessTablename); }
            finally { AccessCon.Close(); }
            return AccessDataSet;
        }

        /* This step is done to make the datagrid more flexible - and to make the overall structure consistent no matter
         * which source data file is used.  It allows for the fact that different files may oragnize their variables differently as well as 
         * names */
        public DataSet StandardCodes(string accessFilename, string accessTablename, string col1, string col2, string col3, string col4)
        {
            // Distinct applies to all four values together, so one code with two different
            // descriptions yields two rows; sorting uses the code column only.
            string sqlcommand = "select distinct " + col1 + " as codesetno, " + col2 + " as codesetnoalt, " +
                col3 + " as codesetname, " + col4 + " as codesetdesc  from " + accessTablename + " order by " + col1;
            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            DataSet AccessDataSet = new DataSet();
            OleDbConnection AccessCon = new OleDbConnection();

            AccessCon.ConnectionString = strconnection;

            OleDbCommand AccessCommand = new OleDbCommand(sqlcommand, AccessCon);
            OleDbDataAdapter AccessDataAdaptor = new OleDbDataAdapter(AccessCommand);
            AccessCon.Open();
            try { AccessDataAdaptor.Fill(AccessDataSet, accessTablename); }
            finally { AccessCon.Close(); }
            return AccessDataSet;
        }

        public void InsertTable(string accessFilename, string targetStore, string tableName)
        {

        }

        /// <summary>
        /// targetStore must be an XML file whose root has a child element named inputNode;
        /// outtableName becomes the name of the new table.
        /// </summary>
        public void CreateTable(string accessFilename, string targetStore, string inputNode, string outtableName)
        {
            XElement xmlData = XElement.Load(targetStore);

            // Column names are the element names found at any depth under the first inputNode
            // element, each name taken once.
            var tableFields = (from el in xmlData.Element(inputNode).Descendants() select el.Name.ToString()).Distinct();

            string fieldDefinitions = "";
            string fieldList = "";  /* used to build string for inserting data - multiple extra commas wasn't working */
            string parameterList = "";
            ArrayList fieldnames = new ArrayList();

            // cols_num ends as the highest column index, one less than the field count, so two
            // fields give 1.
            int cols_num = -1;
            foreach (var ds in tableFields)
            {
                // Every column is declared Text, so all values are stored as strings.
                fieldDefinitions = fieldDefinitions + ds + " Text, ";
                fieldList = fieldList + ds + ", ";
                // OLE DB parameters are matched by position, not name. The order here must match
                // the order of fieldList.
                parameterList = parameterList + "@" + ds + ", ";  /* Needed for parameters used to add values */
                fieldnames.Add(ds);
                cols_num = cols_num + 1;
            }
            /* fill up a data table and then insert it */

            /*first, get all the data into an ordered table */
            var tableVals = from el in xmlData.Elements(inputNode).Descendants() select el;
            DataTable mydata = new DataTable();
            // Columns are added in fieldnames order, the same order as fieldList and
            // parameterList, so index jk names the same field everywhere below.
            for (int jk = 0; jk <= cols_num; jk++)
                mydata.Columns.Add(fieldnames[jk].ToString());


            int ijk = 0;
            int cycle = 0;
            string fN = "";
            ArrayList rw = new ArrayList();
            // Values of all descendants under every inputNode element are taken in document order
            // and dealt into rows of cols_num + 1 values. With two fields and values a, b, c, d:
            // ijk 1 gives cycle 1 and emits row (a, b), then ijk 3 emits (c, d).
            foreach (var ds in tableVals)
            {
                string addData = ds.Value;
                rw.Add(addData);
                cycle = ijk % (cols_num + 1);

                // A row is written only when the last column's slot is filled, so values left
                // after the last full row are not added.
                if (cycle == cols_num)
                {
                    DataRow drow = mydata.NewRow();
                    for (int jk = 0; jk <= cols_num; jk++)
                    {
                        fN = fieldnames[jk].ToString();
                        // rw holds exactly cols_num + 1 values here, because it starts empty and
                        // is cleared after each emitted row.
                        drow[fN] = rw[jk].ToString();
                    }

                    mydata.Rows.Add(drow);
                    rw.Clear();
                }

                ijk = ijk + 1;
            }
            /* create db */
            char[] delimiters = new char[] { ',', ' ' };
            // TrimEnd strips the trailing ", " left by the loop, so "Code Text, Desc Text, "
            // becomes "Code Text, Desc Text".
            fieldDefinitions = fieldDefinitions.TrimEnd(delimiters);
            fieldList = fieldList.TrimEnd(delimiters);
            parameterList = parameterList.TrimEnd(delimiters);

            string strconnection = "Provider=Microsoft.Jet.OLEDB.4.0; Data Source=" + accessFilename + ";User Id=admin; Password=;";
            OleDbConnection AccessCon = new OleDbConnection();
            AccessCon.ConnectionString = strconnection;

            AccessCon.Open();

            // Reads the existing table names the same way as GetTableNames, then closes the
            // connection so it can be reopened for CREATE TABLE.
            DataTable dtSchema = AccessCon.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, new object[] { null, null, null, "TABLE" });

            ArrayList ns = new ArrayList();
            DataTableReader dtreader = dtSchema.CreateDataReader();
            while (dtreader.Read())
            {
                string ds = dtreader.GetString(2);
                ns.Add(ds);
            }
            AccessCon.Close();

            // The name check runs before CREATE TABLE, so an existing table is left untouched and
            // nothing is inserted. Case is ignored, as Jet ignores it in table names.
            if (ns.Cast<string>().Any(name => string.Equals(name, outtableName, StringComparison.OrdinalIgnoreCase)))
            {
                System.Windows.MessageBox.Show("This Table Name Already Exists in the Database, please select another.");
                return;
            }

            /* Create Table */

            AccessCon.Open();
            OleDbCommand mycommand = new OleDbCommand();
            mycommand.Connection = AccessCon;
            // With fields Code and Desc and table Codes this yields: CREATE TABLE Codes (Code
            // Text, Desc Text ).
            mycommand.CommandText = "CREATE TABLE " + outtableName + " (" + fieldDefinitions + " )";
            // Closing an OleDbConnection that is already closed does nothing, so the later Close
            // on the same connection is allowed.
            try { mycommand.ExecuteNonQuery(); }
            finally { mycommand.Connection.Close(); }
            mycommand.Dispose();
            AccessCon.Close();

            /* populate Table from Data table */

            string insertstr = "INSERT INTO " + outtableName + " (" + fieldList + " ) VALUES (" + parameterList + " )";

            int colcount = mydata.Columns.Count;
            string pStr = "";
            string pVars = "";
            // Each row gets its own command and its own open and close of the connection, with no
            // transaction, so rows inserted before a failing row stay in the table.
            foreach (DataRow dr in mydata.Rows)
            {
                AccessCon.Open();
                OleDbCommand mycommand2 = new OleDbCommand();
                mycommand2.Connection = AccessCon;
                mycommand2.CommandText = insertstr;
                for (int jk = 0; jk < colcount; jk++)
                {
                    // The parameter name only labels the value; OLE DB binds by position, and jk
                    // follows the same column order as the INSERT field list.
                    pStr = "@" + fieldnames[jk].ToString();
                    pVars = dr[jk].ToString();
                    mycommand2.Parameters.AddWithValue(pStr, pVars);

                }
                try { mycommand2.ExecuteNonQuery(); }
                finally { mycommand2.Connection.Close(); }
                mycommand2.Dispose();
                AccessCon.Close();
            }

            // Shown once after the loop, when every row has been inserted; an exception from any
            // insert skips it.
            System.Windows.MessageBox.Show("Rows Inserted");
        }
    }


}
