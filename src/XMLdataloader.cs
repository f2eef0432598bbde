/*
 * Reads XML files in several forms: as an XmlDocument, as a DataSet whose tables are inferred from
 * the elements, or as lists of element text chosen by tag name, attribute value, regular
 * expression or a sibling element's value. UpdateMappingXML is the one method that writes: it sets
 * codeset name and number on each row whose lclcd matches and marks that lclcd as mapped. Every
 * method opens its own file, shares no state and ignores the XmlDocument content the class
 * inherits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml;
using System.Xml.Linq;

namespace UniversalMapper_05 {
    /// <summary>
    /// Load Mapping Update codes
    /// </summary>

    public class XMLdataloader : System.Xml.XmlDocument {

        /// <summary>
        /// Releases nothing of its own; it stops finalization of this object and forces a full
        /// garbage collection.
        /// </summary>
        public void Dispose() {
            GC.SuppressFinalize(this);
            GC.Collect();
        }

        /// <summary>
        /// Load XML Document
        /// </summary>

        public XmlDocument LoadXML(string newfile) {
            XmlDocument doc = new XmlDocument();
            XmlTextReader newxmlfile = new XmlTextReader(newfile);
            // With no resolver the reader does not fetch external DTDs or entities the file refers
            // to.
            newxmlfile.XmlResolver = null;
            newxmlfile.Read();
            doc.Load(newxmlfile);
            newxmlfile.Close();
            return doc;
        }

        /// <summary>
        /// convert xml document to data
        /// </summary>

        public DataSet LoadXMLdoctodata(XmlDocument xmldoc) {
            // ReadXml infers the schema from the nodes: repeated rows such as the Table elements
            // ExportXML2 writes become one DataTable, with child elements as columns.
            XmlNodeReader resultreader = new XmlNodeReader(xmldoc);
            DataSet resultdata = new DataSet();
            resultdata.ReadXml(resultreader);
            return resultdata;
        }

        /// <summary>
        /// Load xml file to data
        /// </summary>

        public DataSet LoadXMLfiletodata(string newfile) {
            // Same load as LoadXML followed by the same conversion as LoadXMLdoctodata.
            XmlDocument doc = new XmlDocument();
            XmlTextReader newxmlfile = new XmlTextReader(newfile);
            newxmlfile.XmlResolver = null;
            newxmlfile.Read();
            doc.Load(newxmlfile);
            newxmlfile.Close();
            XmlNodeReader resultreader = new XmlNodeReader(doc);
            DataSet resultdata = new DataSet();
            resultdata.ReadXml(resultreader);
            return resultdata;
        }  //end loadxmlfiletodata

        public ArrayList Returnnodes(string newfile, string elementname) {
            XmlDocument doc = new XmlDocument();
            XmlTextReader newxmlfile = new XmlTextReader(newfile);
            newxmlfile.XmlResolver = null;
            ArrayList newarray = new ArrayList();
            newxmlfile.Read();
            doc.Load(newxmlfile);
            newxmlfile.Close();
            XmlNodeList newnodes = doc.GetElementsByTagName(elementname);
            foreach (XmlNode newnode in newnodes) {
                // InnerText joins the text of all descendants; empty elements are skipped, while
                // duplicates are kept, in document order from any depth.
                if (newnode.InnerText.Length != 0) {
                    newarray.Add(newnode.InnerText);
                }
            }
            return newarray;
        }  //end returnnodes

        public ArrayList ReturnnodeLINQ(string newfile, string elementname, string critfield, string critvalue) {
            XElement newnodes;
            newnodes = XElement.Load(newfile);
            // The comparison is exact and case-sensitive, and every elementname element must carry
            // critfield, because the attribute is read without a check; the query runs lazily
            // inside the foreach.
            IEnumerable<string> modifieditems =
                from newitem in newnodes.Descendants(elementname)
                where newitem.Attribute(critfield).Value == critvalue
                select newitem.Value;
            ArrayList newarray = new ArrayList();
            foreach (string resultitem in modifieditems) {
                newarray.Add(resultitem);
            }
            return newarray;
        } // end returnnodeslinq

        public ArrayList ReturnsearchedXML(string newfile, string elementname, string pattern) {
            XElement newnodes;
            // The pattern is a regular expression, built before the file is read, so an invalid
            // one throws first; IsMatch searches anywhere, so "ab" matches "CAB".
            System.Text.RegularExpressions.Regex reSearch =
                new System.Text.RegularExpressions.Regex(pattern,
               System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            newnodes = XElement.Load(newfile);
            IEnumerable<string> modifieditems =
                from newitem in newnodes.Descendants(elementname)
                where reSearch.IsMatch(newitem.Value)
                select newitem.Value;

            ArrayList newarray = new ArrayList();
            foreach (string resultitem in modifieditems) {
                newarray.Add(resultitem);
            }
            return newarray;
        }

        public string ReturnsearchedXMLNo(string newfile, string nodename, string elementname, string elementno, string elementvalue) {
            string resultstring = "";
            XElement newnodes = XElement.Load(newfile);
            // An empty cell is written as a missing element: a node without elementname never
            // matches, and one without elementno gives an empty string.
            IEnumerable<string> modifieditems =
                from newitem in newnodes.Descendants(nodename)
                where newitem.Element(elementname)?.Value == elementvalue
                select newitem.Element(elementno)?.Value ?? "";
            // Each match overwrites the last, so matches giving 3 then 7 return "7", and no match
            // returns the empty string.
            foreach (string resultitem in modifieditems) {
                resultstring = resultitem;
            }
            return resultstring;
        } //end ReturnsearchedXMLno

        public void UpdateMappingXML(string localXMLfile, string nodename, string lclcdValue, string codesetName, string codeSetNo) {
            XElement newnodes = XElement.Load(localXMLfile);

            // Stored lclcd values are trimmed at the end but lclcdValue is not, so a caller
            // passing trailing spaces gets no match. A row without lclcd (an empty cell) never
            // matches.
            var Codesetname = from el in newnodes.Descendants(nodename)
                              where el.Element("lclcd")?.Value.TrimEnd() == lclcdValue
                              select el.Element("Codesetname");
            var Codesetno = from el in newnodes.Descendants(nodename)
                            where el.Element("lclcd")?.Value.TrimEnd() == lclcdValue
                            select el.Element("Codesetno");
            var Mapped = from el in newnodes.Descendants(nodename)
                         where el.Element("lclcd")?.Value.TrimEnd() == lclcdValue
                         select el.Element("lclcd");

            // The three queries are deferred and run in their own loops; lclcd text is never
            // changed, so each sees the same rows. Every matching row is updated, and each needs
            // Codesetname and Codesetno children, used without a null check.
            foreach (XElement newelements in Codesetname) {
                newelements.SetValue(codesetName);
            }
            foreach (XElement newelements in Codesetno) {
                newelements.SetValue(codeSetNo);
            }

            foreach (XElement newelements in Mapped) {
                // Adds the Mapped attribute or replaces its existing value.
                newelements.SetAttributeValue("Mapped", "1");
            }
            // Rewrites the whole file even when no row matched.
            newnodes.Save(localXMLfile);
        } //end UpdateMappingXML
    }//class
}//namespace
