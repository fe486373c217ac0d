/*
 * Builds two report blocks that summarize privilege sets, account edit rights and extended
 * privileges across one or more parsed report documents. Each block method wraps every target node
 * in a DatumCommon. It then fills that datum's keyValueStore in a parallel loop with per-file
 * collections read from currentQueryMemory, and afterwards sorts the datums by file name. The
 * sorted datums, plus the store returned by aggregateKeyValueStore, feed a fixed sequence of row
 * builders, one row per metric. The extended-privilege block resolves each privilege to active
 * accounts through convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems, which walks the XML
 * rather than the cached account results.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Xml;

namespace PelriTia
{
    partial class ReportCardAggregator
    {
        /// <summary>
        /// Produces the "Privilege Sets" block. Per file, it splits privilege sets by whether they
        /// have active accounts, then finds which active sets, and which active accounts using
        /// them, can edit records, layouts, scripts or value lists. The key strings written into
        /// each keyValueStore here must match the keys passed to the row builders further down, or
        /// a row reads a missing collection.
        /// </summary>
        private Block generatePrivilegeSetsBlock(List<XmlNode> targetNodes)
        {
            Block returnBlock = new Block("Privilege Sets");

            // One datum per target node, in the same order as targetNodes; the parallel loop below
            // fills each datum in place.
            var aggregateData = targetNodes.ConvertAll((obj) => { return new DatumCommon(obj); });

            // Iterations run concurrently and all read the shared currentQueryMemory; each one
            // writes its own datum's fileName and keyValueStore, plus detailData on the items it
            // retrieved.
            System.Threading.Tasks.Parallel.ForEach(aggregateData, (obj) =>
            {
                var n = obj.node;
                var psAndAccounts = obj;

                // The file name is the key for every cached query result below and is later
                // stamped onto each item, so it is read before any retrieval.
                var aggregationFileName = n.xmlStringByXPath("/FMPReport/File/@name");
                psAndAccounts.fileName = aggregationFileName;

                var privilegeSets = currentQueryMemory.retrieveResultsFor(XMLQueryType.PrivilegeSets, aggregationFileName);
                // An account counts as active only when its ACCOUNT_Active detail is exactly the
                // string "True"; any other value, including "true", leaves it out of every account
                // metric in this block.
                var activeAccounts = currentQueryMemory.retrieveResultsFor(XMLQueryType.Accounts, aggregationFileName).ToList().FindAll((fin) => fin.detailData["ACCOUNT_Active"] == "True");
                // The inactive and active lists are exact complements: a set whose count string is
                // "0" goes only to the first, and any other string only to the second. Example:
                // counts "0", "3", "0" give two inactive sets and one active set.
                var privilegeSetsInactive = privilegeSets.ToList().FindAll((fin) => fin.detailData["PRIVILEGESET_ActiveAccountsCount"] == "0");
                var privilegeSetsActive = privilegeSets.ToList().FindAll((fin) => fin.detailData["PRIVILEGESET_ActiveAccountsCount"] != "0");

                // Only sets with active accounts are tested, so an inactive set never counts
                // toward any edit metric. A set qualifies for layout editing in three cases:
                // layout creation is allowed, layout access is Modifiable, or layout access is
                // Custom and at least one listed layout is Modifiable.
                var psaLayoutEditPriv = privilegeSetsActive.FindAll((fin) =>
                {
                    var fins = fin.xmlNode;
                    // A set item without an XML node cannot be inspected and is treated as having
                    // no edit right.
                    if (fins != null)
                    {
                        if (fins.xmlStringByXPath("./Layouts/@allowCreation") == "True") return true;
                        if (fins.xmlStringByXPath("./Layouts/@value") == "Modifiable") return true;
                        // The per-layout list is consulted only under Custom; under any other
                        // value the list is not examined.
                        if (fins.xmlStringByXPath("./Layouts/@value") == "Custom")
                            if (fins.nodeArrayForPath("./Layouts/LayoutList/Layout/LayoutAccess[@value='Modifiable']").Count > 0) return true;
                    }
                    return false;
                });
                // Only names are kept, because the account filter below tests membership by name.
                var psaLayoutEditPrivNames = psaLayoutEditPriv.ConvertAll((conv) => conv.name);
                // Accounts are matched by the exact, case-sensitive text of their
                // ACCOUNT_PrivilegeSet detail against the qualifying set names. Example: if
                // "Editor" qualifies and "Viewer" does not, an active account assigned "Editor" is
                // included and one assigned "Viewer" is not.
                var psaLayoutEditAcct = activeAccounts.FindAll((fin) => psaLayoutEditPrivNames.Contains(fin.detailData["ACCOUNT_PrivilegeSet"]));

                // Same three-step test as for layouts, applied to the ValueLists element and its
                // per-value-list Access entries.
                var psaValueListEditPriv = privilegeSetsActive.FindAll((fin) =>
                {
                    var fins = fin.xmlNode;
                    if (fins != null)
                    {
                        if (fins.xmlStringByXPath("./ValueLists/@allowCreation") == "True") return true;
                        if (fins.xmlStringByXPath("./ValueLists/@value") == "Modifiable") return true;
                        if (fins.xmlStringByXPath("./ValueLists/@value") == "Custom")
                            if (fins.nodeArrayForPath("./ValueLists/ValueListList/ValueList/Access[@value='Modifiable']").Count > 0) return true;
                    }
                    return false;
                });
                var psaValueListEditPrivNames = psaValueListEditPriv.ConvertAll((conv) => conv.name);
                var psaValueListEditAcct = activeAccounts.FindAll((fin) => psaValueListEditPrivNames.Contains(fin.detailData["ACCOUNT_PrivilegeSet"]));

                // Same test again for scripts, reading the Scripts element and its per-script
                // Access entries.
                var psaScriptEditPriv = privilegeSetsActive.FindAll((fin) =>
                {
                    var fins = fin.xmlNode;
                    if (fins != null)
                    {
                        if (fins.xmlStringByXPath("./Scripts/@allowCreation") == "True") return true;
                        if (fins.xmlStringByXPath("./Scripts/@value") == "Modifiable") return true;
                        if (fins.xmlStringByXPath("./Scripts/@value") == "Custom")
                            if (fins.nodeArrayForPath("./Scripts/ScriptList/Script/Access[@value='Modifiable']").Count > 0) return true;
                    }
                    return false;
                });
                var psaScriptEditPrivNames = psaScriptEditPriv.ConvertAll((conv) => conv.name);
                var psaScriptEditAcct = activeAccounts.FindAll((fin) => psaScriptEditPrivNames.Contains(fin.detailData["ACCOUNT_PrivilegeSet"]));

                // Record editing uses a different rule. The blanket values CreateEdit and
                // CreateEditDelete qualify directly. Under Custom, a set qualifies if any table
                // allows Edit or Delete as True or Limited, or Create as True. Limited access
                // therefore counts as edit access here.
                var psaRecordEditPriv = privilegeSetsActive.FindAll((fin) =>
                {
                    var fins = fin.xmlNode;
                    if (fins != null)
                    {
                        if (new List<string> { "CreateEdit", "CreateEditDelete" }.Contains(fins.xmlStringByXPath("./Records/@value"))) return true;
                        // The XPath union returns matches from all three table permissions
                        // together, so a single matching table anywhere is enough.
                        if (fins.xmlStringByXPath("./Records/@value") == "Custom")
                            if (fins.nodeArrayForPath(@"./Records/TableList/Table/Edit[@value='True' or @value='Limited'] | ./Records/TableList/Table/Delete[@value='True' or @value='Limited'] | ./Records/TableList/Table/Create[@value='True']").Count > 0) return true;
                    }
                    return false;
                });
                var psaRecordEditPrivNames = psaRecordEditPriv.ConvertAll((conv) => conv.name);
                var psaRecordEditAcct = activeAccounts.FindAll((fin) => psaRecordEditPrivNames.Contains(fin.detailData["ACCOUNT_PrivilegeSet"]));

                // privilegeSets is stored as retrieved; each derived List is wrapped in a new
                // ObservableCollection, which copies its items.
                psAndAccounts.keyValueStore["privilegeSets"] = privilegeSets;
                psAndAccounts.keyValueStore["activeAccounts"] = new ObservableCollection<BrowserItem>(activeAccounts);
                psAndAccounts.keyValueStore["privilegeSetsInactive"] = new ObservableCollection<BrowserItem>(privilegeSetsInactive);
                psAndAccounts.keyValueStore["privilegeSetsActive"] = new ObservableCollection<BrowserItem>(privilegeSetsActive);
                psAndAccounts.keyValueStore["psaLayoutEditPriv"] = new ObservableCollection<BrowserItem>(psaLayoutEditPriv);
                psAndAccounts.keyValueStore["psaLayoutEditAcct"] = new ObservableCollection<BrowserItem>(psaLayoutEditAcct);
                psAndAccounts.keyValueStore["psaValueListEditPriv"] = new ObservableCollection<BrowserItem>(psaValueListEditPriv);
                psAndAccounts.keyValueStore["psaValueListEditAcct"] = new ObservableCollection<BrowserItem>(psaValueListEditAcct);
                psAndAccounts.keyValueStore["psaScriptEditPriv"] = new ObservableCollection<BrowserItem>(psaScriptEditPriv);
                psAndAccounts.keyValueStore["psaScriptEditAcct"] = new ObservableCollection<BrowserItem>(psaScriptEditAcct);
                psAndAccounts.keyValueStore["psaRecordEditPriv"] = new ObservableCollection<BrowserItem>(psaRecordEditPriv);
                psAndAccounts.keyValueStore["psaRecordEditAcct"] = new ObservableCollection<BrowserItem>(psaRecordEditAcct);

                // Every item in every stored collection gets the file name it came from, so rows
                // that merge several files can still tell items apart. An item held under several
                // keys is written once per key, with the same value each time.
                foreach (var keyValueObject in psAndAccounts.keyValueStore)
                {
                    keyValueObject.Value.ToList().ForEach(filt =>
                    {
                        filt.detailData["AGGREGATE_FileName"] = aggregationFileName;
                    });
                }
            });

            //sort by filename so that first item filename can be used
            aggregateData.Sort((x, y) =>
            {
                // Sorting needs fileName, which is assigned only inside the parallel loop, so it
                // must follow that loop; a null fileName on the left side would throw here.
                return x.fileName.CompareTo(y.fileName);
            });

            // Both stay null when several files are compared; with exactly one target node they
            // carry that node and its file name into every row builder.
            string singleFileName = null;
            XmlNode targetInspectNode = null;
            // targetNodes and aggregateData have the same length, so either count decides the
            // single-file case.
            if (targetNodes.Count == 1)
            {
                targetInspectNode = targetNodes[0];
                singleFileName = (targetNodes[0]).xmlStringByXPath("/FMPReport/File/@name");
            }

            // Built after the sort, from the fully populated datums.
            var mySplitKeyValueStore = aggregateKeyValueStore(aggregateData);

            // Row order here is the display order. Repeated indentSpaces nest the active and
            // inactive split under the count, and nest the edit rows under the active sets.
            returnBlock.rows.Add(blockRowForCountPerFile("Privilege Set Count", "privilegeSets", "Privilege Set Count", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "While there is often no remedy for it, large numbers of privilege sets may pose a maintenance challenge as the system grow with time.", "privilege sets per file average", singleFileName));

            // The key after aggregateData names the wider collection a subset was drawn from: both
            // the inactive and active splits pair with privilegeSets.
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "With Zero Active Accounts", "privilegeSetsInactive", "Privilege Sets Without Active Accounts", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSets", "Privilege Sets without active accounts may indicate the presence of deprecated privilege schemes.", "of privilege sets have zero active accounts", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "With Active Accounts", "privilegeSetsActive", "Privilege Sets With Active Accounts", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSets", "While there is often no remedy for it, large numbers of privilege sets may pose a maintenance challenge as the system grow with time.", "of privilege sets contain active accounts", singleFileName));

            // Set-level edit rows pair with privilegeSetsActive, the list their predicates
            // filtered, and use the PrivilegeSets query type.
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Record Edit Access", "psaRecordEditPriv", "Privilege Sets With Record Edit", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSetsActive", "These privilege sets have the ability to edit some record somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of privilege sets (with active accounts) permit record editing", singleFileName));
            // Account rows pair with activeAccounts and use the Accounts query type, one indent
            // level deeper than the matching set row.
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + indentSpaces + "Record Edit Access - Accounts", "psaRecordEditAcct", "Accounts With Record Edit", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "These accounts have the ability to edit some record somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of active accounts permit record editing", singleFileName));

            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Layout Edit Access", "psaLayoutEditPriv", "Privilege Sets With Layout Edit", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSetsActive", "These privilege sets have the ability to edit some layout somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of privilege sets (with active accounts) permit layout editing", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + indentSpaces + "Layout Edit Access - Accounts", "psaLayoutEditAcct", "Accounts With Layout Edit", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "These accounts have the ability to edit some layout somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of active accounts permit layout editing", singleFileName));

            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Script Edit Access", "psaScriptEditPriv", "Privilege Sets With Script Edit", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSetsActive", "These privilege sets have the ability to edit some script somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of privilege sets (with active accounts) permit script editing", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + indentSpaces + "Script Edit Access - Accounts", "psaScriptEditAcct", "Accounts With Script Edit", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "These accounts have the ability to edit some script somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of active accounts permit script editing", singleFileName));

            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + "Value List Edit Access", "psaValueListEditPriv", "Privilege Sets With Value List Edit", targetInspectNode, XMLQueryType.PrivilegeSets, mySplitKeyValueStore, aggregateData, "privilegeSetsActive", "These privilege sets have the ability to edit some value list somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of privilege sets (with active accounts) permit value list editing", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + indentSpaces + indentSpaces + "Value List Edit Access - Accounts", "psaValueListEditAcct", "Accounts With Value List Edit", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "These accounts have the ability to edit some value list somewhere, even if it is limited by a calculation.  Any calculation-limited editing is assumed to be true at least some of the time.", "of active accounts permit value list editing", singleFileName));

            return returnBlock;
        }

        /// <summary>
        /// Produces the "Extended Privileges" block with the same datum, parallel fill, sort and
        /// row pattern as the privilege-set block. Here each metric is the set of active accounts
        /// reachable through one named extended privilege.
        /// </summary>
        private Block generateExtendedPrivilegesBlock(List<XmlNode> targetNodes)
        {
            Block returnBlock = new Block("Extended Privileges");

            var aggregateData = targetNodes.ConvertAll((obj) => { return new DatumCommon(obj); });

            // As above, each iteration handles one file and writes its own datum's fields.
            System.Threading.Tasks.Parallel.ForEach(aggregateData, (obj) =>
            {
                var n = obj.node;
                var psAndAccounts = obj;

                var aggregationFileName = n.xmlStringByXPath("/FMPReport/File/@name");
                psAndAccounts.fileName = aggregationFileName;

                var extendedPrivileges = currentQueryMemory.retrieveResultsFor(XMLQueryType.ExtendedPrivileges, aggregationFileName);
                // Each filter keeps the extended privileges whose name equals one fixed string
                // exactly. The filters are independent, and a privilege matching none of the nine
                // names still counts in extendedPrivileges.
                var extendedPrivsWebDirect = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmwebdirect");
                var extendedPrivsODBCJDBC = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmxdbc");
                var extendedPrivsFMPRemote = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmapp");
                var extendedPrivsXMLWebPub = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmxml");
                var extendedPrivsPHP = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmphp");
                var extendedPrivsDisableApplescriptActiveX = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmscriptdisabled");
                var extendedPrivsEnableApplescriptActiveX = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmextscriptaccess");
                var extendedPrivsEnableURLScripts = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmurlscript");
                var extendedPrivsEnableRest = extendedPrivileges.ToList().FindAll((fin) => fin.name == "fmrest");

                // Each filtered list is resolved to accounts by walking the privilege sets it
                // lists in the XML; an empty filtered list yields an empty account collection.
                var privsWebDirectAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsWebDirect));
                var privsODBCJDBCAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsODBCJDBC));
                var privsFmpRemoteAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsFMPRemote));
                var privsXMLWebPubAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsXMLWebPub));
                var privsPHPAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsPHP));
                var privsAppleScriptActiveXAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsDisableApplescriptActiveX));
                var privsEnableAppleScriptActiveXAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsEnableApplescriptActiveX));
                var privsURLScriptAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsEnableURLScripts));
                var privsRestAccounts = convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(new ObservableCollection<BrowserItem>(extendedPrivsEnableRest));

                // Used only as the comparison base for the percentage rows; it does not filter the
                // resolved accounts, which apply their own XML status test.
                var activeAccounts = currentQueryMemory.retrieveResultsFor(XMLQueryType.Accounts, aggregationFileName).ToList().FindAll((fin) => fin.detailData["ACCOUNT_Active"] == "True");

                psAndAccounts.keyValueStore["extendedPrivileges"] = extendedPrivileges;
                psAndAccounts.keyValueStore["extendedPrivsWebDirectAccounts"] = privsWebDirectAccounts;
                psAndAccounts.keyValueStore["extendedPrivsODBCJDBCAccounts"] = privsODBCJDBCAccounts;
                psAndAccounts.keyValueStore["extendedPrivsFMPRemoteAccounts"] = privsFmpRemoteAccounts;
                psAndAccounts.keyValueStore["extendedPrivsXMLWebPubAccounts"] = privsXMLWebPubAccounts;
                psAndAccounts.keyValueStore["extendedPrivsPHPAccounts"] = privsPHPAccounts;
                psAndAccounts.keyValueStore["extendedPrivsDisableApplescriptActiveXAccounts"] = privsAppleScriptActiveXAccounts;
                psAndAccounts.keyValueStore["extendedPrivsEnableApplescriptActiveXAccounts"] = privsEnableAppleScriptActiveXAccounts;
                psAndAccounts.keyValueStore["extendedPrivsEnableURLScriptsAccounts"] = privsURLScriptAccounts;
                psAndAccounts.keyValueStore["extendedPrivsEnableRestAccounts"] = privsRestAccounts;

                // Stored under the same key name as in the privilege-set block, because every
                // percentage row below names it as its comparison collection.
                psAndAccounts.keyValueStore["activeAccounts"] = new ObservableCollection<BrowserItem>(activeAccounts);

                // Same file-name stamping as in the privilege-set block, covering the raw extended
                // privileges and every resolved account list.
                foreach (var keyValueObject in psAndAccounts.keyValueStore)
                {
                    keyValueObject.Value.ToList().ForEach(filt =>
                    {
                        filt.detailData["AGGREGATE_FileName"] = aggregationFileName;
                    });
                }
            });

            //sort by filename so that first item filename can be used
            aggregateData.Sort((x, y) =>
            {
                return x.fileName.CompareTo(y.fileName);
            });

            string singleFileName = null;
            XmlNode targetInspectNode = null;
            if (targetNodes.Count == 1)
            {
                targetInspectNode = targetNodes[0];
                singleFileName = (targetNodes[0]).xmlStringByXPath("/FMPReport/File/@name");
            }

            var mySplitKeyValueStore = aggregateKeyValueStore(aggregateData);

            // The count row uses the raw extendedPrivileges collection; every percentage row below
            // compares a resolved account list against activeAccounts.
            returnBlock.rows.Add(blockRowForCountPerFile("Extended Privilege Count", "extendedPrivileges", "Extended Privilege Count", targetInspectNode, XMLQueryType.ExtendedPrivileges, mySplitKeyValueStore, aggregateData, "Larger numbers of extended privileges suggest a granular feature control system based upon extended privileges.", "extended privileges per file", singleFileName));

            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active WebDirect Accounts", "extendedPrivsWebDirectAccounts", "Active WebDirect Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Watch for number of WebDirect users conflicting with the available server licensing", "of active accounts have WebDirect access", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active FileMaker Remote Accounts", "extendedPrivsFMPRemoteAccounts", "Active FileMaker Remote Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Watch for number of FileMaker Remote users (particularly iOS users) conflicting with the available server licensing", "of active accounts have FileMaker Remote access", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active PHP Accounts", "extendedPrivsPHPAccounts", "Active PHP Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Indicative of advanced web serving integration", "of active accounts have PHP access", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active ODBC/JDBC Accounts", "extendedPrivsODBCJDBCAccounts", "Active ODBC/JDBC Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Indicative of integration with remote systems. Depending upon the nature of the integration, these connections may be brittle if affected by system changes.", "of active accounts have ODBC/JDBC access", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active XML Accounts", "extendedPrivsXMLWebPubAccounts", "Active XML Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Indicative of integration with remote systems or web serving. Depending upon the nature of the integration, these connections may be brittle if affected by system changes.", "of active accounts have XML access", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active REST Accounts", "extendedPrivsEnableRestAccounts", "Active REST Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Indicative of integration with remote systems via REST API. Depending upon the nature of the integration, these connections may be brittle if affected by system changes.", "of active accounts have REST API access", singleFileName));

            // The two script-access rows read different privilege keys, one for the disabling
            // privilege and one for the enabling one, and each is computed against activeAccounts
            // on its own.
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active Accounts with AppleScript and ActiveX <i>Disabled</i> (FMP15 only)", "extendedPrivsDisableApplescriptActiveXAccounts", "Active Accounts with AppleScript or ActiveX Disabled", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Active Accounts with AppleScript or ActiveX <i>Disabled</i>.  Based off of the extended privilege 'fmscriptdisabled', which is respected only by FileMaker Pro 15.  FileMaker Pro 16 replaced this with the extended privilege 'fmextscriptaccess' (i.e. FMP15 privilege sets opt <i>out</i> of allowing AppleScript/ActiveX access, while FMP16 privilege sets opt <i>in</i>).", "of active accounts have AppleScript and ActiveX <i>Disabled</i> (when using FMP15 only)", singleFileName));
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active Accounts with AppleScript and ActiveX <i>Enabled</i> (FMP16+)", "extendedPrivsEnableApplescriptActiveXAccounts", "Active Accounts with AppleScript or ActiveX Enabled", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Active Accounts with AppleScript or ActiveX <i>Enabled</i>.  Based off of the extended privilege 'fmextscriptaccess', which is respected by FileMaker Pro 16 and higher only.  Previously FileMaker Pro 15 used the extended privilege 'fmscriptdisabled' (i.e. FMP15 privilege sets opt <i>out</i> of allowing AppleScript/ActiveX access, while FMP16 privilege sets opt <i>in</i>).", "of active accounts have AppleScript and ActiveX <i>Enabled</i> (when using FMP16 and higher)", singleFileName));

            // The description is joined from three literals; the HTML break tags are part of the
            // displayed text.
            returnBlock.rows.Add(blockRowForPercentComparison(indentSpaces + "Active URL Script Accounts", "extendedPrivsEnableURLScriptsAccounts", "Active URL Script Accounts", targetInspectNode, XMLQueryType.Accounts, mySplitKeyValueStore, aggregateData, "activeAccounts", "Indicative of integration with external systems via URL (ex: mobile apps via URL callback). Depending upon the nature of the integration, these connections may be brittle if affected by system changes." +
                "<br><br>" +
                "Opening a remote shared database via fmp URL and http(s) URL is NOT affected. The new extended privilege only controls remote performing of FileMaker scripts.", "of active accounts can run scripts via URL", singleFileName));
            return returnBlock;
        }

        /// <summary>
        /// Maps extended privilege items to the active account nodes that hold them. For each item
        /// it reads the names of the privilege sets listed under the privilege, then looks up
        /// accounts in the document's AccountCatalog that have that privilege set and an Active
        /// status.
        /// </summary>
        private ObservableCollection<BrowserItem> convertExtendedPrivilegeNodesIntoActiveAccountBrowserItems(ObservableCollection<BrowserItem> epArray)
        {
            // ConvertAll produces one node list per extended privilege. Aggregate then folds these
            // into a single list, starting from an empty seed and using the list that Merge
            // returns as the next accumulator.
            var temp = epArray.ToList().ConvertAll((conv) =>
              {
                  List<XmlNode> returnNodes = new List<XmlNode>();
                  var n = conv.xmlNode;
                  // An item without an XML node contributes an empty list instead of failing.
                  if (n != null)
                  {
                      var epPSNodes = n.nodeArrayForPath("./PrivilegeSetList/PrivilegeSet");
                      foreach (var psn in epPSNodes)
                      {
                          var psnName = psn.attributeStringForName("name");
                          // The path starts at the document root, so the lookup searches the whole
                          // report that contains the extended privilege, not just its subtree. The
                          // name passes through sanitizedXPath before being placed inside the
                          // predicate. Active status here comes from the XML status attribute, not
                          // from the ACCOUNT_Active detail used elsewhere.
                          var accountsForPrivSet = n.nodeArrayForPath("/FMPReport/File/AccountCatalog/Account[@privilegeSet=" + psnName.sanitizedXPath() + " and @status='Active']");
                          returnNodes.Merge(accountsForPrivSet);
                      }
                  }
                  return returnNodes;
              }).Aggregate(new List<XmlNode>(), (agg, x) => agg.Merge(x));
            // The combined nodes become one browser item collection, which both callers store
            // directly in keyValueStore.
            return myQueryController.buildNewHomogenousBrowseritemArrayFromNodeArray(temp);
        }
    }
}
