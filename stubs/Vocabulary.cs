// Stand-in for the PHIN VADS vocabulary service. It answers in-process from the small vocabulary
// in vads.xml, which the build copies beside the program's binaries: code systems and value sets
// with their concepts, views with numbered versions that list value sets, and groups that list
// value sets.
namespace VadsClient
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Xml.Linq;

    public class Vocabulary : VocabService
    {
        private readonly XElement vads = XElement.Load(Path.Combine(AppContext.BaseDirectory, "vads.xml"));

        private static string Attr(XElement element, string name)
        {
            return (string)element.Attribute(name);
        }

        public ValueSetResultDto getAllValueSets()
        {
            return ValueSets(vads.Elements("valueSet"));
        }

        public CodeSystemResultDto getAllCodeSystems()
        {
            List<CodeSystem> list = vads.Elements("codeSystem").Select(c => new CodeSystem { name = Attr(c, "name"), oid = Attr(c, "oid") }).ToList();
            return new CodeSystemResultDto { totalResults = list.Count, codeSystems = list };
        }

        public ViewResultDto getAllViews()
        {
            List<View> list = vads.Elements("view").Select(v => new View { name = Attr(v, "name"), id = Attr(v, "id") }).ToList();
            return new ViewResultDto { totalResults = list.Count, views = list };
        }

        public GroupResultDto getAllGroups()
        {
            List<Group> list = vads.Elements("group").Select(g => new Group { name = Attr(g, "name"), id = Attr(g, "id") }).ToList();
            return new GroupResultDto { totalResults = list.Count, groups = list };
        }

        /// <summary>
        /// Version number 0 stands for no number, which gives the most current (highest-numbered)
        /// version.
        /// </summary>
        public ViewVersionResultDto getViewVersionByViewNameAndVersionNumber(string viewName, int versionNumber)
        {
            IEnumerable<XElement> versions = vads.Elements("view").Where(v => Attr(v, "name") == viewName).Elements("version");
            if (versionNumber == 0)
            {
                versions = versions.OrderByDescending(v => (int)v.Attribute("number")).Take(1);
            }
            else
            {
                versions = versions.Where(v => (int)v.Attribute("number") == versionNumber);
            }
            List<ViewVersion> list = versions.Select(v => new ViewVersion { id = Attr(v, "id") }).ToList();
            return new ViewVersionResultDto { totalResults = list.Count, viewVersions = list };
        }

        public ValueSetVersionResultDto getValueSetVersionsByViewVersionId(string viewVersionId)
        {
            List<ValueSetVersion> list = vads.Elements("view").Elements("version").Where(v => Attr(v, "id") == viewVersionId)
                .Elements("valueSet").Select(s => new ValueSetVersion { valueSetOid = Attr(s, "oid") }).ToList();
            return new ValueSetVersionResultDto { totalResults = list.Count, valueSetVersions = list };
        }

        public ValueSetResultDto getValueSetByOid(string oid)
        {
            return ValueSets(vads.Elements("valueSet").Where(s => Attr(s, "oid") == oid));
        }

        public ValueSetResultDto getValueSetsByGroupName(string groupName)
        {
            List<string> oids = vads.Elements("group").Where(g => Attr(g, "name") == groupName).Elements("valueSet").Select(s => Attr(s, "oid")).ToList();
            return ValueSets(vads.Elements("valueSet").Where(s => oids.Contains(Attr(s, "oid"))));
        }

        private static ValueSetResultDto ValueSets(IEnumerable<XElement> sets)
        {
            List<ValueSet> list = sets.Select(s => new ValueSet { name = Attr(s, "name"), oid = Attr(s, "oid") }).ToList();
            return new ValueSetResultDto { totalResults = list.Count, valueSet = list };
        }

        public ValueSetConceptResultDto findValueSetConcepts(ValueSetConceptSearchCriteriaDto criteria, int pageNumber, int pageSize)
        {
            List<XElement> found = FindConcepts("valueSet", criteria.valueSetOids, criteria.searchText, criteria.conceptCodeSearch);
            return new ValueSetConceptResultDto
            {
                totalResults = found.Count,
                valueSetConcepts = Page(found, pageNumber, pageSize).Select(c => new ValueSetConcept { conceptCode = Attr(c, "code"), cdcPreferredDesignation = Attr(c, "name") }).ToList()
            };
        }

        public CodeSystemConceptResultDto findCodeSystemConcepts(CodeSystemConceptSearchCriteriaDto criteria, int pageNumber, int pageSize)
        {
            List<XElement> found = FindConcepts("codeSystem", criteria.codeSystemOids, criteria.searchText, criteria.codeSearch);
            return new CodeSystemConceptResultDto
            {
                totalResults = found.Count,
                codeSystemConcepts = Page(found, pageNumber, pageSize).Select(c => new CodeSystemConcept { conceptCode = Attr(c, "code"), sdoPreferredDesignation = Attr(c, "name") }).ToList()
            };
        }

        /// <summary>
        /// The concepts of the listed sets whose preferred name, or code when codeSearch is set,
        /// contains the search text, ignoring case.
        /// </summary>
        private List<XElement> FindConcepts(string kind, List<string> oids, string searchText, bool codeSearch)
        {
            return vads.Elements(kind).Where(s => oids.Contains(Attr(s, "oid"))).Elements("concept")
                .Where(c => Attr(c, "name").Contains(searchText, StringComparison.OrdinalIgnoreCase)
                    || (codeSearch && Attr(c, "code").Contains(searchText, StringComparison.OrdinalIgnoreCase)))
                .ToList();
        }

        /// <summary>
        /// Page numbers count from 1.
        /// </summary>
        private static IEnumerable<XElement> Page(List<XElement> found, int pageNumber, int pageSize)
        {
            return found.Skip((pageNumber - 1) * pageSize).Take(pageSize);
        }
    }
}
