/*
 * Checks XMLdataloader and ValueTriplet on two XML files written in the constructor and deleted in
 * Dispose. The local store has the lclcd rows with a Mapped flag that Window7 lists and updates.
 * The standard store holds the names and codes that Window7 searches. Some rows in each file have
 * no element for a cell, so the tests also cover skipped or empty values.
 */
using System;
using System.Collections;
using System.IO;
using System.Xml.Linq;
using UniversalMapper_05;
using Xunit;

namespace UniversalMapper_05.Tests
{
    /// <summary>
    /// Map Data (Window7), on stores shaped like the files that Window2 (local) and Window3
    /// (standard) write.
    /// </summary>
    public class MapDataTests : IDisposable
    {
        private readonly string localStore = Path.GetTempFileName();
        private readonly string standardStore = Path.GetTempFileName();
        private readonly XMLdataloader loader = new XMLdataloader();

        public MapDataTests()
        {
            // The first lclcd holds "FLU A" with two trailing spaces. The update below names the
            // row as "FLU A", so the test expects the match to ignore those spaces. The TB row is
            // already mapped (Mapped="1").
            File.WriteAllText(localStore,
                "<NewDataSet>" +
                "<Table><Test>FLU A</Test><lclcd Mapped=\"0\">FLU A  </lclcd><Codesetname> </Codesetname><Codesetno> </Codesetno></Table>" +
                "<Table><Test>MEASLES</Test><lclcd Mapped=\"0\">MEASLES</lclcd><Codesetname> </Codesetname><Codesetno> </Codesetno></Table>" +
                "<Table><Test>TB</Test><lclcd Mapped=\"1\">TB</lclcd><Codesetname>Tuberculosis</Codesetname><Codesetno>300</Codesetno></Table>" +
                // An empty cell in the chosen column: the export writes no lclcd for that row.
                "<Table><Codesetname> </Codesetname><Codesetno> </Codesetno></Table>" +
                "</NewDataSet>");
            // The names differ in their letters A and B and in antigen against antibody, so the
            // three-term search below can select exactly two of them. Row 900 has no codesetname,
            // and the Rubella row has no codesetno.
            File.WriteAllText(standardStore,
                "<NewDataSet>" +
                "<Table><codesetno>100</codesetno><codesetnoalt>NONE</codesetnoalt><codesetname>Influenza A virus antigen</codesetname><codesetdesc>NONE</codesetdesc></Table>" +
                "<Table><codesetno>110</codesetno><codesetnoalt>NONE</codesetnoalt><codesetname>Influenza B virus antigen</codesetname><codesetdesc>NONE</codesetdesc></Table>" +
                "<Table><codesetno>200</codesetno><codesetnoalt>NONE</codesetnoalt><codesetname>Measles virus antibody</codesetname><codesetdesc>NONE</codesetdesc></Table>" +
                // Rows with an empty name cell and with an empty code cell.
                "<Table><codesetno>900</codesetno><codesetnoalt>NONE</codesetnoalt><codesetdesc>NONE</codesetdesc></Table>" +
                "<Table><codesetnoalt>NONE</codesetnoalt><codesetname>Rubella virus antibody</codesetname><codesetdesc>NONE</codesetdesc></Table>" +
                "</NewDataSet>");
        }

        public void Dispose()
        {
            File.Delete(localStore);
            File.Delete(standardStore);
        }

        [Fact]
        public void MappedValueIsSavedAndLeavesUnmappedList()
        {
            // Only Mapped="0" rows are listed, in file order. The trailing spaces stay in the
            // value. TB is left out because it is mapped, and the row without lclcd is left out
            // because it has none.
            Assert.Equal(new object[] { "FLU A  ", "MEASLES" }, loader.ReturnnodeLINQ(localStore, "lclcd", "Mapped", "0").ToArray());

            // After the update, FLU A drops out of the unmapped list, so the update has to change
            // its Mapped flag away from "0". It also fills both placeholder cells.
            loader.UpdateMappingXML(localStore, "Table", "FLU A", "Influenza A virus antigen", "100");

            Assert.Equal(new object[] { "MEASLES" }, loader.ReturnnodeLINQ(localStore, "lclcd", "Mapped", "0").ToArray());
            // Element gives the first Table, which is the FLU A row.
            XElement row = XElement.Load(localStore).Element("Table");
            Assert.Equal("Influenza A virus antigen", row.Element("Codesetname").Value);
            Assert.Equal("100", row.Element("Codesetno").Value);
        }

        [Fact]
        public void ThreeTermSearchFindsNamesHoldingEveryTerm()
        {
            // The pattern that Window7.StringSearch builds from its three search boxes.
            string pattern = "(?=.*" + "antigen" + ")(?=.*" + "VIRUS" + ")" + "(?=.*" + "influenza" + ")";

            ArrayList found = loader.ReturnsearchedXML(standardStore, "codesetname", pattern);

            Assert.Equal(new object[] { "Influenza A virus antigen", "Influenza B virus antigen" }, found.ToArray());
        }

        [Fact]
        public void SearchedNameGivesItsCodeOrEmpty()
        {
            // Only a whole name gives a code; the part "Measles" gives an empty string. The
            // Rubella name matches, but its row has no codesetno, which also gives an empty
            // string.
            Assert.Equal("200", loader.ReturnsearchedXMLNo(standardStore, "Table", "codesetname", "codesetno", "Measles virus antibody"));
            Assert.Equal("", loader.ReturnsearchedXMLNo(standardStore, "Table", "codesetname", "codesetno", "Measles"));
            Assert.Equal("", loader.ReturnsearchedXMLNo(standardStore, "Table", "codesetname", "codesetno", "Rubella virus antibody"));
        }

        [Fact]
        public void TripletKeepsFirstEntryForCodeUntilRemoved()
        {
            Hashtable codes = new Hashtable();
            Hashtable names = new Hashtable();
            ValueTriplet triplet = new ValueTriplet();

            // A second add for the same local code does not replace the first: 100 and its name
            // stay. Once the entry is removed, NONE can take its place.
            triplet.AddTriplet(codes, names, "FLU A", "100", "Influenza A virus antigen");
            triplet.AddTriplet(codes, names, "FLU A", "NONE", "NONE");
            Assert.Equal("100", codes["FLU A"]);
            Assert.Equal("Influenza A virus antigen", names["FLU A"]);

            triplet.RemoveTriplet(codes, names, "FLU A");
            triplet.AddTriplet(codes, names, "FLU A", "NONE", "NONE");
            Assert.Equal("NONE", codes["FLU A"]);
        }
    }
}
