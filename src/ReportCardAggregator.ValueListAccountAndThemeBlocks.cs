/*
 * Builds three sections of a per-file report card, for value lists, accounts and themes, from one
 * or more parsed design-report XML documents. Each builder wraps every document in a DatumCommon
 * and fills that datum's keyValueStore in parallel with named item lists taken from
 * currentQueryMemory, with subsets filtered from them. Each item it stores is stamped with its
 * file name. After the parallel pass the data are sorted by file name and merged through
 * aggregateKeyValueStore. They are then turned into Block rows whose arguments name a numerator
 * key and, for comparisons, a denominator key. When exactly one document is given, its node and
 * file name are passed to every row; otherwise both stay null.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;

namespace PelriTia
{
    partial class ReportCardAggregator
    {
        /// <summary>
        /// Returns a "Value Lists" block with five rows: total value lists per file, then the
        /// static, remote and dynamic shares, and the share of dynamic lists filtered by a
        /// relationship.
        /// </summary>
        Block generateValueListsBlock(List<XmlNode> targetNodes)
        {
            Block myBlock = new Block("Value Lists");
                // One DatumCommon per input node, in input order; the parallel loop below fills
                // each one in place, so the list itself is never resized while iterations run.
                List<DatumCommon> results = targetNodes.ConvertAll(obj => new DatumCommon(obj));
                // Each iteration reads and writes only the datum it was handed; Parallel.ForEach
                // returns only after every iteration has finished, so the sort and aggregation
                // below see fully populated data.
                Parallel.ForEach(results, obj =>
                {
                    XmlNode localNode = obj.node;
                    DatumCommon localDatum = obj;
                // The file name is both the lookup key into currentQueryMemory and the sort key
                // used after the loop.
                string localFileName = localNode.xmlStringByXPath("/FMPReport/File/@name");
                    localDatum.fileName = localFileName;

                    // detailDepartment holds every value-list item for this file; the three
                    // FindAll calls below split it by item code, so an item whose code is none of
                    // the three is counted in the total but in no category.
                    ObservableCollection<BrowserItem> detailDepartment = currentQueryMemory.retrieveResultsFor(XMLQueryType.ValueLists, localFileName);
                    List<BrowserItem> localStaticLists = detailDepartment.ToList().FindAll(fin => fin.code == XMLQueryType.ValueList);
                    List<BrowserItem> localRemoteLists = detailDepartment.ToList().FindAll(fin => fin.code == XMLQueryType.ValueListRemote);
                    List<BrowserItem> localDynamicLists = detailDepartment.ToList().FindAll(fin => fin.code == XMLQueryType.ValueListField);
                    // A subset of the dynamic lists, keeping only those whose ShowRelated value is
                    // exactly the string "True"; items without an XML node are left out rather
                    // than dereferenced.
                    List<BrowserItem> localDynamicListsRelated = localDynamicLists.FindAll(
                        fin =>
                        {
                            XmlNode localXmlNode = fin.xmlNode;
                            if (localXmlNode != null && localXmlNode.xmlStringByXPath("./ShowRelated/@value") == "True") { return true; }
                            else { return false; }
                        });

                    // The retrieved collection is stored as is, while each filtered list is
                    // wrapped in a new ObservableCollection; the key names here are the ones the
                    // rows below refer to.
                    localDatum.keyValueStore["valueLists"] = detailDepartment;
                    localDatum.keyValueStore["staticLists"] = new ObservableCollection<BrowserItem>(localStaticLists);
                    localDatum.keyValueStore["remoteLists"] = new ObservableCollection<BrowserItem>(localRemoteLists);
                    localDatum.keyValueStore["dynamicLists"] = new ObservableCollection < BrowserItem>(localDynamicLists);
                    localDatum.keyValueStore["dynamicListsRelated"] = new ObservableCollection<BrowserItem>(localDynamicListsRelated);
                    // Every item in every list gets AGGREGATE_FileName, so items found under
                    // several keys are written more than once, always with this iteration's file
                    // name; this tags each item with its source file once the files are merged.
                    foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> thisKeyValuePair in localDatum.keyValueStore)
                    {
                        thisKeyValuePair.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                    }
                });
                // Parallel iterations finish in no fixed order, so results are ordered by file
                // name to give the rows a stable per-file order; the same sort is repeated in each
                // builder.
                results.Sort(delegate (DatumCommon x, DatumCommon y)
                {
                    return x.fileName.CompareTo(y.fileName);
                });

                string singleFileName = null;
                XmlNode singleNode = null;
                // Only with exactly one input document are singleNode and singleFileName set; with
                // zero or several documents both rows arguments stay null.
                if (targetNodes.Count == 1)
                {
                    singleNode = targetNodes[0];
                    singleFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
                }

                // Merges the per-file keyValueStores of the sorted results into one store keyed by
                // the same names, which every row call below reads alongside the per-file results.
                Dictionary<string, ObservableCollection<BrowserItem>> keyValueStore = aggregateKeyValueStore(results);

            // The count row uses "valueLists" alone; each comparison row below passes its own key
            // plus "valueLists" as the key it is measured against.
            myBlock.rows.Add(blockRowForCountPerFile("Value List Count", "valueLists", "Value Lists", singleNode, XMLQueryType.ValueLists, keyValueStore, results, "As the count of value lists increases, watch for multiple value lists which fulfill the same function.", "value lists per file average", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Static", "staticLists", "Static Value Lists", singleNode, XMLQueryType.ValueList, keyValueStore, results, "valueLists", "As the count of value lists increases, watch for multiple value lists which fulfill the same function.", "of value lists are static", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Remote", "remoteLists", "Remote Value Lists", singleNode, XMLQueryType.ValueListRemote, keyValueStore, results, "valueLists", "As the count of value lists increases, watch for multiple value lists which fulfill the same function.", "of value lists are remote", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Dynamic", "dynamicLists", "Dynamic Value Lists", singleNode, XMLQueryType.ValueListField, keyValueStore, results, "valueLists", "As the count of value lists increases, watch for multiple value lists which fulfill the same function.", "of value lists are dynamic", singleFileName));
            // Indented twice because its key, dynamicListsRelated, is a subset of dynamicLists,
            // yet it is still compared against the full valueLists total, as its text says.
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Only Related Values", "dynamicListsRelated", "Dynamic Value Lists - Only Related Values", singleNode, XMLQueryType.ValueListField, keyValueStore, results, "valueLists", "As the count of value lists increases, watch for multiple value lists which fulfill the same function.", "of value lists are dynamic, filtered by a relationship",singleFileName));

            return myBlock;
        }

        /// <summary>
        /// Returns an "Accounts" block: total accounts, active versus inactive shares, several
        /// breakdowns of active accounts, active guests among guest accounts, and two per-file rows
        /// for account-management steps and default on-open accounts.
        /// </summary>
        Block generateAccountsBlock(List<XmlNode> targetNodes)
        {
            Block myBlock = new Block("Accounts");
                List<DatumCommon> results = targetNodes.ConvertAll(obj => new DatumCommon(obj));
                Parallel.ForEach(results, obj =>
                {
                    XmlNode localNode = obj.node;
                    DatumCommon localDatum = obj;
                string localFileName = localNode.xmlStringByXPath("/FMPReport/File/@name");
                    localDatum.fileName = localFileName;
                    // Reads the names of privilege sets with ids 1, 2 and 3 from this file's
                    // catalog, so the checks below match accounts by set name as stored in
                    // ACCOUNT_PrivilegeSet, not by id.
                    string privilegeSetAdminName = localNode.xmlStringByXPath("/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@id='1']/@name");
                    string privilegeSetFullAccessName = localNode.xmlStringByXPath("/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@id='2']/@name");
                    string privilegeSetLimitedAccessName = localNode.xmlStringByXPath("/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@id='3']/@name");
                    // These three names define "standard" privilege sets for this file; an account
                    // using any other set name counts as custom.
                    List<string> standardPrivilegeSetNames = new List<string>() { privilegeSetAdminName, privilegeSetFullAccessName, privilegeSetLimitedAccessName };

                    ObservableCollection<BrowserItem> localAccounts = currentQueryMemory.retrieveResultsFor(XMLQueryType.Accounts, localFileName);
                    // Active state is matched as the exact strings "False" and "True", so an
                    // account with any other ACCOUNT_Active value falls into neither list.
                    List<BrowserItem> localAccountsDisabled = localAccounts.ToList().FindAll(fin => fin.detailData["ACCOUNT_Active"] == "False");
                    List<BrowserItem> localAccountsEnabled = localAccounts.ToList().FindAll(fin => fin.detailData["ACCOUNT_Active"] == "True");
                    // External accounts are active accounts whose managedBy attribute is exactly
                    // "External"; items lacking an XML node are excluded.
                    List<BrowserItem> localAccountsEnabledExternal = localAccountsEnabled.FindAll(fin => {
                        XmlNode localXmlNode = fin.xmlNode;
                        return localXmlNode != null && localXmlNode.xmlStringByXPath("./@managedBy") == "External";
                    });
                    // Any active account whose managedBy is neither "External" nor "FileMaker"
                    // counts here, so this list holds every other authentication source found in
                    // the XML.
                    List<BrowserItem> localAccountsEnabledOAuth = localAccountsEnabled.FindAll(fin => {
                        XmlNode localXmlNode = fin.xmlNode;
                        return localXmlNode != null && localXmlNode.xmlStringByXPath("./@managedBy") != "External" && localXmlNode.xmlStringByXPath("./@managedBy") != "FileMaker";
                    });
                    // Only the name of the id 1 set is matched here, so accounts on the id 2 or id
                    // 3 sets are not counted in this row.
                    List<BrowserItem> localAccountsEnabledFullAccess = localAccountsEnabled.FindAll(fin => fin.detailData["ACCOUNT_PrivilegeSet"] == privilegeSetAdminName);
                    List<BrowserItem> localAccountsEnabledBlankPassword = localAccountsEnabled.FindAll(fin => fin.detailData["ACCOUNT_EmptyPassword"] == "True");
                    List<BrowserItem> localAccountsEnabledOverridePassword = localAccountsEnabled.FindAll(fin => fin.detailData["ACCOUNT_ChangePassword"] == "True");
                    // List.Contains compares each account's set name against the three standard
                    // names read above.
                    List<BrowserItem> localAccountsEnabledStandardPrivilegeSets = localAccountsEnabled.FindAll(fin => standardPrivilegeSetNames.Contains(fin.detailData["ACCOUNT_PrivilegeSet"]));
                    // Custom accounts are the active accounts not in the standard list, so the two
                    // always add up to the active total: with 10 active accounts and 7 on standard
                    // sets, 3 are custom. The HashSet keeps each item at most once.
                    HashSet<BrowserItem> localAccountsEnabledCustomPrivilegeSets = new HashSet<BrowserItem>();
                    foreach (BrowserItem thisItem in localAccountsEnabled)
                    {
                        if (localAccountsEnabledStandardPrivilegeSets.Contains(thisItem) == false ) { localAccountsEnabledCustomPrivilegeSets.Add(thisItem); }
                    }
                    // Guest accounts are found by COMMON_FMPID "1" across all accounts, active or
                    // not; the next filter keeps the active ones, and the guest row compares that
                    // subset against accountsGuest rather than against all accounts.
                    List<BrowserItem> localAccountsGuest = localAccounts.ToList().FindAll(
                        fin => fin.detailData["COMMON_FMPID"] == "1");
                    List<BrowserItem> localAccountsGuestActive = localAccountsGuest.FindAll(
                        fin => fin.detailData["ACCOUNT_Active"] == "True");
                    ObservableCollection<BrowserItem> localSteps = currentQueryMemory.retrieveResultsFor(XMLQueryType.StepsFlat, localFileName);
                    List<string> stepsForAccountManagementReferenceIDs = new List<string>() { "134", "135", "136", "137" }; // specific script steps which are account management
                    // Step items come from the flattened step list for this file and are matched
                    // by COMMON_FMPID against the ids listed above.
                    List<BrowserItem> localAccountSteps = localSteps.ToList().FindAll(
                        fin => stepsForAccountManagementReferenceIDs.Contains(fin.detailData["COMMON_FMPID"]));
                    // Looks up this file's own record in the controller's file list by name; the
                    // list is only read here, from every parallel iteration.
                    List<BrowserItem> localFileRecords = myQueryController.browserItemFileList.ToList().FindAll(
                        fin => fin.name == localFileName);
                    string onOpenAccountName = localNode.xmlStringByXPath("/FMPReport/File/Options/OnOpen/Account/@name");
                    List<BrowserItem> localOnOpenAccountFiles = new List<BrowserItem>();
                    // At most one entry: the file's record is added only when an on-open account
                    // name is set and exactly one file record has this name, so a missing or
                    // duplicated name leaves the list empty.
                    if (onOpenAccountName != "" && localFileRecords.Count == 1) { localOnOpenAccountFiles.Add(localFileRecords[0]); }
                // The retrieved accounts collection is stored directly; every subset below is
                // copied into a new ObservableCollection under the key its row uses.
                localDatum.keyValueStore["accounts"] = localAccounts;
                localDatum.keyValueStore["accountsDisabled"] = new ObservableCollection<BrowserItem>(localAccountsDisabled);
                localDatum.keyValueStore["accountsEnabled"] = new ObservableCollection<BrowserItem>(localAccountsEnabled);
                localDatum.keyValueStore["accountsEnabledExternal"] = new ObservableCollection<BrowserItem>(localAccountsEnabledExternal);
                localDatum.keyValueStore["accountsEnabledOAuth"] = new ObservableCollection<BrowserItem>(localAccountsEnabledOAuth);
                localDatum.keyValueStore["accountsEnabledFullAccess"] = new ObservableCollection<BrowserItem>(localAccountsEnabledFullAccess);
                localDatum.keyValueStore["accountsEnabledBlankPassword"] = new ObservableCollection<BrowserItem>(localAccountsEnabledBlankPassword);
                localDatum.keyValueStore["accountsEnabledOverridePassword"] = new ObservableCollection<BrowserItem>(localAccountsEnabledOverridePassword);
                localDatum.keyValueStore["accountsEnabledStandardPrivilegeSets"] = new ObservableCollection<BrowserItem>(localAccountsEnabledStandardPrivilegeSets);
                localDatum.keyValueStore["accountsEnabledCustomPrivilegeSets"] = new ObservableCollection<BrowserItem>(localAccountsEnabledCustomPrivilegeSets);
                localDatum.keyValueStore["accountsGuest"] = new ObservableCollection<BrowserItem>(localAccountsGuest);
                localDatum.keyValueStore["accountsGuestActive"] = new ObservableCollection<BrowserItem>(localAccountsGuestActive);
                localDatum.keyValueStore["accountSteps"] = new ObservableCollection<BrowserItem>(localAccountSteps);
                localDatum.keyValueStore["onOpenAccountFiles"] = new ObservableCollection<BrowserItem>(localOnOpenAccountFiles);
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> thisKeyValuePair in localDatum.keyValueStore)
                    {
                        thisKeyValuePair.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                    }
                });
                // Same file-name ordering as the other builders, applied after every parallel
                // iteration has finished.
                results.Sort(delegate (DatumCommon x, DatumCommon y)
                {
                    return x.fileName.CompareTo(y.fileName);
                });

                string singleFileName = null;
                XmlNode singleNode = null;
                // The single-file node and name are passed to every row below; with several files
                // they stay null.
                if (targetNodes.Count == 1)
                {
                    singleNode = targetNodes[0];
                    singleFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
                }

                // Aggregates all fifteen keys filled above across the sorted files.
                Dictionary<string, ObservableCollection<BrowserItem>> keyValueStore = aggregateKeyValueStore(results);

            myBlock.rows.Add(blockRowForCountPerFile("Account Count", "accounts", "Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "Watch for shared accounts (where the number of accounts does not match the number of users).", "accounts per file average", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Inactive Accounts", "accountsDisabled", "Inactive Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accounts", "A high number of inactive accounts suggests that the account list may not be actively maintained.", "of accounts are inactive", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active Accounts", "accountsEnabled", "Active Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accounts", "Watch for shared accounts (where the number of active accounts does not match the number of users).", "of accounts are active", singleFileName));
            // Rows indented twice are measured against accountsEnabled, the active accounts, not
            // against the full accounts total.
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Externally Authenticated", "accountsEnabledExternal", "External Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "External Authentication is generally a plus, but it is definitely something you need to be aware of.", "of active accounts are externally authenticated", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "OAuth Authenticated", "accountsEnabledOAuth", "OAuth Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "OAuth Authentication is new to FileMaker 16, and carries specific technical requirements and integration issues.", "of active accounts are authenticated via OAuth", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Full Access", "accountsEnabledFullAccess", "Full Access Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "Too many full access accounts suggests too many users with unrestricted access.", "of active accounts have full access", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Guest Access?", "accountsGuestActive", "Active Guest Accounts", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsGuest", "Guest access is a potential vector for compromise of the system.  While there are valid uses for guest access, it should generally be avoided.", "of guest accounts are active", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Blank/No Password", "accountsEnabledBlankPassword", "Accounts With No Password", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "Accounts with no password are easily compromised.  Avoid if at all possible.", "of active accounts have no password", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Override Password on Next Login", "accountsEnabledOverridePassword", "Accounts With Temporary Password", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "Accounts set to override password password on next login generally have default or aged passwords.", "of active accounts will override password on next login", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Standard Privileges", "accountsEnabledStandardPrivilegeSets", "Accounts With Standard Privileges", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "High use of standard privilege sets suggests that privileges are not very granular.  It is likely that some users have more (or less) access than is optimal.", "of active accounts use FileMaker-standard privilege sets",singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Custom Privileges", "accountsEnabledCustomPrivilegeSets", "Accounts With Custom Privileges", singleNode, XMLQueryType.Accounts, keyValueStore, results, "accountsEnabled", "As a system grows, it is easy for custom privileges to organically develop too much (or too little) access.", "of active accounts use custom privilege sets",singleFileName));
            // These last two rows use a per-file percentage: the text describes the share of files
            // having any matching item, not the share of accounts.
            myBlock.rows.Add(blockRowForCountPerFilePercent("Account Management Script Steps", "accountSteps", "Account Management Script Steps", singleNode, XMLQueryType.Steps, keyValueStore, results, "It can helpful to have automated systems to manage account access, particularly in multi-file systems.  However, caution must be exercised to ensure that these features do not become a vector for attack.", "of files have account management script steps", singleFileName));
            // onOpenAccountFiles holds at most one record per file, so its aggregate counts files
            // that have an on-open account name set.
            myBlock.rows.Add(blockRowForCountPerFilePercent("Files with Default Accounts", "onOpenAccountFiles", "Files with Default Accounts", singleNode, XMLQueryType.Files, keyValueStore, results, "Default accounts provide a malicious user with the ability to accces your file.  This can be a powerful vector for attack.  Whenever possible, remove default access in File Options.", "of files have default accounts", singleFileName));

            return myBlock;
        }

        /// <summary>
        /// Returns a "Themes" block with total themes per file, the unused share, custom styles
        /// compared with themes, and the unused share of custom styles.
        /// </summary>
        Block generateThemesBlock(List<XmlNode> targetNodes)
        {
            Block myBlock = new Block("Themes");
                List<DatumCommon> results = targetNodes.ConvertAll(obj => new DatumCommon(obj));
                Parallel.ForEach(results, obj =>
                {
                    XmlNode localNode = obj.node;
                    DatumCommon localDatum = obj;

                string localFileName = localNode.xmlStringByXPath("/FMPReport/File/@name");
                localDatum.fileName = localFileName;

                ObservableCollection<BrowserItem> localThemes = currentQueryMemory.retrieveResultsFor(XMLQueryType.Themes, localFileName);
                    // A theme is unused when its THEME_LayoutCount detail is exactly the string
                    // "0".
                    List<BrowserItem> localThemesUnused = localThemes.ToList().FindAll(fin => fin.detailData["THEME_LayoutCount"] == "0");
                    // Builds each theme's custom-style children from its XML node; a set failing
                    // the correctedCount check is swapped for a new empty collection.
                    ObservableCollection<BrowserItem> localCustomStyles = localThemes.ToList().ConvertAll(conv =>
                    {
                        XmlNode themeNode = conv.xmlNode;
                        ObservableCollection<BrowserItem> thisCustomStyleSet = myQueryController.generateChildrenFromNodeAndCode(themeNode, XMLQueryType.ThemeCustomStyles);
                        if (thisCustomStyleSet.correctedCount() != 0) { return thisCustomStyleSet;  }
                        else { return new ObservableCollection<BrowserItem>(); }
                    }).Aggregate(new ObservableCollection<BrowserItem>(), (agg, x) => agg.Merge(x));

                    // Called on the merged styles before the unused filter, which reads
                    // THEMECUSTOMSTYLE_LayoutObjectCount from each style's detailData.
                    myQueryController.detailDataOverrideForCustomStyleArray(localCustomStyles);
                    // A custom style is unused when its layout object count is exactly "0"; as the
                    // row text below states, layout part styles are not counted as unused.
                    List<BrowserItem> localCustomStylesUnused = localCustomStyles.ToList().FindAll(fin => fin.detailData["THEMECUSTOMSTYLE_LayoutObjectCount"] == "0");
                // themes and customStyles are stored as the collections built above; the two
                // unused lists are copied into new collections.
                localDatum.keyValueStore["themes"] = localThemes;
                localDatum.keyValueStore["themesUnused"] = new ObservableCollection<BrowserItem>(localThemesUnused);
                localDatum.keyValueStore["customStyles"] = localCustomStyles;
                localDatum.keyValueStore["customStylesUnused"] = new ObservableCollection<BrowserItem>(localCustomStylesUnused);
                foreach (KeyValuePair<string, ObservableCollection<BrowserItem>> thisKeyValuePair in localDatum.keyValueStore)
                    {
                        thisKeyValuePair.Value.ToList().ForEach(filt => filt.detailData["AGGREGATE_FileName"] = localFileName);
                    }
                });

                // Sorted by file name once the parallel pass is complete, matching the other two
                // builders.
                results.Sort(delegate (DatumCommon x, DatumCommon y)
                {
                    return x.fileName.CompareTo(y.fileName);
                });

                string singleFileName = null;
                XmlNode singleNode = null;
                if (targetNodes.Count == 1)
                {
                    singleNode = targetNodes[0];
                    singleFileName = targetNodes[0].xmlStringByXPath("/FMPReport/File/@name");
                }

                // Merges the four theme keys of every file into the store read by the rows.
                Dictionary<string, ObservableCollection<BrowserItem>> keyValueStore = aggregateKeyValueStore(results);

            myBlock.rows.Add(blockRowForCountPerFile("Theme Count", "themes", "Themes", singleNode, XMLQueryType.Themes, keyValueStore, results, "Large numbers of themes suggest either inconsistent styling of layouts, or multiple generations of design language present in the system.  Either one may pose a support challenge.", "themes per file average", singleFileName));
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Unused", "themesUnused", "Themes Unused", singleNode, XMLQueryType.Accounts, keyValueStore, results, "themes", "A high number of unused themes may contribute to an large total style count, which can cause a known FileMaker performance issue in the layout design interface.", "of themes are unused",singleFileName));

            // Compares customStyles against themes rather than giving a percentage, matching its
            // "styles per theme" text.
            myBlock.rows.Add(blockRowForBasicComparison("Styles", "customStyles", "Custom Styles", singleNode, XMLQueryType.Accounts, keyValueStore, results, "themes", "A high number of styles can cause a known FileMaker performance issue in the layout design interface.", "styles per theme",singleFileName));

            // Compared against customStyles, so unused styles are measured as a share of all
            // custom styles.
            myBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Unused", "customStylesUnused", "Custom Styles Unused", singleNode, XMLQueryType.Accounts, keyValueStore, results, "customStyles", "A high number of styles can cause a known FileMaker performance issue in the layout design interface.<br>Note: The usage of 'Layout Part Styles' can not be determined, due to information which is not available in the Database Design Report.  Though their usage is blank, they are not counted as 'Unused' for the purposes of this metric.", "of custom styles are unused", singleFileName));

            return myBlock;
        }
    }
}
