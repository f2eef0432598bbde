/*
 * Fetches vocabulary lists and concepts from the PHIN VADS web service through a Hessian proxy and
 * copies them into collections the caller passes in. Each method creates its own proxy, so no
 * state is kept between calls. Results go into a pair: an ArrayList of display names in service
 * order and a Hashtable mapping each name to an OID, id or concept code. The setType argument
 * picks the branch, and a value that matches no branch leaves the collections untouched.
 */
namespace UniversalMapper_05
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;
    using hessiancsharp.client;
    using VadsClient;

    public class VadsData
    {
        /// <summary>
        /// setType is compared case-sensitively with "ValueSets", "CodeSets", "Views" and "Groups";
        /// views and groups map each name to the item's id, value sets and code systems to its OID.
        /// </summary>
        public void SetLists(string setType, ArrayList listNames, Hashtable listValues)
        {
            CHessianProxyFactory factory = new CHessianProxyFactory();
            VocabService vocabService = (VocabService)factory.Create(typeof(VocabService), "http://phinvads.cdc.gov/vocabService/v2");

            if (setType == "ValueSets")
            {
                // Each branch fetches the whole catalogue in one call, clears both collections,
                // then walks totalResults entries.
                ValueSetResultDto vars = vocabService.getAllValueSets();
                listValues.Clear();
                listNames.Clear();

                for (int jk = 0; jk < vars.totalResults; jk++)
                {
                    ValueSet valueSet = vars.valueSet[jk];
                    listNames.Add(valueSet.name);
                    // Hashtable.Add throws ArgumentException when two items share a name, which
                    // stops the fill part-way after the collections were already cleared.
                    listValues.Add(valueSet.name, valueSet.oid);
                }
            }

            if (setType == "CodeSets")
            {
                CodeSystemResultDto cdset = vocabService.getAllCodeSystems();
                listValues.Clear();
                listNames.Clear();

                for (int loj = 0; loj < cdset.totalResults; loj++)
                {
                    CodeSystem codeSystem = cdset.codeSystems[loj];
                    listNames.Add(codeSystem.name);
                    listValues.Add(codeSystem.name, codeSystem.oid);
                }
            }

            if (setType == "Views")
            {
                ViewResultDto viewVars = vocabService.getAllViews();

                listValues.Clear();
                listNames.Clear();

                for (int kl = 0; kl < viewVars.totalResults; kl++)
                {
                    View view = viewVars.views[kl];
                    listNames.Add(view.name);
                    listValues.Add(view.name, view.id);
                }
            }

            if (setType == "Groups")
            {
                GroupResultDto gpDto = vocabService.getAllGroups();

                listValues.Clear();
                listNames.Clear();

                for (int kl = 0; kl < gpDto.totalResults; kl++)
                {
                    Group group = gpDto.groups[kl];
                    listNames.Add(group.name);
                    listValues.Add(group.name, group.id);
                }
            }
        }

        /// <summary>
        /// Lists the value sets that belong to the one view or group named by viewgpName; setType
        /// is "Views" or "Groups", compared case-sensitively.
        /// </summary>
        public void ValueSetsfromViews(string viewgpName, string setType, ArrayList listNames, Hashtable listValues)
        {
            CHessianProxyFactory factory = new CHessianProxyFactory();
            VocabService vocabService = (VocabService)factory.Create(typeof(VocabService), "http://phinvads.cdc.gov/vocabService/v2");

            if (setType == "Views")
            {
                string viewid;
                string vsOid;

                int viewver = 0;

                // The view is looked up with version number 0 and the first returned version is
                // used; its id then selects the value set versions in that view.
                ViewVersionResultDto viewVersions = vocabService.getViewVersionByViewNameAndVersionNumber(viewgpName, viewver);
                ViewVersion viewVersion = viewVersions.viewVersions[0];
                viewid = viewVersion.id;
                ValueSetVersionResultDto valueSetVersions = vocabService.getValueSetVersionsByViewVersionId(viewid);

                listValues.Clear();
                listNames.Clear();

                for (int kl = 0; kl < valueSetVersions.totalResults; kl++)
                {
                    ValueSetVersion vsn = valueSetVersions.valueSetVersions[kl];
                    vsOid = vsn.valueSetOid;

                    // A value set version carries only an OID, so the name costs one extra service
                    // call per entry; the first value set returned is used.
                    ValueSetResultDto vsdt = vocabService.getValueSetByOid(vsOid);
                    ValueSet vs = vsdt.valueSet[0];

                    listNames.Add(vs.name);
                    listValues.Add(vs.name, vs.oid);
                }

            }

            if (setType == "Groups")
            {
                // Groups resolve by name straight to value sets, with no version lookup.
                ValueSetResultDto gpdt = vocabService.getValueSetsByGroupName(viewgpName);

                listValues.Clear();
                listNames.Clear();

                for (int kl = 0; kl < gpdt.totalResults; kl++)
                {
                    ValueSet valueSet = gpdt.valueSet[kl];

                    listNames.Add(valueSet.name);

                    listValues.Add(valueSet.name, valueSet.oid);
                }

            }

        }



        /// <summary>
        /// Searches concepts whose names contain searchString inside the one value set or code
        /// system given by oid, adding each display term to terms and its concept code to
        /// termValues. setType here is upper case: "VALUESETS", "GROUPS" and "VIEWS" all search a
        /// value set, "CODESETS" a code system. An empty searchString skips the search and leaves
        /// both collections as they were.
        /// </summary>
        public void CodesetData(string oid, string setType, string searchString, ArrayList terms, Hashtable termValues)
        {
            CHessianProxyFactory factory = new CHessianProxyFactory();
            VocabService vocabService = (VocabService)factory.Create(typeof(VocabService), "http://phinvads.cdc.gov/vocabService/v2");

            /* Default search norms */
            if (!(searchString.Equals("") || (searchString.Equals(null))))
            {
                /* Value Sets */
                List<string> valueStringArray = new List<string>();
                // The search is restricted to this one OID, passed as a single-entry list.
                valueStringArray.Add(oid);

                if (setType == "VALUESETS" || setType == "GROUPS" || setType == "VIEWS")
                {
                    ValueSetConceptSearchCriteriaDto criteria = new ValueSetConceptSearchCriteriaDto();
                    criteria.conceptCodeSearch = false;
                    criteria.conceptNameSearch = true;
                    criteria.preferredNameSearch = true;
                    criteria.alternateNameSearch = true;
                    criteria.filterByViews = false;
                    criteria.filterByGroups = false;
                    criteria.filterByValueSets = true;
                    criteria.filterByCodeSystems = false;
                    criteria.versionOption = 3;
                    criteria.searchText = searchString;
                    criteria.searchType = SearchTypes.CONTAINS;
                    criteria.valueSetOids = valueStringArray;

                    // The first call asks for page 1 with one result per page only to learn
                    // totalResults; the second asks for page 1 sized to that total, so every match
                    // arrives at once: if 37 concepts match, the second call returns all 37.
                    ValueSetConceptResultDto resultsCount = vocabService.findValueSetConcepts(criteria, 1, 1);
                    int totalResults = resultsCount.totalResults;
                    ValueSetConceptResultDto data = vocabService.findValueSetConcepts(criteria, 1, totalResults);

                    // Only termValues is cleared; terms keeps any entries the caller left in it.
                    termValues.Clear();
                    for (int uj = 0; uj < totalResults; uj++)
                    {
                        string cpd = data.valueSetConcepts[uj].cdcPreferredDesignation;
                        string conceptcd = data.valueSetConcepts[uj].conceptCode;

                        // A designation already seen is skipped, so when two concepts share one,
                        // the code returned first is kept.
                        if (!termValues.ContainsKey(cpd))
                        {
                            terms.Add(cpd);
                            termValues.Add(cpd, conceptcd);
                        }
                    }
                }

                if (setType == "CODESETS")
                {
                    /* Code Sets */
                    CodeSystemConceptSearchCriteriaDto criteria = new CodeSystemConceptSearchCriteriaDto();
                    // Only the concept name is searched, with contains matching.
                    criteria.alternateNameSearch = false;
                    criteria.codeSearch = false;
                    criteria.nameSearch = true;
                    criteria.preferredNameSearch = false;
                    criteria.definitionSearch = false;
                    criteria.filterByCodeSystems = true;
                    criteria.searchText = searchString;
                    criteria.searchType = SearchTypes.CONTAINS;
                    criteria.codeSystemOids = valueStringArray;

                    // Same two-step count-then-fetch paging as the value set search.
                    CodeSystemConceptResultDto resultsCount = vocabService.findCodeSystemConcepts(criteria, 1, 1);
                    int totalResults = resultsCount.totalResults;
                    CodeSystemConceptResultDto data = vocabService.findCodeSystemConcepts(criteria, 1, totalResults);

                    termValues.Clear();
                    for (int uj = 0; uj < totalResults; uj++)
                    {
                        // Code systems use the sdoPreferredDesignation field as the display term,
                        // where value sets use cdcPreferredDesignation.
                        string sdoPrefDsg = data.codeSystemConcepts[uj].sdoPreferredDesignation.ToString();
                        string conceptcd = data.codeSystemConcepts[uj].conceptCode.ToString();

                        // Duplicates are dropped the same way, keeping the first code for each
                        // designation.
                        if (!termValues.ContainsKey(sdoPrefDsg))
                        {
                            terms.Add(sdoPrefDsg);
                            termValues.Add(sdoPrefDsg, conceptcd);
                        }
                    }
                }
            }
        }
    }
}
