// Stand-in for the PHIN VADS client types (namespace VadsClient): the vocabulary service interface,
// its result and search-criteria objects and the search type constants, with only the members
// that VadsData uses.
namespace VadsClient
{
    using System.Collections.Generic;

    public interface VocabService
    {
        ValueSetResultDto getAllValueSets();
        CodeSystemResultDto getAllCodeSystems();
        ViewResultDto getAllViews();
        GroupResultDto getAllGroups();
        ViewVersionResultDto getViewVersionByViewNameAndVersionNumber(string viewName, int versionNumber);
        ValueSetVersionResultDto getValueSetVersionsByViewVersionId(string viewVersionId);
        ValueSetResultDto getValueSetByOid(string oid);
        ValueSetResultDto getValueSetsByGroupName(string groupName);
        ValueSetConceptResultDto findValueSetConcepts(ValueSetConceptSearchCriteriaDto criteria, int pageNumber, int pageSize);
        CodeSystemConceptResultDto findCodeSystemConcepts(CodeSystemConceptSearchCriteriaDto criteria, int pageNumber, int pageSize);
    }

    public class SearchTypes
    {
        public const int CONTAINS = 2;
    }

    public class ValueSet { public string name; public string oid; }
    public class CodeSystem { public string name; public string oid; }
    public class View { public string name; public string id; }
    public class Group { public string name; public string id; }
    public class ViewVersion { public string id; }
    public class ValueSetVersion { public string valueSetOid; }
    public class ValueSetConcept { public string conceptCode; public string cdcPreferredDesignation; }
    public class CodeSystemConcept { public string conceptCode; public string sdoPreferredDesignation; }

    public class ValueSetResultDto { public int totalResults; public List<ValueSet> valueSet; }
    public class CodeSystemResultDto { public int totalResults; public List<CodeSystem> codeSystems; }
    public class ViewResultDto { public int totalResults; public List<View> views; }
    public class GroupResultDto { public int totalResults; public List<Group> groups; }
    public class ViewVersionResultDto { public int totalResults; public List<ViewVersion> viewVersions; }
    public class ValueSetVersionResultDto { public int totalResults; public List<ValueSetVersion> valueSetVersions; }
    public class ValueSetConceptResultDto { public int totalResults; public List<ValueSetConcept> valueSetConcepts; }
    public class CodeSystemConceptResultDto { public int totalResults; public List<CodeSystemConcept> codeSystemConcepts; }

    public class ValueSetConceptSearchCriteriaDto
    {
        public bool conceptCodeSearch;
        public bool conceptNameSearch;
        public bool preferredNameSearch;
        public bool alternateNameSearch;
        public bool filterByViews;
        public bool filterByGroups;
        public bool filterByValueSets;
        public bool filterByCodeSystems;
        public int versionOption;
        public string searchText;
        public int searchType;
        public List<string> valueSetOids;
    }

    public class CodeSystemConceptSearchCriteriaDto
    {
        public bool alternateNameSearch;
        public bool codeSearch;
        public bool nameSearch;
        public bool preferredNameSearch;
        public bool definitionSearch;
        public bool filterByCodeSystems;
        public string searchText;
        public int searchType;
        public List<string> codeSystemOids;
    }
}
