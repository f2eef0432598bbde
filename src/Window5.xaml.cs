/*
 * Lets the user pick a set type with radio buttons, fill two list boxes through VadsData, and
 * choose one set whose name and mapped value are stored on the application's shared Sources object
 * before the window closes. SearchTables fills the shared tableNames and tableValues. For views
 * and groups, LoadSets then refills them from the chosen left-hand entry. SelectSets reads
 * tableValues, so it only works after one of the other two has run.
 */
using System.Windows;
using System.Windows.Controls;
using System.Collections;

namespace UniversalMapper_05
{
	/// <summary>
	/// Interaction logic for Window5.xaml
	/// </summary>

	public partial class Window5 : Window
	{
		App app = (App)Application.Current;
		ArrayList tableNames = new ArrayList();
		/// <summary>
		/// tableNames holds the names shown in a list, and tableValues maps each name to the value
		/// SelectSets stores as Vadsoid, so both must be filled together.
		/// </summary>
		Hashtable tableValues = new Hashtable();

		public Window5()
		{
			this.InitializeComponent();

			// Insert code required on object creation below this point.
		}
		#region Search for Views or Groups 
		private void SearchTables(object sender, RoutedEventArgs e)
		{
			listBox1.ItemsSource = null;
			listBox2.ItemsSource = null;
			// If no radio button is checked, SetType stays empty, neither branch below runs and
			// both lists stay blank after being cleared above.
			string SetType = "";
			if (radioButton1.IsChecked == true)
			{
				SetType = "Views";
			}
			else
			if (radioButton2.IsChecked == true)
			{
				SetType = "Groups";
			}
			else
			if (radioButton3.IsChecked == true)
			{
				SetType = "ValueSets";
			}
			else
			if (radioButton4.IsChecked == true)
			{
				SetType = "CodeSets";
			}
			
			ArrayList tableNames1 = new ArrayList();	
			tableNames1.Add("Groups or Views were not selected");

			ArrayList tableNames2 = new ArrayList();	
			tableNames2.Add("Select a Group/View to see related Value Sets");

			VadsData VD = new VadsData();
			
			tableNames.Clear();
			tableValues.Clear();
			
			VD.SetLists(SetType,tableNames,tableValues);
			
			// Views and Groups put names on the left and wait for LoadSets, while ValueSets and
			// CodeSets put them straight on the right, ready for SelectSets.
			if (SetType == "Views" || SetType == "Groups")
			{
				listBox1.ItemsSource = tableNames;
				listBox2.ItemsSource = tableNames2;
			}
			else
			if (SetType == "ValueSets" || SetType == "CodeSets")
			{
				listBox1.ItemsSource = tableNames1;
				listBox2.ItemsSource = tableNames;
			}
		}
		//------------------------
		private void LoadSets(object sender, RoutedEventArgs e)
		{
			string SetType = "";
			if (radioButton1.IsChecked == true)
			{
				SetType = "Views";
			}
			else
			if (radioButton2.IsChecked == true)
			{
				SetType = "Groups";
			}
			else
			if (radioButton3.IsChecked == true)
			{
				SetType = "ValueSets";
			}
			else
			if (radioButton4.IsChecked == true)
			{
				SetType = "CodeSets";
			}
			
			// ValueSets and CodeSets skip this, since their left list holds only a message.
			if (SetType == "Views" || SetType == "Groups")
			{
				int ind = listBox1.SelectedIndex;
				if (ind > -1)
				{
					string res = listBox1.SelectedValue.ToString();
					VadsData VD = new VadsData();
					// tableNames is replaced, so the left list keeps its views and the right list is
					// redrawn. tableValues is refilled in place, so afterwards it holds only the
					// value sets of this view or group, and SelectSets looks names up among those.
					tableNames = new ArrayList();
					tableValues.Clear();
					VD.ValueSetsfromViews(res,SetType,tableNames,tableValues);
					listBox2.ItemsSource = tableNames;
				}
			}
		}
		//------------------------
		private void SelectSets(object sender, RoutedEventArgs e)
		{
			int ind = listBox2.SelectedIndex;
			if (ind > -1)
			{
				string res = listBox2.SelectedValue.ToString();
				// A name with no entry in tableValues leaves the dialog open and Sources
				// unchanged.
				if (tableValues[res] == null)
				{
					return;
				}
				string oid = tableValues[res].ToString();
				app.Sources.Vadsdb = res;
				app.Sources.Vadsoid = oid;
				// This is reset first so that an unchecked group yields an empty string rather
				// than an earlier type; these upper-case names differ from the SetType strings
				// passed to VadsData.
				app.Sources.GlblSetType = "";
				if (radioButton1.IsChecked == true)
				{
					app.Sources.GlblSetType = "VIEWS";
				}
				else
				if (radioButton2.IsChecked == true)
				{
					app.Sources.GlblSetType = "GROUPS";
				}
				else
				if (radioButton3.IsChecked == true)
				{
					app.Sources.GlblSetType = "VALUESETS";
				}
				else
				if (radioButton4.IsChecked == true)
				{
					app.Sources.GlblSetType = "CODESETS";
				}
				this.Close();
			}
		}
		#endregion
	}
}
