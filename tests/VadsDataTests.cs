using System.Collections;
using UniversalMapper_05;
using Xunit;

namespace UniversalMapper_05.Tests
{
    /// <summary>
    /// Use PHIN VADS (Window5) and the VADS search of Map Data (Window7), on the stand-in service
    /// and its vocabulary, stubs/vads.xml.
    /// </summary>
    public class VadsDataTests
    {
        /// <summary>
        /// Each row gives the set type, one name expected in the list, that name's id or OID, and
        /// how many entries of that kind vads.xml holds.
        /// </summary>
        [Theory]
        [InlineData("Views", "Case Notification", "VW-1", 2)]
        [InlineData("Groups", "Laboratory", "GP-2", 2)]
        [InlineData("ValueSets", "Specimen Types", "2.999.2.2", 3)]
        [InlineData("CodeSets", "Example Specimen Codes", "2.999.1.2", 2)]
        public void SetListsFillsNamesAndIdsOfOneKind(string setType, string name, string id, int count)
        {
            // The "earlier" entry checks that SetLists empties both collections before filling
            // them. The count therefore equals the entries of that kind alone.
            ArrayList names = new ArrayList { "earlier" };
            Hashtable values = new Hashtable { { "earlier", "x" } };

            new VadsData().SetLists(setType, names, values);

            Assert.Equal(count, names.Count);
            Assert.Contains(name, names.ToArray());
            Assert.Equal(id, values[name]);
            Assert.False(values.ContainsKey("earlier"));
        }

        [Fact]
        public void SetListsLeavesListsForUnknownSetType()
        {
            ArrayList names = new ArrayList { "earlier" };
            Hashtable values = new Hashtable { { "earlier", "x" } };

            // VIEWS differs from Views only in case, and the test expects both collections
            // untouched, so set types are matched case by case.
            new VadsData().SetLists("VIEWS", names, values);

            Assert.Equal(new object[] { "earlier" }, names.ToArray());
            Assert.Single(values);
        }

        [Fact]
        public void ValueSetsfromViewsGivesNewestViewVersionOrGroupSets()
        {
            VadsData vads = new VadsData();
            ArrayList names = new ArrayList();
            Hashtable values = new Hashtable();

            // The view has more than one version in vads.xml, and the two names expected are the
            // value sets of the newest one.
            vads.ValueSetsfromViews("Case Notification", "Views", names, values);
            Assert.Equal(new object[] { "Reportable Conditions", "Test Results" }, names.ToArray());
            Assert.Equal("2.999.2.3", values["Test Results"]);

            // The same collections are passed again, and only the group's one value set is
            // expected, so the earlier two names must be cleared first.
            vads.ValueSetsfromViews("Notifiable Conditions", "Groups", names, values);
            Assert.Equal(new object[] { "Reportable Conditions" }, names.ToArray());
            Assert.Equal("2.999.2.1", values["Reportable Conditions"]);
        }

        [Fact]
        public void CodesetDataFindsValueSetTermsAndKeepsFirstCodeOfRepeatedName()
        {
            ArrayList terms = new ArrayList();
            Hashtable codes = new Hashtable();

            new VadsData().CodesetData("2.999.2.1", "VALUESETS", "INFLU", terms, codes);

            Assert.Equal(new object[] { "Influenza" }, terms.ToArray());
            Assert.Equal("RC-1", codes["Influenza"]);
        }

        [Fact]
        public void CodesetDataFindsCodeSystemTermsOfThatOidOnly()
        {
            ArrayList terms = new ArrayList();
            Hashtable codes = new Hashtable();

            new VadsData().CodesetData("2.999.1.2", "CODESETS", "swab", terms, codes);

            Assert.Equal(new object[] { "Nasal swab" }, terms.ToArray());
            Assert.Equal("ES-03", codes["Nasal swab"]);
        }

        [Fact]
        public void CodesetDataWithEmptySearchLeavesLists()
        {
            ArrayList terms = new ArrayList { "Measles" };
            Hashtable codes = new Hashtable { { "Measles", "RC-3" } };

            new VadsData().CodesetData("2.999.2.1", "VALUESETS", "", terms, codes);

            Assert.Single(terms);
            Assert.Equal("RC-3", codes["Measles"]);
        }
    }
}
