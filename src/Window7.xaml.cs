/*
 * Drives the mapping of local code values to standard or PHIN VADS concepts. Local values still
 * marked unmapped are loaded into loadBox; the user moves one into localValue, finds candidates by
 * searching the standard XML store or querying VADS, and picks one into mapValue, which records a
 * code and name for the local value in TripletCode and TripletName through ValueTriplet.
 * MatchClick and NoMatchClick turn the current pair into a line in MatchList, RemoveMatch undoes
 * that, and SaveMatches writes each recorded pair except NONE back to the local store and clears
 * all three collections. localValue and mapValue act as one working slot, and most handlers act
 * only when they are empty or filled as required.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;
using System.Windows;
using Vds1 = VadsClient.Vocabulary; 

namespace UniversalMapper_05
{
	public partial class Window7: Window
	{
		/// <summary>
		/// Local values still waiting for a mapping; values move out when chosen and back when
		/// released, and loadBox is rebound after each change because an ArrayList raises no change
		/// notifications.
		/// </summary>
		private ArrayList Localunmapped = new ArrayList();
		private App app = (App) App.Current;
		/// <summary>
		/// Display name to code for the last VADS search, filled by CodesetData and read by
		/// AddMapped3.
		/// </summary>
		private Hashtable vadslookup = new Hashtable();
		/// <summary>
		/// Lines shown in matchBox, each starting with the local value followed by " -&gt;", which
		/// RemoveMatch relies on.
		/// </summary>
		private ArrayList MatchList = new ArrayList();
		/// <summary>
		/// TripletCode and TripletName are keyed by local value; their entries outlive MatchList
		/// lines and are cleared only by SaveMatches.
		/// </summary>
		private System.Collections.Hashtable TripletCode = new Hashtable();
		private System.Collections.Hashtable TripletName = new Hashtable();
		
		public Window7()
		{
			InitializeComponent();
		}
   

// ==============  Main mapper code ================ //
        
		private void LoadClick(object sender, RoutedEventArgs e)
		{
            //Get Local Data Values
            String FilePath = app.Sources.Unmappedvaluedb;
            if (FilePath != null && FilePath != "")
            {
                try
                {
                    // Values are read from lclcd elements whose Mapped attribute is "0".
                    String colAttr = "lclcd";
                    String colAttr2 = "Mapped";
                    String colAttr3 = "0";
                    XMLdataloader myDataloader = new XMLdataloader();
                    // The result replaces Localunmapped, so values added or removed earlier in the
                    // session are discarded.
                    Localunmapped = myDataloader.ReturnnodeLINQ(FilePath, colAttr, colAttr2, colAttr3);
                    loadBox.ItemsSource = Localunmapped;
                }
                catch
                {
                    MessageBox.Show("There was a problem loading the data.");
                }
            } 

            if (FilePath == null || FilePath == "")
            {
                MessageBox.Show("Please Load a Local Data Store");
            }
		}
		
		private void LoadAdd(object sender, RoutedEventArgs e)
		{
			int i;
			String s;
			// A new value is taken only while the working slot is empty; otherwise only the
			// optional search below runs.
			if(localValue.Text.Equals(""))
				{
					i= loadBox.SelectedIndex;
					if(i>-1)
					{
						s = loadBox.SelectedValue.ToString();
                        s = s.TrimEnd();
						localValue.Text = s;
						// The value is also copied into vadsSearch to prefill the VADS query.
						vadsSearch.Text = s;
						if(Localunmapped != null )
						{	
							// Removing by the list index works because loadBox is bound directly
							// to Localunmapped.
							Localunmapped.RemoveAt(i);
						}
						loadBox.ItemsSource = null;
						loadBox.ItemsSource = Localunmapped;
					}
				}
			// With checkBox1 ticked, the standard store is searched at once for the local value,
			// the same search StringMatch runs.
			if (checkBox1.IsChecked==true)
			{
                String FilePath = app.Sources.Standarddb;
                if (FilePath != null && FilePath != "")
                {
                    String search = localValue.Text;
                    XMLdataloader myDataloader = new XMLdataloader();
                    String columnname1 = "codesetname";
                    ArrayList NewRecord = myDataloader.ReturnsearchedXML(FilePath, columnname1, search);
                    SearchResult2.ItemsSource = NewRecord;
                } 

                if (FilePath == null || FilePath == "")
                {
                    MessageBox.Show("Please Load a Standard Vocabulary Store");
                }
			}
		}
		
		private void RemoveAdd(object sender, RoutedEventArgs e)
		{
			if(!localValue.Text.Equals(""))
			{
				String ss = localValue.Text;
				// The released value is appended at the end of the list, not at its former
				// position.
				Localunmapped.Add(ss);
				loadBox.ItemsSource = null;
				loadBox.ItemsSource = Localunmapped;
				// Any mapping for this value is removed while localValue still holds the key;
				// clearing localValue first would leave the triplet behind.
				if (!mapValue.Text.Equals("")) { 
					mapValue.Text = "";
					ValueTriplet rm1 = new ValueTriplet();
					rm1.RemoveTriplet(TripletCode, TripletName, localValue.Text); 
				}
				localValue.Text = "";
				vadsSearch.Text = "";
			}
		}
		
		private void StringSearch(object sender, RoutedEventArgs e)
		{
            String FilePath = app.Sources.Standarddb;
            if (FilePath != null && FilePath != "")
            {
                try
                {
                    //Search String
                    String s1 = "(?=.*" + sourceString1.Text + ")(?=.*" + sourceString2.Text + ")" + "(?=.*" + sourceString3.Text + ")";
                    XMLdataloader myDataloader = new XMLdataloader();
                    String columnname1 = "codesetname";
                    ArrayList NewRecord = myDataloader.ReturnsearchedXML(FilePath, columnname1, s1);
                    SearchResult1.ItemsSource = NewRecord;
                    myDataloader.Dispose();
                }
                catch
                {
                    MessageBox.Show("There was a problem doing the search.");
                }
            } 

            if (FilePath == null || FilePath == "")
            {
                MessageBox.Show("Please Load a Standard Data Store");
            }
		}
		
		/// <summary>
		/// Only the first search box is cleared; the other two keep their text.
		/// </summary>
		private void ClearSearch(object sender, RoutedEventArgs e)
		{
			sourceString1.Text = "";
			SearchResult1.ItemsSource = null;
		}

        private void StringMatch(object sender, RoutedEventArgs e)
        {
            String FilePath = app.Sources.Standarddb;
            if (FilePath != null && FilePath != "")
            {
                try
                {
                    //Search String
                    String s1 = localValue.Text;
                    XMLdataloader myDataloader = new XMLdataloader();
                    String columnname1 = "codesetname";
                    ArrayList NewRecord = myDataloader.ReturnsearchedXML(FilePath, columnname1, s1);
                    SearchResult2.ItemsSource = NewRecord;
                }
                catch
                {
                    MessageBox.Show("There was a problem doing the search.");
                }
            } 

            if (FilePath == null || FilePath == "")
            {
                MessageBox.Show("Please Load a Standard Vocabulary Store");
            }
        }
		
		private void AddMapped1(object sender, RoutedEventArgs e)
		{
			if(!localValue.Text.Equals(""))
			{
				String columnname = "codesetname";
                String columnname2 = "codesetno";
                String worksheetname = "Table";
                String FilePath = app.Sources.Standarddb;
                XMLdataloader myDataloader = new XMLdataloader();
                ValueTriplet addTrip = new ValueTriplet();
				
				// A mapping is set only while mapValue is empty, so an existing choice must be
				// removed first.
				if(mapValue.Text.Equals(""))
				{
					int i = SearchResult1.SelectedIndex;
					
					if(i>-1)
					{
						String s2 = SearchResult1.SelectedValue.ToString();
					    s2 = s2.TrimEnd();
						mapValue.Text = s2;
						// Passes the Table element name, the codesetname and codesetno columns and
						// the chosen name to fetch the matching code.
						String s3 = myDataloader.ReturnsearchedXMLNo(FilePath, worksheetname, columnname, columnname2, s2);
						
						addTrip.AddTriplet(TripletCode ,TripletName ,localValue.Text, s3, s2);
						myDataloader.Dispose();
					}
				}
			}
		}
		
		private void RemoveMapped1(object sender, RoutedEventArgs e)
		{
			// Clears the choice for the current local value; the three RemoveMapped handlers act
			// the same.
			mapValue.Text = "";
			ValueTriplet removeTrip = new ValueTriplet();
            removeTrip.RemoveTriplet(TripletCode, TripletName, localValue.Text); 
		}
		
		private void AddMapped2(object sender, RoutedEventArgs e)
		{
			if(!localValue.Text.Equals(""))
			{
				String columnname = "codesetname";
                String columnname2 = "codesetno";
                String worksheetname = "Table";
                String FilePath = app.Sources.Standarddb;
                XMLdataloader myDataloader = new XMLdataloader();
                ValueTriplet addTrip = new ValueTriplet();
				
				// Same as AddMapped1, except that the candidate comes from the match results in
				// SearchResult2.
				if(mapValue.Text.Equals(""))
				{
					int i = SearchResult2.SelectedIndex;
					
					if(i>-1)
					{
						String s2 = SearchResult2.SelectedValue.ToString();
                        s2 = s2.TrimEnd();
						mapValue.Text = s2;
						String s3 = myDataloader.ReturnsearchedXMLNo(FilePath, worksheetname, columnname, columnname2, s2);
						
						addTrip.AddTriplet(TripletCode ,TripletName ,localValue.Text, s3, s2);
						myDataloader.Dispose();
					}
				}
			}
		}
		
		private void RemoveMapped2(object sender, RoutedEventArgs e)
		{
			mapValue.Text = "";
			ValueTriplet removeTrip = new ValueTriplet();
            removeTrip.RemoveTriplet(TripletCode, TripletName, localValue.Text); 
		}
		
		private void AddMapped3(object sender, RoutedEventArgs e)
		{
			if(!localValue.Text.Equals(""))
			{
                ValueTriplet addTrip = new ValueTriplet();
				if(mapValue.Text.Equals(""))
				{
					int i = vadsList.SelectedIndex;
					
					if(i>-1)
					{
						String s4 = vadsList.SelectedValue.ToString();
                        s4 = s4.TrimEnd();
						mapValue.Text = s4;
						// The code comes from vadslookup, filled by the last VadsMatch and keyed
						// by display name.
						String s5 = vadslookup[s4].ToString();
						
						addTrip.AddTriplet(TripletCode ,TripletName , localValue.Text, s5, s4);
					}
				}
			}
		}
		
		private void RemoveMapped3(object sender, RoutedEventArgs e)
		{
			mapValue.Text = "";
			ValueTriplet removeTrip = new ValueTriplet();
            removeTrip.RemoveTriplet(TripletCode, TripletName, localValue.Text); 
		}
		
		
		private void VadsMatch(object sender, RoutedEventArgs e)
		{
            // The oid and set type come from the shared sources and are passed on to CodesetData.
            String oid = app.Sources.Vadsoid;
            String setType = app.Sources.GlblSetType;
            if(oid != null && oid != "" )
			{
				try
				{
					String s = vadsSearch.Text;
					
					// An empty search box leaves the previous results in place.
					if(!(s.Equals(""))){
						ArrayList a1 = new ArrayList();
						// The lookup and the list are cleared before the call so names from an
						// earlier search cannot resolve to codes, nor stay listed if it fails.
						vadslookup.Clear();
						vadsList.ItemsSource = null;
						VadsData vi1 = new VadsData();
						// CodesetData fills a1 with names and vadslookup with their codes; the
						// list is bound only after it returns.
						vi1.CodesetData(oid, setType, s, a1, vadslookup);
						vadsList.ItemsSource = a1;
					}
				}
				catch
				{
					MessageBox.Show("There was an error connecting to PHIN VADS.  Check your internet connection.");	
				}
			}

            if (oid == null || oid == "")
            {
                MessageBox.Show("Please Select a VADS Data Store");
			}
		}
		
		
	// =========  Mapping Table Code ===============//
		
		private void MatchClick(object sender, RoutedEventArgs e)
		{
			if(!(localValue.Text.Equals("")) && !(mapValue.Text.Equals("")))
			{
				// For example, local value GLU mapped to name Glucose with code 123 gives "GLU ->
				// Name=Glucose, Code=123".
				String s =localValue.Text+" -> "+"Name="+TripletName[localValue.Text]+", "+"Code="+TripletCode[localValue.Text];
				MatchList.Add(s);
				matchBox.ItemsSource = null;
				matchBox.ItemsSource = MatchList;
				// Clearing both boxes frees the slot; the triplet stays recorded for SaveMatches.
				localValue.Text = "";
				mapValue.Text = "";
			}
		}
		
		private void NoMatchClick(object sender, RoutedEventArgs e)
		{
			if(!(localValue.Text.Equals("")))
			{
				// NONE is stored as both name and code, and SaveMatches skips it, so that value's
				// entry in the store is left untouched.
				String name1 = "NONE";
				String s2 = "NONE"; 

				ValueTriplet NoTriplet = new ValueTriplet();
				NoTriplet.AddTriplet(TripletCode ,TripletName ,localValue.Text, s2, name1);
				
				String s =localValue.Text+" -> "+"Name="+TripletName[localValue.Text]+", "+"Code="+TripletCode[localValue.Text];
				MatchList.Add(s);
				matchBox.ItemsSource = null;
				matchBox.ItemsSource = MatchList;
				localValue.Text = "";
				mapValue.Text = "";
			}
		}
		
		private void RemoveMatch(object sender, RoutedEventArgs e)
		{
			if(!(localValue.Text.Equals("")))
			{
         		MessageBox.Show("Please Remove The Values Currently In the Mapping Boxes");
			}
			 if(!(mapValue.Text.Equals("")))
			 {
         		MessageBox.Show("Please Remove The Values Currently In the Mapping Boxes");
			 } 
			// A match is pulled back only when both boxes are empty, so it cannot overwrite a pair
			// in progress.
			if(localValue.Text.Equals("")&& mapValue.Text.Equals(""))
			{
				int i = matchBox.SelectedIndex;
				if(i>-1){
					String s = matchBox.SelectedValue.ToString();
					// The local value is the text before " ->", found with IndexOf.
					int n = s.IndexOf(" ->");
					String s2 = s.Substring(0, n);
					MatchList.Remove(s);
					localValue.Text = s2;
					// The triplet was never removed, so mapValue is restored from TripletName and
					// the pair is back in the slot as before MatchClick.
					mapValue.Text = TripletName[s2].ToString();
					matchBox.ItemsSource = null;
					matchBox.ItemsSource = MatchList;
				}
			}
		}
		
		
		
		private void SaveMatches(object sender, RoutedEventArgs e)
		{
			try
			{
                XMLdataloader updateLocal = new XMLdataloader();
				// Iterates the triplet tables rather than MatchList, so a pair chosen through
				// AddMapped but not yet confirmed with MatchClick is written too.
				foreach (string localCode in TripletName.Keys)
				{
					String name1 = TripletName[localCode].ToString();
                    String s2 = TripletCode[localCode].ToString();
                    String colAttr = "Table";
                    String FilePath = app.Sources.Unmappedvaluedb;
					// NONE entries are skipped, leaving those values as they are in the local
					// store.
					if(name1 != "NONE"){
                        // Each update gets the Table element name, the local value and the chosen
                        // name and code.
                        updateLocal.UpdateMappingXML(FilePath, colAttr, localCode, name1, s2);
					}
				

				}
				

                
				// The collections are cleared only after every update succeeds; an exception jumps
				// to the catch and keeps them, so the save can be retried.
				MessageBox.Show("The local data store has been updated.");
				matchBox.ItemsSource = null;
				MatchList.Clear();
				TripletCode.Clear();
                TripletName.Clear();
				updateLocal.Dispose();
			}
			catch
			{
				MessageBox.Show("There was a problem updating");
			}
		}
	}
}
