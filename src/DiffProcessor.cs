/*
 * Compares an original and a modified XML report document and records each difference as a
 * BrokenNodeMatch in singleFileResultsArray. checkMatchingDocuments visits fixed sections of the
 * report in a set order. For each section, checkTOCElements first tests whether it differs at all.
 * Only then does checkTopLevelElements pair the section's items by id, name or key and classify
 * each pair as changed content, moved in the hierarchy, reordered, deleted or newly created.
 * Per-section handler methods pass most structural results to handleNonRecursiveBrokenMatch and
 * drill into changed pairs with attribute, leaf-text and nested list comparisons. Every recorded
 * result goes through logAnIssue, which derives file, interface and location text from the node's
 * ancestors before appending it.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;

namespace PelriTia
{   
    /// <summary>
    /// Holds the result list and the helpers that fill it. A caller runs checkMatchingDocuments and
    /// then reads singleFileResultsArray. This class only ever adds to that list, so running a
    /// second comparison on the same instance appends to the earlier results instead of replacing
    /// them.
    /// </summary>
    class DiffProcessor
    {
        /// <summary>
        /// Every finding, in the order it was found. Only logAnIssue adds to it, and only after
        /// explodeMessageElements has filled in the message fields. Being an ObservableCollection,
        /// each Add raises a collection-changed notification, so anything bound to it sees results
        /// arrive one at a time during a comparison.
        /// </summary>
        internal ObservableCollection<BrokenNodeMatch> singleFileResultsArray = new ObservableCollection<BrokenNodeMatch>();
        /// <summary>
        /// Used only to turn a node plus the code from Toolbox.generateCodeFromNode into the
        /// display name that opens attribute, flag and deleted/created/moved messages.
        /// </summary>
        internal QueryController queryController = new QueryController();
        
        internal DiffWindow parentViewController;

        /// <summary>
        /// Entry point. Runs the section checks strictly one after another, each adding its
        /// findings through logAnIssue as it goes, so results appear grouped by section in this
        /// order. Nothing is returned. Callers read singleFileResultsArray afterwards. Sections
        /// absent from both documents still yield a MissingElement entry from checkTOCElements,
        /// which makes that section's Count non-zero and sends it into its deeper checks.
        /// </summary>
        internal void checkMatchingDocuments(XmlDocument sourceDocument, XmlDocument modifiedDocument)
        {
            Trace.WriteLine("checkMatchingDocuments----------------");

            // DocumentElement is null for a document with no root element, which is what the check
            // below guards against.
            XmlElement original = sourceDocument.DocumentElement;
            XmlElement modified = modifiedDocument.DocumentElement;
            
            // With either root missing nothing is compared and only a trace line is written, so
            // the result list gets no entry for this case.
            if (original != null && modified != null)
            {

                // The "/FMPReport" section is the whole root element. Any difference anywhere in
                // either document makes it unequal, but the follow-up only compares the root
                // element's own attributes, leaving everything deeper to the later sections.
                ObservableCollection<BrokenNodeMatch> brokenDDRReportMatches = this.checkTOCElements(original, modified, "/FMPReport", "DDR Reports");
                if (brokenDDRReportMatches.Count != 0)
                {
                    this.locateChangesInAttributes(original, modified);
                }

                // select /FMPReport/File and check differences
                ObservableCollection<BrokenNodeMatch> brokenFileMatches = this.checkTOCElements(original, modified, "/FMPReport/File", "File Metadata");
                // Each section repeats the same gate. A non-empty result means the section differs
                // or is missing on at least one side, and only then is the costlier per-item
                // comparison run.
                if (brokenFileMatches.Count != 0)
                {
                    // An XPath beginning with "/" resolves from the document root whatever the
                    // context node is, so passing the root element here still reaches the File
                    // element. Both sides must exist before attributes are compared.
                    XmlNode originalFile = original.xmlNodeByXPath("/FMPReport/File");
                    XmlNode modifiedFile = modified.xmlNodeByXPath("/FMPReport/File");
                    if (originalFile != null && modifiedFile != null)
                    {
                        this.locateChangesInAttributes(originalFile, modifiedFile);
                    }
                }
                
                // select /FMPReport/File/Options and check differences
                ObservableCollection<BrokenNodeMatch> brokenFileOptionMatches = this.checkTOCElements(original, modified, "/FMPReport/File/Options", "File Options");
                // The Options section is compared twice in this method. This first pass looks at
                // encryption, OnOpen settings, the default menu set and the window triggers
                // through handleBrokenFileOptionMatches.
                if (brokenFileOptionMatches.Count != 0)
                {
                    XmlNode originalFileOptions = original.xmlNodeByXPath("/FMPReport/File/Options");
                    XmlNode modifiedFileOptions = modified.xmlNodeByXPath("/FMPReport/File/Options");
                    if (originalFileOptions != null && modifiedFileOptions != null)
                    {
                        ObservableCollection<BrokenNodeMatch> responseBrokenMatches = new ObservableCollection<BrokenNodeMatch>();
                        // The Options pair is wrapped as ChangedContent, so
                        // handleBrokenFileOptionMatches compares it in detail,
                        // including the window triggers.
                        responseBrokenMatches.Add(new BrokenNodeMatch(originalFileOptions, modifiedFileOptions, XMLNodeMismatchType.ChangedContent, ""));
                        this.handleBrokenFileOptionMatches(responseBrokenMatches);
                    }
                }

                // select /FMPReport/File/Tables and check differences
                ObservableCollection<BrokenNodeMatch> brokenTableMatches = this.checkTOCElements(original, modified, "/FMPReport/File/BaseTableCatalog", "Tables");
                // Tables are paired by checkTopLevelElements using the default rule: by @id, or by
                // @name when the id is empty. Each changed table is then opened up to its field
                // catalog by handleBrokenTableMatches.
                if (brokenTableMatches.Count != 0)
                {
                    // search within the Base Table nodes ///---------
                    ObservableCollection<BrokenNodeMatch> individualTableMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/BaseTableCatalog/BaseTable");
                    // Receives ChangedContent, ChangedHierarchy, ChangedOrder, OriginalDeleted and
                    // NewCreated entries alike. The handler sorts them by type.
                    this.handleBrokenTableMatches(individualTableMatches);
                }

                // select /FMPReport/File/Relationships and check differences
                ObservableCollection<BrokenNodeMatch> brokenRelationshipMatches = this.checkTOCElements(original, modified, "/FMPReport/File/RelationshipGraph", "Relationships");
                // The relationship graph holds two independent lists, table occurrences and
                // relationships. Both are paired and handled separately once the graph as a whole
                // differs.
                if (brokenRelationshipMatches.Count != 0)
                {
                    // search within the Table Occurrences ///---------
                    ObservableCollection<BrokenNodeMatch> individualOccurrenceMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/RelationshipGraph/TableList/Table");
                    // Table occurrences are paired under RelationshipGraph/TableList by id or
                    // name. Each changed one gets an attribute comparison plus a check of its
                    // FileReference subnode.
                    this.handleBrokenTableOccurrenceMatches(individualOccurrenceMatches);

                    // search within the relationship nodes
                    ObservableCollection<BrokenNodeMatch> individualRelationshipMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/RelationshipGraph/RelationshipList/Relationship");
                    // Relationships are paired the same way. Their left and right tables, sort
                    // lists and join predicates are compared in handleBrokenRelationshipMatches.
                    this.handleBrokenRelationshipMatches(individualRelationshipMatches);
                }
                
                // select /FMPReport/File/ExternalSources and check differences
                ObservableCollection<BrokenNodeMatch> brokenExternalMatches = this.checkTOCElements(original, modified, "/FMPReport/File/ExternalDataSourcesCatalog", "External Data Sources");
                // The external sources catalog holds two kinds of entries, FileReference and
                // OdbcDataSource. They are paired as two separate lists, so an entry is never
                // matched against one of the other kind.
                if (brokenExternalMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> individualExternalMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ExternalDataSourcesCatalog/FileReference");
                    this.handleBrokenFileReferenceMatches(individualExternalMatches);

                    ObservableCollection<BrokenNodeMatch> individualExternalODBCMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ExternalDataSourcesCatalog/OdbcDataSource");
                    this.handleBrokenODBCReferenceMatches(individualExternalODBCMatches);
                }

                // select /FMPReport/File/AccountCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenAccountCatalogMatches = this.checkTOCElements(original, modified, "/FMPReport/File/AccountCatalog", "Accounts");
                // Accounts are paired by id, or by name when the id is empty. A changed account
                // has its attributes and Description text compared.
                if (brokenAccountCatalogMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> individualAccountMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/AccountCatalog/Account");
                    this.handleBrokenAccountMatches(individualAccountMatches);
                }


                // select /FMPReport/File/PrivilegesCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenPrivilegeSetMatches = this.checkTOCElements(original, modified, "/FMPReport/File/PrivilegesCatalog", "Privileges");
                // Privilege sets are the deepest security section. Each changed set is further
                // split into its Records, Layouts, ValueLists and Scripts access lists by
                // handleBrokenPrivilegeSetMatches.
                if (brokenPrivilegeSetMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> individualPrivilegeSetMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/PrivilegesCatalog/PrivilegeSet");
                    this.handleBrokenPrivilegeSetMatches(individualPrivilegeSetMatches);
                }

                
                // select /FMPReport/File/ExtendedPrivilegeCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenExtendedPrivilegeMatches = this.checkTOCElements(original, modified, "/FMPReport/File/ExtendedPrivilegeCatalog", "Extended Privileges");
                // Extended privileges are paired by id or name. Each changed one has its list of
                // assigned privilege sets paired in turn.
                if (brokenExtendedPrivilegeMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> individualExtendedPrivilegeMatches= this.checkTopLevelElements(original, modified, "/FMPReport/File/ExtendedPrivilegeCatalog/ExtendedPrivilege");
                    this.handleBrokenExtendedPrivilegeMatches(individualExtendedPrivilegeMatches);
                }

                // select /FMPReport/File/CustomFunctionCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenCustomFunctionMatches = this.checkTOCElements(original, modified, "/FMPReport/File/CustomFunctionCatalog", "Custom Functions");
                // Custom functions are paired by id or name. Each changed one has its attributes
                // and Calculation text compared.
                if (brokenCustomFunctionMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> insdividualCustomFunctionMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/CustomFunctionCatalog/CustomFunction");
                    this.handleBrokenCustomFunctionMatches(insdividualCustomFunctionMatches);
                }

                // select /FMPReport/File/ValueListCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenValueListMatches = this.checkTOCElements(original, modified, "/FMPReport/File/ValueListCatalog", "Value Lists");
                // Value lists are paired by id or name. Each changed one has its source, custom
                // values, primary and secondary fields and external references compared.
                if (brokenValueListMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> individualValueListMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ValueListCatalog/ValueList");
                    this.handleBrokenValueListMatches(individualValueListMatches);
                }

                // select /FMPReport/File/CustomMenuSetCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenCustomMenuSetMatches = this.checkTOCElements(original, modified, "/FMPReport/File/CustomMenuSetCatalog", "Custom Menu Sets");
                // Menu sets are paired by id or name. A changed set has its CustomMenuList paired
                // again, one menu at a time.
                if (brokenCustomMenuSetMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> insdividualCustomMenuSetMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/CustomMenuSetCatalog/CustomMenuSet");
                    this.handleBrokenCustomMenuSetMatches(insdividualCustomMenuSetMatches);
                }

                // select /FMPReport/File/CustomMenuCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenCustomMenuMatches = this.checkTOCElements(original, modified, "/FMPReport/File/CustomMenuCatalog", "Custom Menus");
                // Custom menus are paired by id or name. A changed menu has its options, base
                // menu, install condition and menu items compared.
                if (brokenCustomMenuMatches != null && brokenCustomMenuMatches.Count != 0)
                {
                    ObservableCollection<BrokenNodeMatch> insdividualCustomMenuMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/CustomMenuCatalog/CustomMenu");
                    this.handleBrokenCustomMenuMatches(insdividualCustomMenuMatches);
                }

                
                // select /FMPReport/File/ThemeCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenThemeMatches = this.checkTOCElements(original, modified, "/FMPReport/File/ThemeCatalog", "Themes");
                // With the null-conditional form, a null collection also passes this test, since
                // null is not equal to 0. checkTOCElements always returns a collection, so the
                // branch still runs only when the themes section differs or is missing.
                if (brokenThemeMatches?.Count != 0)
                {
                    Trace.WriteLine("THEMES DON'T MATCH");
                    // Themes are paired by the default rule, by id or else by name. Inside a
                    // changed theme, handleBrokenThemeStyleMatches later pairs custom styles by
                    // name alone.
                    ObservableCollection<BrokenNodeMatch> insdividualThemeMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ThemeCatalog/Theme" );
                    Trace.WriteLine(string.Format("--THEMES DELTA COUNT = {0}", insdividualThemeMatches.Count));
                    this.handleBrokenThemeMatches(insdividualThemeMatches);
                }

                // select /FMPReport/File/Layouts and check differences
                ObservableCollection<BrokenNodeMatch> brokenLayoutMatches = this.checkTOCElements(original, modified, "/FMPReport/File/LayoutCatalog", "Layouts");
                // Layouts can sit at top level or inside nested Group elements. Groups are handled
                // first, then the layouts are paired across both places at once.
                if (brokenLayoutMatches.Count != 0)
                {
                    // ROOT LEVEL GROUPS //---------
                    ObservableCollection<BrokenNodeMatch> individualLayoutGroupMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/LayoutCatalog//Group");
                    // "//Group" selects groups at any depth under the catalog. Each is matched by
                    // id, or by name when the id is empty, so a renamed or moved group shows up
                    // here.
                    this.handleBrokenGroupMatches(individualLayoutGroupMatches);

                    // search within the Layout nodes
                    ObservableCollection<BrokenNodeMatch> individualLayoutMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/LayoutCatalog/Layout___SYTERIA_CRITERIA___ | /FMPReport/File/LayoutCatalog//Group/Layout___SYTERIA_CRITERIA___");
                    // Writes one trace line per layout result with both names and the mismatch
                    // type. It has no effect on the results.
                    foreach (BrokenNodeMatch currentBrokenMatch in individualLayoutMatches)
                    {
                        Trace.WriteLine(string.Format("---------> LAYOUT DIFF - {0} / {1}  -->  {2}", currentBrokenMatch.sourceNode?.xmlNodeByXPath("./@name"), currentBrokenMatch.destinationNode?.xmlNodeByXPath("./@name"), currentBrokenMatch.mismatchType.ToString()));
                    }
                    // The union path pairs layouts by @id whether they sit at top level or in a
                    // group. A layout moved into a group is therefore still matched and reported
                    // as a hierarchy change instead of a delete plus a create.
                    this.handleBrokenLayoutMatches(individualLayoutMatches);
                }

                // select /FMPReport/File/Scripts and check differences
                ObservableCollection<BrokenNodeMatch> brokenScriptMatches = this.checkTOCElements(original, modified, "/FMPReport/File/ScriptCatalog", "Scripts");
                // Scripts are treated like layouts: folder groups at any depth first, then scripts
                // at top level or in groups, paired by @id.
                if (brokenScriptMatches.Count != 0)
                {
                    // ROOT LEVEL GROUPS //---------
                    ObservableCollection<BrokenNodeMatch> individualProvisonalGroupMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ScriptCatalog//Group");
                    this.handleBrokenGroupMatches(individualProvisonalGroupMatches);

                    // search within the Script nodes
                    ObservableCollection<BrokenNodeMatch> individualProvisionalScriptMatches = this.checkTopLevelElements(original, modified, "/FMPReport/File/ScriptCatalog/Script___SYTERIA_CRITERIA___ | /FMPReport/File/ScriptCatalog//Group/Script___SYTERIA_CRITERIA___");
                    // For each changed script, only the step list is examined in detail, through a
                    // sequence diff in compareScriptStepsInStepList.
                    this.handleBrokenScriptMatches(individualProvisionalScriptMatches);
                }

                
                // select /FMPReport/File/BaseDirectory and check differences
                ObservableCollection<BrokenNodeMatch> brokenBaseDirectoryMatches = this.checkTOCElements(original, modified, "/FMPReport/File/BaseDirectoryCatalog", "Base Directory");
                // Besides the list entries, the catalog's Options/Thumbnails attributes are also
                // checked before the individual base directories are paired.
                if (brokenBaseDirectoryMatches.Count != 0)
                {
                    // select /FMPReport/File/BaseDirectory and check differences
                    XmlNode originalBaseDirectoryNode = original.xmlNodeByXPath("/FMPReport/File/BaseDirectoryCatalog");
                    XmlNode modifiedBaseDirectoryNode = modified.xmlNodeByXPath("/FMPReport/File/BaseDirectoryCatalog");
                    if (originalBaseDirectoryNode != null && modifiedBaseDirectoryNode != null)
                    {
                        this.locateChangesInAttributesInSubNodeByXPath(original, modified, "./Options/Thumbnails");
                        // search within the Base Directory nodes ///---------
                        ObservableCollection<BrokenNodeMatch> individualBaseDirectoryMatches = this.checkTopLevelElements(originalBaseDirectoryNode, modifiedBaseDirectoryNode, "./BaseDirectoryList/BaseDirectory");
                        this.handleBrokenBaseDirectoryMatches(individualBaseDirectoryMatches);
                    }

                }


                // select /FMPReport/File/AuthFileCatalog and check differences
                ObservableCollection<BrokenNodeMatch> brokenAuthFileMatches = this.checkTOCElements(original, modified, "/FMPReport/File/AuthFileCatalog", "Security: File Access");
                // File access settings are compared in three parts: the catalog's own attributes,
                // then the inbound list, then the outbound list. Each list is paired only if its
                // container differs.
                if (brokenAuthFileMatches.Count != 0)
                {
                    // select /FMPReport/File/AuthFileCatalog attributes and check differences
                    XmlNode currentAuthFile = original.xmlNodeByXPath("/FMPReport/File/AuthFileCatalog");
                    XmlNode modifiedAuthFile = modified.xmlNodeByXPath("/FMPReport/File/AuthFileCatalog");

                    if (currentAuthFile != null && modifiedAuthFile != null)
                    {
                        this.locateChangesInAttributes(currentAuthFile, modifiedAuthFile);

                        // Each of Inbound and Outbound is compared as a whole subtree before its
                        // authorizations are paired, so an unchanged direction produces no
                        // per-item work.
                        if (!currentAuthFile.xmlNodeByXPath("./Inbound").deepIsEqualTo(modifiedAuthFile.xmlNodeByXPath("./Inbound")))
                        {
                            // search within the Inbound Approvals ///---------
                            ObservableCollection<BrokenNodeMatch> brokenFileInboundMatches = this.checkTopLevelElements(currentAuthFile, modifiedAuthFile, "./Inbound/InboundAuthorization");
                            this.handleBrokenIncomingOutgoingMatches(brokenFileInboundMatches);
                        }

                        // Outbound authorizations go to the same handler as inbound ones. The
                        // location text still differs, because extractFileMakerLocation labels
                        // both kinds by their @filenames.
                        if (!currentAuthFile.xmlNodeByXPath("./Outbound").deepIsEqualTo(modifiedAuthFile.xmlNodeByXPath("./Outbound")))
                        {
                            // search within the Outbound Approvals ///---------
                            ObservableCollection<BrokenNodeMatch> brokenFileOutboundMatches = this.checkTopLevelElements(currentAuthFile, modifiedAuthFile, "./Outbound/OutboundAuthorization");
                            this.handleBrokenIncomingOutgoingMatches(brokenFileOutboundMatches);
                        }
                    }
                }

                // select /FMPReport/File/Options and check differences

                // if nodes are present compare nodes.
                ObservableCollection<BrokenNodeMatch> brokenFileOption2Matches = this.checkTOCElements(original, modified, "/FMPReport/File/Options", "File Options");
                // This second pass over Options compares the attributes of the OnOpen account,
                // script and layout, the default menu set, the OnClose script and Encryption. Some
                // of these were also compared in the first pass, so a single change there can be
                // reported twice.
                if (brokenFileOption2Matches.Count != 0)
                {

                    XmlNode originalFileOptions = original.xmlNodeByXPath("/FMPReport/File/Options");
                    XmlNode modifiedFileOptions = modified.xmlNodeByXPath("/FMPReport/File/Options");
                    if (originalFileOptions != null && modifiedFileOptions != null)
                    {
                        // The three OnOpen subnodes are compared only if OnOpen differs as a
                        // whole. The later three are compared whenever the Options section
                        // differs.
                        if (!originalFileOptions.xmlNodeByXPath("./OnOpen").deepIsEqualTo(modifiedFileOptions.xmlNodeByXPath("./OnOpen")))
                        {
                            this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./OnOpen/Account");
                            this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./OnOpen/Script");
                            this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./OnOpen/Layout");
                        }
                        this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./DefaultCustomMenuSet/CustomMenuSet");
                        this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./OnClose/Script");
                        this.locateChangesInAttributesInSubNodeByXPath(originalFileOptions, modifiedFileOptions, "./Encryption");
                    }
                }
                
                // Marks the end of a full run in the trace output. The explicit return skips the
                // else branch.
                Trace.WriteLine("checkMatchingDocuments-- DONE"); 
                return;
            }
            else
            {
                Trace.WriteLine("Couldn't find root element.");
            }
        }

        /// <summary>
        /// Handles table results. A changed table gets its own attributes compared and, if its
        /// FieldCatalog subtree differs, its fields are paired and each changed field is checked in
        /// detail. Deleted, created, moved and reordered tables become a single message each
        /// through handleNonRecursiveBrokenMatch.
        /// </summary>
        private void handleBrokenTableMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    XmlNode sourcefieldcatalog = brokenMatch.sourceNode?.xmlNodeByXPath("./FieldCatalog");
                    XmlNode destfieldcatalog = brokenMatch.destinationNode?.xmlNodeByXPath("./FieldCatalog");
                    // The field catalog is compared as a whole first, so a table whose only change
                    // is in its own attributes skips the per-field pairing entirely.
                    if (!(sourcefieldcatalog.deepIsEqualTo(destfieldcatalog)))
                    {
                        ObservableCollection<BrokenNodeMatch> individualFieldMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./FieldCatalog/Field");
                        this.handleBrokenFieldMatches(individualFieldMatches);
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles field results. Changed fields go through the detailed definition comparison. All
        /// other result types become one summary message each.
        /// </summary>
        private void handleBrokenFieldMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));

                    this.compareSingleMatchedFieldDef(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Compares one matched pair of field definitions.
        /// locateChangesInAttributesInSubNodeByXPath looks only at the attributes of the single
        /// node a path selects, never at its children or text.
        /// compareLeafNodesWithMinimalAttributes looks at the whole selected node. That is why
        /// container nodes such as AutoEnter and their children such as AutoEnter/Serial are listed
        /// separately, and why text-bearing nodes use the leaf comparison. A subnode present on
        /// only one side is traced but not recorded by the attribute form, while the leaf form
        /// records it.
        /// </summary>
        private void compareSingleMatchedFieldDef(XmlNode sourceNode, XmlNode destNode)
        {
            this.locateChangesInAttributes(sourceNode, destNode);

            // The leaf comparison attaches the result to the two field nodes, not to the Comment
            // element. The reported location is therefore the field itself.
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Comment");

            // AutoEnter's own attributes first, then each kind of auto-enter setting under it.
            // Constant data and the calculation text are compared as leaves because their content
            // is text, not attributes.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./AutoEnter/ConstantData");
            
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Calculation");
            // Selecting text() compares only the calculation's text node, so a change in a
            // Calculation attribute is not reported by this line but by the attribute check just
            // above.
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./AutoEnter/Calculation/text()");

            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Serial");
            // Lookup settings are spread over several child elements. Each is compared on its own,
            // since an attribute check on Lookup would not see into them.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Lookup/Table");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Lookup/Field");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Lookup/NoMatchCopyOption");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./AutoEnter/Lookup/CopyConstantValue");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./AutoEnter/Lookup/CopyEmptyContent");

            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Furigana");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Furigana/Field");

            // The Validation container and each validation rule are checked separately.
            // Validation/Calculation is checked both as a leaf, for its text, and for its
            // attributes.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Validation/Calculation");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/Calculation");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/NotEmpty");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/Unique");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/Existing");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/ValueList");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/Range");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/MaxDataLength");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Validation/StrictValidation");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Validation/ErrorMessage");

            // Storage options, including remote storage and its location calculation, are compared
            // at each level for the same reason as AutoEnter.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Storage");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Storage/Remote");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Storage/Remote/Location/Calculation");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Storage/Remote/Location/Calculation");
            
            // Calculation fields keep their formula under ./Calculation. Both its attributes and
            // its full content are compared.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./Calculation");
            this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Calculation");

            // Summary fields name the summarized field and an optional additional field. Both are
            // compared by attributes.
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./SummaryInfo");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./SummaryInfo/SummaryField/Field");
            this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./SummaryInfo/AdditionalField/Field");
        }

        /// <summary>
        /// Handles table-occurrence results from the relationship graph. A changed occurrence has
        /// its attributes and those of its FileReference child compared. Other result types become
        /// summary messages.
        /// </summary>
        private void handleBrokenTableOccurrenceMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    // If FileReference exists on only one side, this produces only a trace line
                    // and no result.
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./FileReference");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles relationship results. A changed relationship has its own attributes, both table
        /// endpoints and their sort lists, and its join predicates compared.
        /// </summary>
        private void handleBrokenRelationshipMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    // SortList content is compared as text built by customStringValue. For
                    // example, a sort on table T field F of type X reads "T::F (X)", so the
                    // message names the sort fields instead of dumping raw XML.
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./LeftTable");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./LeftTable/SortList");
                    
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./RightTable");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./RightTable/SortList");
                    
                    // The union selects whichever of JoinPredicateList or JoinPredicateCatalog a
                    // document contains. When each side holds a different one, the two are
                    // compared against each other as leaves.
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./JoinPredicateList | ./JoinPredicateCatalog");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles file-reference results from the external sources catalog. Only the attributes of
        /// a changed reference are compared.
        /// </summary>
        private void handleBrokenFileReferenceMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles ODBC source results. A changed source has its attributes, three text children
        /// and the FilterTables attributes compared. Differences in ssoSpn, Username or Password
        /// are logged with the old and new text, as the leaf comparison does for any node.
        /// </summary>
        private void handleBrokenODBCReferenceMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ssoSpn");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Username");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Password");

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./FilterTables");

                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles the single Options pair wrapped in checkMatchingDocuments. The ChangedContent
        /// branch is the path normally taken. Unlike most handlers here, it reads sourceNode.Name
        /// without a null-conditional, so it relies on both nodes being present, which the caller
        /// checks.
        /// </summary>
        private void handleBrokenFileOptionMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch currentBrokenMatch in brokenMatches)
            {
                if (currentBrokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + currentBrokenMatch.sourceNode.Name + " was EDITED: " + currentBrokenMatch.sourceNode.xmlStringByXPath("./@name"));

                    // Encryption is compared both as a leaf, for its content, and by attributes,
                    // so an attribute change can show up in both messages.
                    this.compareLeafNodesWithMinimalAttributes(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./Encryption");
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./Encryption");

                    // Each OnOpen setting is its own element, so each needs its own attribute
                    // comparison.
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./OnOpen/MinimumAllowedVersion");
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./OnOpen/Account");
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./OnOpen/AllowKeychainAccessToSavePassword");
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./OnOpen/RequireIOSPasscode");
                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./OnOpen/HideAllToolbars");

                    this.locateChangesInAttributesInSubNodeByXPath(currentBrokenMatch.sourceNode, currentBrokenMatch.destinationNode, "./DefaultCustomMenuSet/CustomMenuSet");


                    // Each named trigger is looked up as WindowTriggers/<name>/Script on both
                    // sides. A trigger type missing from this list is never compared.
                    List<string> windowTriggers = new List<string> { "OnFirstWindowOpen", "OnLastWindowClose", "OnWindowOpen", "OnWindowClose", "OnFileAVPlayerChange" };
                    windowTriggers.ForEach(obj =>
                    {
                        this.processWindowTriggers(currentBrokenMatch, obj);
                    });

                    
                    
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(currentBrokenMatch);
                }
            }
        }

        /// <summary>
        /// Compares the script assigned to one window trigger. There are four cases: absent on both
        /// sides logs nothing; present only in the modified document logs an activation; present
        /// only in the original logs a deactivation; present on both but different logs a change
        /// naming both scripts. The change case is recorded with type NewCreated and the old and
        /// new script names in the message.
        /// </summary>
        private void processWindowTriggers(BrokenNodeMatch currentBrokenMatch, string triggerText)
        {
            XmlNode originalNodeTrigger = currentBrokenMatch.sourceNode.xmlNodeByXPath("./WindowTriggers/" + triggerText + "/Script");
            XmlNode modifiedNodeTrigger = currentBrokenMatch.destinationNode.xmlNodeByXPath("./WindowTriggers/" + triggerText + "/Script");

            // Both sides null is the only case dropped here. Every other combination is handled
            // below.
            if (originalNodeTrigger != null || modifiedNodeTrigger != null)
            {
                if (originalNodeTrigger == null && modifiedNodeTrigger != null)
                {
                    this.logAnIssue(new BrokenNodeMatch(originalNodeTrigger, modifiedNodeTrigger, XMLNodeMismatchType.NewCreated, "Window Trigger '" + triggerText + "' activated for script '" + modifiedNodeTrigger.attributeStringForName("name") + "'"));
                }
                else if (originalNodeTrigger != null && modifiedNodeTrigger == null)
                {
                    this.logAnIssue(new BrokenNodeMatch(originalNodeTrigger, modifiedNodeTrigger, XMLNodeMismatchType.OriginalDeleted, "Window Trigger '" + triggerText + "' deactivated"));
                }
                else if (originalNodeTrigger != null && modifiedNodeTrigger != null)
                {
                    // Two present trigger scripts that are deep-equal mean the trigger is
                    // unchanged, so nothing is logged.
                    if (!originalNodeTrigger.deepIsEqualTo(modifiedNodeTrigger))
                    {
                        this.logAnIssue(new BrokenNodeMatch(originalNodeTrigger, modifiedNodeTrigger, XMLNodeMismatchType.NewCreated, "Window Trigger '" + triggerText + "' changed from script '" + originalNodeTrigger.attributeStringForName("name") + "' to script '" + modifiedNodeTrigger.attributeStringForName("name") + "'"));
                    }
                }

            }
        }

        /// <summary>
        /// Same pattern as the other simple handlers: attributes for changed pairs, summary
        /// messages for the rest. Nothing in this class calls it.
        /// </summary>
        private void handleBrokenWindowTriggerMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode.Name + " was EDITED: " + brokenMatch.sourceNode.xmlStringByXPath("./ @name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles account results. A changed account has its attributes and its Description leaf
        /// compared.
        /// </summary>
        private void handleBrokenAccountMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Description");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles privilege set results. A changed set is examined in four independent parts:
        /// record access, layout access, value list access and script access. Each part is compared
        /// as a whole subtree first. Only if it differs are its container attributes compared and
        /// its list entries paired by id or name and passed to the matching sub-handler.
        /// </summary>
        private void handleBrokenPrivilegeSetMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./ @name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    // The null-conditional yields null when a node is missing. deepIsEqualTo is
                    // then called on that value, so the comparison of a part that is absent on a
                    // side depends on how that call treats null.
                    XmlNode originalRecordsPrivDef = brokenMatch.sourceNode?.xmlNodeByXPath("./Records");
                    XmlNode modifiedRecordsPrivDef = brokenMatch.destinationNode?.xmlNodeByXPath("./Records");

                    if (!originalRecordsPrivDef.deepIsEqualTo(modifiedRecordsPrivDef))
                    {
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Records");

                        ObservableCollection<BrokenNodeMatch> individualTableAccessMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Records/TableList/BaseTable");
                        // Each matched base table carries its own create, view, edit, delete and
                        // field-level settings, handled in
                        // handleBrokenPrivilegeSetBaseTableMatches.
                        this.handleBrokenPrivilegeSetBaseTableMatches(individualTableAccessMatches);
                    }

                    XmlNode originalLayoutsPrivDef = brokenMatch.sourceNode?.xmlNodeByXPath("./Layouts");
                    XmlNode modifiedLayoutsPrivDef = brokenMatch.destinationNode?.xmlNodeByXPath("./Layouts");

                    if (!originalLayoutsPrivDef.deepIsEqualTo(modifiedLayoutsPrivDef))
                    {
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Layouts");

                        ObservableCollection<BrokenNodeMatch> individualLayoutAccessMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Layouts/LayoutList/Layout");
                        this.handleBrokenPrivilegeSetLayoutMatches(individualLayoutAccessMatches);
                    }

                    XmlNode originalValueListPrivDef = brokenMatch.sourceNode?.xmlNodeByXPath("./ValueLists");
                    XmlNode modifiedValueListPrivDef = brokenMatch.destinationNode?.xmlNodeByXPath("./ValueLists");

                    if (!originalValueListPrivDef.deepIsEqualTo(modifiedValueListPrivDef))
                    {
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ValueLists");

                        ObservableCollection<BrokenNodeMatch> individualValueListAccessMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ValueLists/ValueListList/ValueList");
                        this.handleBrokenPrivilegeSetValueListsMatches(individualValueListAccessMatches);
                    }

                    XmlNode originalScriptsPrivDef = brokenMatch.sourceNode?.xmlNodeByXPath("./Scripts");
                    XmlNode modifiedScriptsPrivDef = brokenMatch.destinationNode?.xmlNodeByXPath("./Scripts");

                    if (!originalScriptsPrivDef.deepIsEqualTo(modifiedScriptsPrivDef))
                    {
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Scripts");

                        ObservableCollection<BrokenNodeMatch> individualScriptAccessMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Scripts/ScriptList/Script");
                        this.handleBrokenPrivilegeSetScriptsMatches(individualScriptAccessMatches);
                    }
                    
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles the per-table access entries of a privilege set. The four privilege kinds each
        /// have their own element with an optional calculation, so both attributes and calculation
        /// text are compared. Field access entries are paired only when the FieldList differs.
        /// Reordered entries are ignored here, so a change in list order alone is never reported.
        /// </summary>
        private void handleBrokenPrivilegeSetBaseTableMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                switch (brokenMatch.mismatchType)
                {
                    case XMLNodeMismatchType.ChangedContent:
                        Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);


                        // Create has attributes only. View, Edit and Delete may also carry a
                        // calculation, which is compared as text.
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Create");
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./View");

                        this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./View/Calculation");

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Edit");

                        this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Edit/Calculation");

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Delete");

                        this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Delete/Calculation");

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./FieldAccess");

                        // The field list is compared as a whole, so unchanged field access skips
                        // per-field pairing.
                        XmlNode originalFieldsPrivDef = brokenMatch.sourceNode?.xmlNodeByXPath("./FieldAccess/FieldList");
                        XmlNode modifiedFieldsPrivDef = brokenMatch.destinationNode?.xmlNodeByXPath("./FieldAccess/FieldList");

                        if (!originalFieldsPrivDef.deepIsEqualTo(modifiedFieldsPrivDef))
                        {
                            ObservableCollection<BrokenNodeMatch> individualFieldAccessMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./FieldAccess/FieldList/Field");
                            this.handleBrokenPrivilegeSetBaseTableFieldAccessMatches(individualFieldAccessMatches);
                        }

                        break;
                    // A table entry that only changed position is deliberately dropped without a
                    // message.
                    case XMLNodeMismatchType.ChangedOrder:
                        break;
                    default:
                        this.handleNonRecursiveBrokenMatch(brokenMatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles per-field access entries. Changed entries get an attribute comparison, reorders
        /// are silently skipped, and deletions, additions and hierarchy moves become summary
        /// messages.
        /// </summary>
        private void handleBrokenPrivilegeSetBaseTableFieldAccessMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                switch (brokenMatch.mismatchType)
                {
                    case XMLNodeMismatchType.ChangedContent:
                        Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                        break;
                    case XMLNodeMismatchType.ChangedOrder:
                        break;
                    default:
                        this.handleNonRecursiveBrokenMatch(brokenMatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles per-layout access entries in a privilege set. LayoutAccess and DataAccess are
        /// separate child elements whose attributes are compared. Reorders are skipped.
        /// </summary>
        private void handleBrokenPrivilegeSetLayoutMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                switch (brokenMatch.mismatchType)
                {
                    case XMLNodeMismatchType.ChangedContent:
                        Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./LayoutAccess");
                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./DataAccess");

                        break;
                    case XMLNodeMismatchType.ChangedOrder:
                        break;
                    default:
                        this.handleNonRecursiveBrokenMatch(brokenMatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles per-value-list access entries. Only the entry's own attributes and its Access
        /// child are compared. Reorders are skipped.
        /// </summary>
        private void handleBrokenPrivilegeSetValueListsMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                switch (brokenMatch.mismatchType)
                {
                    case XMLNodeMismatchType.ChangedContent:
                        Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Access");
                        break;
                    case XMLNodeMismatchType.ChangedOrder:
                        break;
                    default:
                        this.handleNonRecursiveBrokenMatch(brokenMatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles per-script access entries. Mirrors the value-list handler: entry attributes and
        /// the Access child, with reorders skipped.
        /// </summary>
        private void handleBrokenPrivilegeSetScriptsMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                switch (brokenMatch.mismatchType)
                {
                    case XMLNodeMismatchType.ChangedContent:
                        Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                        this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Access");
                        break;
                    case XMLNodeMismatchType.ChangedOrder:
                        break;
                    default:
                        this.handleNonRecursiveBrokenMatch(brokenMatch);
                        break;
                }
            }
        }

        /// <summary>
        /// Handles extended privilege results. A changed privilege has its attributes compared and,
        /// if its PrivilegeSetList differs, its assigned privilege sets paired by id or name.
        /// </summary>
        private void handleBrokenExtendedPrivilegeMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));

                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    XmlNode originalPrivilegeSetsDef = brokenMatch.sourceNode?.xmlNodeByXPath("./PrivilegeSetList");
                    XmlNode modifiedPrivilegeSetsDef = brokenMatch.destinationNode?.xmlNodeByXPath("./PrivilegeSetList");

                    // Adding or removing a privilege set from an extended privilege becomes a
                    // NewCreated or OriginalDeleted entry in this pairing, which
                    // handleNonRecursiveBrokenMatch turns into a "created" or "deleted" message.
                    if (!originalPrivilegeSetsDef.deepIsEqualTo(modifiedPrivilegeSetsDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualPrivilegeSetMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./PrivilegeSetList/PrivilegeSet");
                        this.handleBrokenExtendedPrivilegePrivilegeSetsMatches(individualPrivilegeSetMatches);
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles the privilege sets listed under an extended privilege. A changed entry has its
        /// attributes compared, and then the entry itself is compared as a leaf via ".", whose
        /// message gives the old and new text.
        /// </summary>
        private void handleBrokenExtendedPrivilegePrivilegeSetsMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, ".");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles custom function results. Attributes cover the function's name and parameters as
        /// stored on the element. The formula is compared as the Calculation leaf.
        /// </summary>
        private void handleBrokenCustomFunctionMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Calculation");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles value list results. Each possible source of values (custom text, primary and
        /// secondary fields, an external file's list) is compared separately, because each sits in
        /// its own child element.
        /// </summary>
        private void handleBrokenValueListMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Source");
                    
                    // Custom values are stored as text, so a leaf comparison reports the old and
                    // new lists as whole strings.
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./CustomValues/Text");

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./PrimaryField");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./PrimaryField/Field");

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./SecondaryField");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./SecondaryField/Field");

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./External/FileReference");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./External/ValueList");

                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles custom menu set results. A changed set has its attributes compared and, if its
        /// CustomMenuList differs, the menus it contains paired by id or name.
        /// </summary>
        private void handleBrokenCustomMenuSetMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    XmlNode originalCustomMenuSetListDef = brokenMatch.sourceNode?.xmlNodeByXPath("./CustomMenuList");
                    XmlNode modifiedCustomMenuSetListDef = brokenMatch.destinationNode?.xmlNodeByXPath("./CustomMenuList");

                    if (!originalCustomMenuSetListDef.deepIsEqualTo(modifiedCustomMenuSetListDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualCustomMenuMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./CustomMenuList/CustomMenu");
                        this.handleBrokenCustomMenuSetMenuMatches(individualCustomMenuMatches);
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }
        
        /// <summary>
        /// Handles the menu references inside a menu set. Only attributes are compared, since these
        /// entries are references, not full menu definitions.
        /// </summary>
        private void handleBrokenCustomMenuSetMenuMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }
        
        /// <summary>
        /// Handles custom menu results. A changed menu has its options, base menu and install
        /// condition compared. If its MenuItemList differs, each item is paired and compared.
        /// </summary>
        private void handleBrokenCustomMenuMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Options");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./BaseMenu");
                    
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Conditions/Install/Calculation");

                    XmlNode originalMenuItemListDef = brokenMatch.sourceNode?.xmlNodeByXPath("./MenuItemList");
                    XmlNode modifiedMenuItemListDef = brokenMatch.destinationNode?.xmlNodeByXPath("./MenuItemList");

                    if (!originalMenuItemListDef.deepIsEqualTo(modifiedMenuItemListDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualCustomMenuItemMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./MenuItemList/MenuItem");
                        this.handleBrokenCustomMenuItemMatches(individualCustomMenuItemMatches);
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }
        
        /// <summary>
        /// Handles menu item results. Each text-bearing or nested part of an item is compared as a
        /// leaf, so every message shows the whole old and new value of that part.
        /// </summary>
        private void handleBrokenCustomMenuItemMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Command");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Conditions/Install/Calculation");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./CustomMenu");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Shortcut");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Step");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Name/Calculation");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles theme results. A changed theme has its attributes and DefaultStyles compared. If
        /// CustomStyles differs, the styles are paired by name. A ChangedContent entry with a null
        /// node on either side is skipped without a message.
        /// </summary>
        private void handleBrokenThemeMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    XmlNode originalTheme = brokenMatch.sourceNode;
                    XmlNode modifiedTheme = brokenMatch.destinationNode;

                    if (originalTheme != null && modifiedTheme != null)
                    {
                        Trace.WriteLine("  Source " + originalTheme.Name + " was EDITED: " + originalTheme.xmlStringByXPath("./@name"));
                        this.locateChangesInAttributes(originalTheme, modifiedTheme);

                        // DefaultStyles is compared as one leaf, so any change inside it yields a
                        // single message with both full values.
                        this.compareLeafNodesWithMinimalAttributes(originalTheme, modifiedTheme, "./DefaultStyles");

                        XmlNode originalStyles = brokenMatch.sourceNode.xmlNodeByXPath("./CustomStyles");
                        XmlNode modifiedStyles = brokenMatch.destinationNode.xmlNodeByXPath("./CustomStyles");

                        if (!originalStyles.deepIsEqualTo(modifiedStyles))
                        {
                            // The name-criteria form pairs styles by @name alone. The name passes
                            // through StringExtension.sanitizedXPath before going into the
                            // predicate.
                            ObservableCollection<BrokenNodeMatch> individualCategoryMatches = this.checkTopLevelElements(originalTheme, modifiedTheme, "./CustomStyles/Style___SYTERIA_NAME_CRITERIA___");
                            this.handleBrokenThemeStyleMatches(individualCategoryMatches);
                        }
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles custom styles inside a theme. A changed style has its attributes compared, then
        /// the style itself as a leaf via ".".
        /// </summary>
        private void handleBrokenThemeStyleMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, ".");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles layout results, the most detailed section. A changed layout has its attributes,
        /// table, menu set, theme and options compared. Its local custom styles and layout-level
        /// script triggers are paired only when their containers differ. Its layout objects are
        /// always paired by key and type and compared one by one.
        /// </summary>
        private void handleBrokenLayoutMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    // Table and CustomMenuSet are compared as leaves, so a change of the layout's
                    // base table or menu set is reported with the old and new text.
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Table");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./CustomMenuSet");

                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Theme");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Options");

                    XmlNode originalStylesDef = brokenMatch.sourceNode?.xmlNodeByXPath("./LocalTheme");
                    XmlNode modifiedStylesDef = brokenMatch.destinationNode?.xmlNodeByXPath("./LocalTheme");

                    // LocalTheme is compared as a whole before pairing its custom styles.
                    // DefaultStyles inside it is then compared as a leaf whether or not the custom
                    // styles differed.
                    if (!originalStylesDef.deepIsEqualTo(modifiedStylesDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualCloseMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./LocalTheme/CustomStyles/Style");
                        this.handleBrokenLayoutCustomStyleMatches(individualCloseMatches);
                    }

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./LocalTheme/DefaultStyles");

                    XmlNode originalScriptTriggersDef = brokenMatch.sourceNode?.xmlNodeByXPath("./ScriptTriggers");
                    XmlNode modifiedScriptTriggersDef = brokenMatch.destinationNode?.xmlNodeByXPath("./ScriptTriggers");

                    if (!originalScriptTriggersDef.deepIsEqualTo(modifiedScriptTriggersDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualScriptTriggerMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ScriptTriggers/Trigger");
                        this.handleBrokenLayoutScriptTriggerMatches(individualScriptTriggerMatches);
                    }

                    // The key criteria pair objects by both @key and @type at any depth in the
                    // layout. Objects nested under ParameterValues are left out of the listing, as
                    // the comment in checkTopLevelElements describes. An object whose type changes
                    // while keeping its key is therefore reported as one deleted and one created
                    // object.
                    ObservableCollection<BrokenNodeMatch> individualObjectMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, ".//Object___SYTERIA_KEY_CRITERIA___");
                    this.handleBrokenLayoutObjectMatches(individualObjectMatches);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles layout object results. A changed object has its attributes, title, hide
        /// condition, accessibility texts and bounds compared. Its script triggers and conditional
        /// formatting are paired when they differ. Finally its type-specific child element and any
        /// TextObj are compared through compareObjNodes.
        /// </summary>
        private void handleBrokenLayoutObjectMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./TitleCalc/Calculation");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./HideCondition");

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./AccTitle");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./AccHelp");
                    
                    // Bounds is routed by locateChangesInAttributesInSubNodeByXPath to
                    // handleHeuristicChangesInBounds, which reports size and position deltas
                    // instead of raw coordinate attributes.
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Bounds");


                    // Unlike the neighbouring lookups, this one uses no null-conditional on the
                    // nodes. It relies on ChangedContent entries always carrying both nodes, which
                    // checkTopLevelElements guarantees for that type.
                    if (!brokenMatch.sourceNode.xmlNodeByXPath("./ScriptTriggers").deepIsEqualTo(brokenMatch.destinationNode.xmlNodeByXPath("./ScriptTriggers")))
                    {
                        ObservableCollection<BrokenNodeMatch> individualScriptTriggerMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ScriptTriggers/Trigger");
                        this.handleBrokenLayoutScriptTriggerMatches(individualScriptTriggerMatches);
                    }

                    XmlNode originalConditionalFormattingDef = brokenMatch.sourceNode?.xmlNodeByXPath("./ConditionalFormatting");
                    XmlNode modifiedConditionalFormattingDef = brokenMatch.destinationNode?.xmlNodeByXPath("./ConditionalFormatting");

                    if (!originalConditionalFormattingDef.deepIsEqualTo(modifiedConditionalFormattingDef))
                    {
                        ObservableCollection<BrokenNodeMatch> individualLayoutObjectConditionalFormattingMatches = this.checkTopLevelElements(brokenMatch.sourceNode, brokenMatch.destinationNode, "./ConditionalFormatting/Item");
                        this.handleBrokenLayoutObjectConditionalFormattingMatches(individualLayoutObjectConditionalFormattingMatches);
                    }

                    // The union returns the first object-kind child found on each side, so each
                    // object is expected to carry one such child. TextObj is looked up separately
                    // below, since an object may hold both.
                    XmlNode sourceNodeOptional = (brokenMatch.sourceNode?.xmlNodeByXPath("./FieldObj | ./PortalObj | ./GroupButtonObj | ./SlidePanelObj | ./TabPanelObj | ./PopoverObj | ./SlideControlObj | ./TabControlObj | ./PopoverButtonObj | ./ExternalObj | ./ButtonObj | ./ButtonBarObj"));
                    XmlNode destNodeOptional = (brokenMatch.destinationNode?.xmlNodeByXPath("./FieldObj | ./PortalObj | ./GroupButtonObj | ./SlidePanelObj | ./TabPanelObj | ./PopoverObj | ./SlideControlObj | ./TabControlObj | ./PopoverButtonObj | ./ExternalObj | ./ButtonObj | ./ButtonBarObj"));
                    this.compareObjNodes(sourceNodeOptional, destNodeOptional);


                    // TextObj goes through the same dispatch, which sends it to the character
                    // style comparison.
                    XmlNode sourceNodeOptional2 = (brokenMatch.sourceNode?.xmlNodeByXPath("./TextObj"));
                    XmlNode destNodeOptional2 = (brokenMatch.destinationNode?.xmlNodeByXPath("./TextObj"));
                    this.compareObjNodes(sourceNodeOptional2, destNodeOptional2);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles conditional formatting items. A changed item has its attributes, its condition
        /// (calculation or range bounds) and its format CSS compared as leaves.
        /// </summary>
        private void handleBrokenLayoutObjectConditionalFormattingMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Condition/Calculation");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Condition/RangeBegin");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Condition/RangeEnd");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Format/Styles/LocalCSS");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Compares the type-specific child of a layout object. It acts only when both sides have
        /// the child and both have the same element name, so a missing child or a change of kind is
        /// not reported here. The common formatting check runs first, then a switch adds checks for
        /// the kind. Any kind without a case is logged as an Undefined result naming it.
        /// </summary>
        private void compareObjNodes(XmlNode sourceNodeOptional, XmlNode destNodeOptional)
        {
            // if nodes are present compare nodes.
            if (sourceNodeOptional != null && destNodeOptional != null)
            {
                string originalNodeName = sourceNodeOptional.Name;
                string modifiedNodeName = destNodeOptional.Name;

                // Different element names cannot be compared field by field, so nothing is logged
                // for them.
                if (originalNodeName == modifiedNodeName)
                {
                    if (originalNodeName != null && originalNodeName != "")
                    {
                        this.compareSingleMatchedLayoutSUBObject(sourceNodeOptional, destNodeOptional);

                        // Slide and popover panels need no checks beyond the common ones. Each
                        // other case lists the child elements that hold text or calculations for
                        // that kind.
                        switch (originalNodeName)
                        {
                            case "SlidePanelObj":
                            case "SlideControlObj":
                            case "PopoverObj":
                                break;
                            case "FieldObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./PlaceholderText/Calculation");
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./PlaceholderText");
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./DDRInfo/Field");
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./DDRInfo/ValueList");
                                break;
                            case "GroupButtonObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./Step/StepText");
                                break;
                            case "TextObj":
                                this.compareCharacterStyleVector(sourceNodeOptional, destNodeOptional);
                                break;
                            case "PortalObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./TableAliasKey");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./SortList");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./FilterCalc/Calculation");
                                break;
                            case "TabControlObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./PanelCalc/Calculation");
                                break;
                            case "TabPanelObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./PanelCalc/Calculation");
                                break;
                            case "PopoverButtonObj":
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./Image");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./LabelCalc/Calculation");
                                break;
                            case "ButtonBarObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./ActiveSegmentCalc/Calculation");
                                break;
                            case "ButtonObj":
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./Image");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./LabelCalc/Calculation");
                                break;
                            case "GraphicObj":
                                this.locateChangesInAttributesInSubNodeByXPath(sourceNodeOptional, destNodeOptional, "./Image");
                                break;
                            case "ExternalObj":
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./Calculation");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./Title");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./SeriesSource");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./ChartSeries");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./Visual");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./VisualExtension");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./Legend");
                                this.compareLeafNodesWithMinimalAttributes(sourceNodeOptional, destNodeOptional, "./ChartAxis");
                                break;
                            // Any other kind, for example a new object kind, becomes a visible
                            // result instead of being skipped silently.
                            default:
                                {
                                    this.logAnIssue(new BrokenNodeMatch(sourceNodeOptional, destNodeOptional, XMLNodeMismatchType.Undefined, "HIERARCH ERROR - Unknown/Unaddressed object type " + originalNodeName));
                                }
                                break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Compares the per-run character styles of a text object. The whole CharacterStyleVector
        /// is compared first. Only if it differs are its Style entries paired, using the default id
        /// or name rule, and compared.
        /// </summary>
        private void compareCharacterStyleVector(XmlNode sourceNode, XmlNode destNode)
        {
            // check for changes in the CharacterStyleVector node under TextObj
            XmlNode originalNodeOptional = (sourceNode?.xmlNodeByXPath("./CharacterStyleVector"));
            XmlNode modifiedNodeOptional = (destNode?.xmlNodeByXPath("./CharacterStyleVector"));

            if (!originalNodeOptional.deepIsEqualTo(modifiedNodeOptional))
            {
                ObservableCollection<BrokenNodeMatch> individualCharacterStyleVectorStyleMatches = this.checkTopLevelElements(sourceNode, destNode, "./CharacterStyleVector/Style");
                this.handleBrokenLayoutObjectCharacterStyleVectorStyleMatches(individualCharacterStyleVectorStyleMatches);
            }
        }


        /// <summary>
        /// Handles character style runs of a text object. A changed run has its text data and each
        /// font property compared as leaves. Font-family is also compared by attributes.
        /// </summary>
        private void handleBrokenLayoutObjectCharacterStyleVectorStyleMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Data");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Font-family");
                    this.locateChangesInAttributesInSubNodeByXPath(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Font-family");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Font-size");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Face");
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./Color");

                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Checks shared by every object kind: the element's own attributes, the number, date and
        /// time formats under ExtendedAttributes, and the local CSS and custom style references.
        /// Number and time formats are compared only by attributes. Date formats also have their
        /// element and separator text compared.
        /// </summary>
        private void compareSingleMatchedLayoutSUBObject(XmlNode sourceNode, XmlNode destNode)
        {
            this.locateChangesInAttributes(sourceNode, destNode);

                    this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./ExtendedAttributes");

                    this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./ExtendedAttributes/NumFormat");

                    this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./ExtendedAttributes/DateFormat");
                    this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./ExtendedAttributes/DateFormat/DateElement");
                    this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./ExtendedAttributes/DateFormat/DateElementSep");

                    this.locateChangesInAttributesInSubNodeByXPath(sourceNode, destNode, "./ExtendedAttributes/TimeFormat");

                    this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Styles/LocalCSS");
                    this.compareLeafNodesWithMinimalAttributes(sourceNode, destNode, "./Styles/CustomStyles");
        }

        /// <summary>
        /// Handles script trigger results for both layouts and layout objects. A changed trigger
        /// has its attributes compared, including triggerFlags bit by bit, and its TriggerText
        /// compared as a leaf.
        /// </summary>
        private void handleBrokenLayoutScriptTriggerMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, "./TriggerText");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles layout-local custom styles. A changed style is compared only as a whole leaf via
        /// ".", with no separate attribute pass.
        /// </summary>
        private void handleBrokenLayoutCustomStyleMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    // The message therefore carries the full old and new style text instead of a
                    // per-attribute list.
                    this.compareLeafNodesWithMinimalAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode, ".");
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Handles script results. A changed script has its attributes compared. Its steps are
        /// diffed only when the StepList subtree differs, so a rename alone does not start a step
        /// diff.
        /// </summary>
        private void handleBrokenScriptMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);

                    XmlNode originalStepListDef = brokenMatch.sourceNode?.xmlNodeByXPath("./StepList");
                    XmlNode modifiedStepListDef = brokenMatch.destinationNode?.xmlNodeByXPath("./StepList");

                    if (!originalStepListDef.deepIsEqualTo(modifiedStepListDef))
                    {
                        this.compareScriptStepsInStepList(brokenMatch.sourceNode, brokenMatch.destinationNode);
                    }
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Turns each "\n" into "\r" before step texts are compared. For example, "a\nb" and "a\rb"
        /// both become "a\rb" and compare equal. "\r\n" becomes "\r\r".
        /// </summary>
        private string cleanXMLForComparison(string text)
        {
            var result = text.Replace("\n", "\r");
            return result;
        }

        /// <summary>
        /// Diffs two scripts' step lists as sequences of step XML strings. DiffyTables.diff returns
        /// entries typed Deletion or Insertion, each with an index. A Deletion index is read as a
        /// position in the original list and an Insertion index as a position in the modified list.
        /// An index deleted and inserted at once, where both steps at that index share the same id
        /// attribute, is reported as one edited step. Every other index in the changed range
        /// reports its deletions and insertions separately.
        /// </summary>
        private void compareScriptStepsInStepList(XmlNode sourceNode, XmlNode destNode)
        {
            var originalNodeArray = sourceNode?.nodeArrayForPath("./StepList/Step");
            var modifiedNodeArray = destNode?.nodeArrayForPath("./StepList/Step");

            // Each step is compared as its full OuterXml, so any change to the step's attributes
            // or children counts as a difference.
            var originalNodeContentArray = originalNodeArray.ConvertAll(obj => {      return cleanXMLForComparison(obj.OuterXml); });
            var modifiedNodeContentArray = modifiedNodeArray.ConvertAll(obj => {      return cleanXMLForComparison(obj.OuterXml); });

            var diffyObj = new DiffyTables();
            List<DiffStepString> diffyResult = diffyObj.diff(originalNodeContentArray, modifiedNodeContentArray);

            if (diffyResult.Count != 0)
            {
                var fullDiffyResult = diffyResult;

                // Deletions and insertions are split into two lists. Both are later filtered by
                // index on each pass of the walk below.
                var finalDiffyResult = diffyResult.FindAll(obj => { return obj.type == AlignmentDiffChangeType.Deletion; });
                var finalDiffyResultAdditions = fullDiffyResult.FindAll(obj => { return obj.type == AlignmentDiffChangeType.Insertion; });

                var idsDeleted = finalDiffyResult.ConvertAll(obj => {      return obj.idx; });
                var idsInserted = finalDiffyResultAdditions.ConvertAll(obj => {      return obj.idx; });

                // An index present in both lists marks a position where one step was replaced by
                // another, which is the candidate for an edit.
                IEnumerable<int> allEditedIds = idsDeleted.Intersect(idsInserted);

                // check edited items that are showing up in the deleted/inserted arrays
                List<int> editedChecked = new List<int>();

                foreach (int currentID in allEditedIds)
                {
                    XmlNode currentNode = originalNodeArray[currentID];
                    XmlNode destNodeCurrent = modifiedNodeArray[currentID];

                    // A replacement counts as an edit only if the step id attribute matches.
                    // Example: deletions {2}, insertions {2, 4}, and original[2] and modified[2]
                    // both have id "7": index 2 becomes one "Step edited" result. Without matching
                    // ids, index 2 yields a "Step deleted" and a "Step added" result.
                    if (currentNode.attributeStringForName("id") == destNodeCurrent.attributeStringForName("id"))
                    {
                        editedChecked.Add(currentID);
                    }
                }

                // walk every position that was deleted or inserted
                List<int> allChangedIds = ListExtension.Merge(idsDeleted, idsInserted);
                // Min and max bound the walk. In the example above it runs over indexes 2, 3 and
                // 4, and index 3, with no entries, logs nothing.
                if (allChangedIds.Count != 0)
                {
                    int minValue = allChangedIds.Min();
                    int maxValue = allChangedIds.Max();

                    int currentID = minValue;

                    while ( currentID <= maxValue ) 
                    {
                        // Edited positions take the single combined message with both step texts
                        // and enable states. All other positions fall through to separate delete
                        // and add messages.
                        if ( editedChecked.Contains(currentID) )
                        {
                            XmlNode currentNode = originalNodeArray[currentID];
                            XmlNode destNodeCurrent = modifiedNodeArray[currentID];
                            string MESSAGE = "Step edited - " + currentNode.xmlStringByXPath("./StepText") + " /// ENABLED: " + currentNode.xmlStringByXPath("./@enable") + " -> " + destNodeCurrent.xmlStringByXPath("./StepText") + " /// ENABLED: "+ destNodeCurrent.xmlStringByXPath("./@enable");

                            BrokenNodeMatch responseMatch = new BrokenNodeMatch(
                                currentNode,
                                destNodeCurrent,
                                XMLNodeMismatchType.ChangedContent,
                                MESSAGE
                            );

                            this.logAnIssue(responseMatch);
                        } else
                        {
                            // Usually at most one deletion and one insertion share an index. The
                            // loops still handle several, logging each.
                            var deletedArrayOnThisPass = finalDiffyResult.FindAll(obj => { return obj.idx == currentID; });
                            var insertArrayOnThisPass = finalDiffyResultAdditions.FindAll(obj => { return obj.idx == currentID; });

                            foreach (DiffStepString deleteElement in deletedArrayOnThisPass)
                            {
                                XmlNode currentNode = originalNodeArray[deleteElement.idx];

                                string MESSAGE = "Step deleted - " + currentNode.xmlStringByXPath("./StepText") + " /// ENABLED: "+ currentNode.xmlStringByXPath("./@enable");

                                BrokenNodeMatch responseMatch = new BrokenNodeMatch(
                                    currentNode,
                                    null,
                                    XMLNodeMismatchType.OriginalDeleted,
                                    MESSAGE
                                );

                                this.logAnIssue(responseMatch);
                            }

                            foreach (DiffStepString insertElement in insertArrayOnThisPass )
                            {
                                XmlNode destNodeCurrent = modifiedNodeArray[insertElement.idx ];

                                string MESSAGE = "Step added - " + destNodeCurrent.xmlStringByXPath("./ StepText") + " /// ENABLED: "+ destNodeCurrent.xmlStringByXPath("./ @enable");


                                BrokenNodeMatch responseMatch = new BrokenNodeMatch(
                                    null,
                                    destNodeCurrent,
                                    XMLNodeMismatchType.NewCreated,
                                    MESSAGE
                                );

                                this.logAnIssue(responseMatch);
                            }
                        }

                        currentID = currentID + 1;
                    };
                }

            }
        }

        /// <summary>
        /// Handles base directory entries. Changed entries get an attribute comparison, and other
        /// result types become summary messages.
        /// </summary>
        private void handleBrokenBaseDirectoryMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Shared by inbound and outbound authorizations. Changed entries get an attribute
        /// comparison, and others become summary messages.
        /// </summary>
        private void handleBrokenIncomingOutgoingMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    Trace.WriteLine("  Source " + brokenMatch.sourceNode?.Name + " was EDITED: " + brokenMatch.sourceNode?.xmlStringByXPath("./@name"));
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Compares the node a path selects under each parent as a whole subtree. When the two
        /// differ, one ChangedContent result is logged with their text from customStringValue. When
        /// only one side has the node, a result names that node as missing. Results for a
        /// difference on both sides are attached to the parent nodes, so the reported location is
        /// the parent's. Absent on both sides logs nothing.
        /// </summary>
        private void compareLeafNodesWithMinimalAttributes(XmlNode sourceNode, XmlNode destNode, string theQuery)
        {
            XmlNode originalNodeOptional = sourceNode.xmlNodeByXPath(theQuery);
            XmlNode modifiedNodeOptional = destNode.xmlNodeByXPath(theQuery);

            if (originalNodeOptional != null && modifiedNodeOptional != null)
            {
                if (!originalNodeOptional.deepIsEqualTo(modifiedNodeOptional))
                {
                    // TEXT VALUE

                    string stringValOrig = this.customStringValue(originalNodeOptional);
                    string stringValModified = this.customStringValue(modifiedNodeOptional);
                    string originalNodeName = originalNodeOptional.Name;

                    // Either branch logs the same result. A non-null original string returns right
                    // after logging, and otherwise the second call logs it.
                    if (stringValOrig != null)
                    {
                        this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, originalNodeName + " changed from '" + stringValOrig + "' to '" + stringValModified + "'"));
                        return;
                    }
                    
                    

                    this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, originalNodeName + " changed from '" + stringValOrig + "' to '" + stringValModified + "'"));
                }
            }
            else if (originalNodeOptional != null)
            {
                this.logAnIssue(new BrokenNodeMatch(originalNodeOptional, null, XMLNodeMismatchType.ChangedContent, originalNodeOptional.Name + " missing from destination"));
            }
            else if (modifiedNodeOptional != null)
            {
                this.logAnIssue(new BrokenNodeMatch(null, modifiedNodeOptional, XMLNodeMismatchType.ChangedContent, modifiedNodeOptional.Name + " missing from destination"));
            }
        }

        /// <summary>
        /// Text used in leaf-change messages. A SortList becomes a readable list of its sorts, each
        /// "table::field (type)" joined by ", ". For example, two sorts give "T1::A (X), T2::B
        /// (Y)". Any other node uses xmlStringByXPath(".") on the node itself.
        /// </summary>
        private string customStringValue(XmlNode theNode)
        {
            string destinationString = "";

            if (theNode.Name == "SortList")
            {
                destinationString = StringExtension.joinWithSeparator(theNode.nodeArrayForPath("./Sort").ConvertAll(obj =>
                {
                    string string1 = obj.xmlStringByXPath("./PrimaryField/Field/@table") + "::" + obj.xmlStringByXPath("./PrimaryField/Field/@name");
                    string string2 = obj.xmlStringByXPath("./@type");
                    return (string1 + " (" + string2 + ")");
                }), ", ");
            }
            else
            {
                destinationString = theNode.xmlStringByXPath(".");

            }

            return destinationString;
        }

        /// <summary>
        /// Handles layout or script folder groups. A changed group has only its own attributes
        /// compared, since its members are paired separately by the caller. Other result types
        /// become summary messages.
        /// </summary>
        private void handleBrokenGroupMatches(ObservableCollection<BrokenNodeMatch> brokenMatches)
        {
            foreach (BrokenNodeMatch brokenMatch in brokenMatches)
            {
                if (brokenMatch.mismatchType == XMLNodeMismatchType.ChangedContent)
                {
                    this.locateChangesInAttributes(brokenMatch.sourceNode, brokenMatch.destinationNode);
                }
                else
                {
                    this.handleNonRecursiveBrokenMatch(brokenMatch);
                }
            }
        }

        /// <summary>
        /// Builds the message for results that need no further drilling: deleted, created, moved in
        /// the hierarchy or reordered. The name comes from the queryController using the original
        /// node, or the modified node for creations. The message is written into the same object
        /// that was passed in, which is then logged.
        /// </summary>
        private void handleNonRecursiveBrokenMatch(BrokenNodeMatch currentBrokenMatch)
        {
            BrokenNodeMatch responseMatch = currentBrokenMatch;
            switch (currentBrokenMatch.mismatchType)
            {
                case XMLNodeMismatchType.OriginalDeleted:
                    var nameOrig = queryController.generateNameFromNodeAndCode(currentBrokenMatch.sourceNode, Toolbox.generateCodeFromNode(currentBrokenMatch.sourceNode));
                    responseMatch.messageText = "Original " + currentBrokenMatch.sourceNode?.Name + " was deleted: " + nameOrig;
                    break;
                case XMLNodeMismatchType.NewCreated:
                    var nameModif = queryController.generateNameFromNodeAndCode(currentBrokenMatch.destinationNode, Toolbox.generateCodeFromNode(currentBrokenMatch.destinationNode));
                    responseMatch.messageText = "Modified " + currentBrokenMatch.destinationNode?.Name + " was created: " + nameModif;
                    break;
                case XMLNodeMismatchType.ChangedHierarchy:
                    var nameHierarchy = queryController.generateNameFromNodeAndCode(currentBrokenMatch.sourceNode, Toolbox.generateCodeFromNode(currentBrokenMatch.sourceNode));
                    responseMatch.messageText = "Original " + currentBrokenMatch.sourceNode?.Name + " was MOVED relative to others in the hierarchy: " + nameHierarchy;
                    break;
                case XMLNodeMismatchType.ChangedOrder:
                    var nameOrder = queryController.generateNameFromNodeAndCode(currentBrokenMatch.sourceNode, Toolbox.generateCodeFromNode(currentBrokenMatch.sourceNode));
                    // Index() values are shown one-based. For example, a node moving from Index()
                    // 2 to 4 reads "[position 3 -> 5]".
                    responseMatch.messageText = string.Format("Original {0} was REORDERED relative to others: {1}  [position {2} -> {3}]", currentBrokenMatch.sourceNode?.Name, nameOrder, currentBrokenMatch.sourceNode?.Index()+1, currentBrokenMatch.destinationNode?.Index()+1 );
                    break;
                // ChangedContent and any other type reaching this point get a placeholder message
                // naming the type and are still logged.
                default:
                    responseMatch.messageText = string.Format("  ----BEHAVIOR NOT DEFINED FOR {0}", currentBrokenMatch.mismatchType);
                    break;
            }

            this.logAnIssue(responseMatch);
        }

        // Make sure you can log the following:
        // -Attributes changed (true/false, enabled/disabled)
        // -Attributes added
        // -Attributes removed
        private void locateChangesInAttributes(XmlNode sourceNode, XmlNode destNode)
        {
            // Reports every attribute whose value differs between two elements. Attribute names
            // from both sides are merged into one set, so additions and removals are covered as
            // well as edits. An attribute present on one side only is compared against whatever
            // attributeStringForName returns for the absent one. Bitmask-style attributes are
            // split into per-bit messages. All others produce one "changed from ... to" message.
            XmlElement originalNodeElem = sourceNode as XmlElement;
            XmlElement modifiedNodeElem = destNode as XmlElement;

            var sourceAttributes = originalNodeElem.attributes();
            var destAttributes = modifiedNodeElem.attributes();

            if ( (sourceAttributes != null) && (destAttributes != null))
            {
                // A HashSet keeps each name once, so an attribute present on both sides is
                // compared only once.
                HashSet<string> keysSet = new HashSet<string>();

                foreach (XmlNode nodeOrig2 in destAttributes) {
                    if ( nodeOrig2.Name != null ) { 
                        keysSet.Add( nodeOrig2.Name ); 
                    }
                }

                foreach (XmlNode nodeOrig2 in sourceAttributes) {
                    if ( nodeOrig2.Name != null ) { 
                        keysSet.Add( nodeOrig2.Name ); 
                    }
                }

                
                foreach (string currentAttr in keysSet)
                {
                    // syteriaMatchFound is excluded from the comparison, so a difference in that
                    // attribute alone never produces a message.
                    if (currentAttr != "syteriaMatchFound")
                    {
                        string stringValOriginal = sourceNode.attributeStringForName(currentAttr);
                        string stringValModified = destNode.attributeStringForName(currentAttr);

                        if (stringValOriginal != stringValModified)
                        {
                            if (stringValOriginal != stringValModified)
                            {
                                // flags, the attributes in the list below and types are all
                                // treated as integer bitmasks. Each is routed to the per-bit
                                // comparison and skips the generic message.
                                if (currentAttr == "flags")
                                {
                                    this.compareFlagsAttributeValues(stringValOriginal, stringValModified, sourceNode, destNode);
                                    continue;
                                }

                                List<string> filterFlags = new List<string> { "portalFlags", "buttonFlags", "triggerFlags", "externalFlagSet", "graphicFormat" };
                                if (filterFlags.Contains(currentAttr))
                                {
                                    this.compareFlagsAttributeValues(stringValOriginal, stringValModified, sourceNode, destNode);
                                    continue;
                                }

                                if (currentAttr == "types")
                                {
                                    this.compareFlagsAttributeValues(stringValOriginal, stringValModified, sourceNode, destNode);
                                    continue;
                                }


                                // The display name is built from the original node for every
                                // attribute message, including ones where the attribute exists
                                // only on the modified side.
                                string nameForItem = queryController.generateNameFromNodeAndCode(sourceNode, Toolbox.generateCodeFromNode(sourceNode));

                                this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, nameForItem + ": attribute '" + currentAttr + "' changed from '" + stringValOriginal + "' to '" + stringValModified + "'"));
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Splits two bitmask attribute values into per-bit changes. Both strings must parse as
        /// int. Each of bits 0 to 31 is then tested on both values, and each bit that differs
        /// yields one message, "disabled" when the bit was lost and "enabled" when it was gained.
        /// The bit's meaning comes from flagMessageForNode for the source element. If either value
        /// does not parse, the whole old and new strings are reported in one message.
        /// </summary>
        private void compareFlagsAttributeValues(string sourceFlagsString, string destFlagsString, XmlNode sourceNode, XmlNode destNode)
        {
            // part one: need to convert to bit values

            int keyOrig, keyModified;
            if (int.TryParse(sourceFlagsString, out keyOrig) && int.TryParse(destFlagsString, out keyModified))
            {
                Trace.WriteLine(string.Format("Comparing keys {0} and {1}", keyOrig, keyModified));


                // Example: original 5 (binary 101) and modified 6 (binary 110). Bit value 1 is
                // lost and reported as disabled, bit value 2 is gained and reported as enabled,
                // and bit value 4 is set in both, so it is not mentioned.
                for (int ix1 = 0; ix1 <= 31; ix1++)
                {
                    double bitGenOrig = Math.Pow(2.0, Convert.ToDouble(ix1));

                    // Widening to Int64 keeps the sign, so a negative int such as -1 still has all
                    // 32 low bits set and bit 31 (2^31) tests correctly against it.
                    bool zeroOrig = ((Convert.ToInt64(keyOrig) & Convert.ToInt64(bitGenOrig)) != 0);
                    bool zeroMod = ((Convert.ToInt64(keyModified) & Convert.ToInt64(bitGenOrig)) != 0);

                    if (zeroOrig != zeroMod)
                    {
                        // loss of flag
                        if (zeroOrig && !zeroMod)
                        {
                            // value is disabled
                            string stringResultForFlagValue = this.flagMessageForNode(sourceNode, Convert.ToInt64(bitGenOrig));

                            string nameForItemFlag = queryController.generateNameFromNodeAndCode(sourceNode, Toolbox.generateCodeFromNode(sourceNode));
                            this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, nameForItemFlag + ": attribute 'flags' changed: '" + stringResultForFlagValue + "' disabled."));
                        }
                        else if (!zeroOrig & zeroMod)
                        {
                            // value is enabled
                            string stringResultForFlagValue = this.flagMessageForNode(sourceNode, Convert.ToInt64(bitGenOrig));

                            string nameForItemFlag = queryController.generateNameFromNodeAndCode(sourceNode, Toolbox.generateCodeFromNode(sourceNode));
                            this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, nameForItemFlag + ": attribute 'flags' changed: '" + stringResultForFlagValue + "' enabled."));
                        }
                    }

                }
            }
            else
            {
                // could not parse int!

                string nameForItem = queryController.generateNameFromNodeAndCode(sourceNode, Toolbox.generateCodeFromNode(sourceNode));
                this.logAnIssue(new BrokenNodeMatch(sourceNode, destNode, XMLNodeMismatchType.ChangedContent, nameForItem + ": attribute 'flags' changed from '" + sourceFlagsString + "' to '" + destFlagsString + "'"));
            }
        }

        /// <summary>
        /// Chooses the bit-meaning table by the element name of the node holding the attribute.
        /// Each case hands the single bit value to the matching DiffFlagMessages lookup. An element
        /// without a case yields "UNDEFINED NODE FOR KEY" as the flag text.
        /// </summary>
        private string flagMessageForNode(XmlNode node, long flag)
        {
            switch (node.Name)
            {
                case "Object":
                    return DiffFlagMessages.flagMessageForLayoutObject(flag);
                case "Item":
                    return DiffFlagMessages.flagMessageForConditionalFormattingItem(flag);
                case "FieldObj":
                    return DiffFlagMessages.flagMessageForFieldObj(flag);
                case "ButtonBarObj":
                    return DiffFlagMessages.flagMessageForButtonBarObj(flag);
                case "NumFormat":
                    return DiffFlagMessages.flagMessageForNumFormat(flag);
                case "TimeFormat":
                    return DiffFlagMessages.flagMessageForTimeFormat(flag);
                case "PortalObj":
                    return DiffFlagMessages.flagMessageForPortalObj(flag);
                case "PopoverButtonObj":
                    return DiffFlagMessages.flagMessageForPopoverButtonObj(flag);
                case "ButtonObj":
                    return DiffFlagMessages.flagMessageForButtonObj(flag);
                case "Trigger":
                    return DiffFlagMessages.flagMessageForTrigger(flag);
                case "ExternalObj":
                    return DiffFlagMessages.flagMessageForExternalObj(flag);
                case "ExtendedAttributes":
                    return DiffFlagMessages.flagMessageForExtendedAttributes(flag);
                case "BarCodes":
                    return DiffFlagMessages.flagMessageForBarcode_Bitmask32(flag);
                default:
                    return "UNDEFINED NODE FOR KEY";
            }
        }

        /// <summary>
        /// Compares only the attributes of the single node a path selects under each parent. Bounds
        /// nodes go to the size and position routine instead. When the node exists on only one
        /// side, only a trace line is written and no result is recorded.
        /// </summary>
        private void locateChangesInAttributesInSubNodeByXPath(XmlNode sourceNode, XmlNode destNode, string theQuery)
        {
            XmlNode originalNodeOptional = sourceNode.xmlNodeByXPath(theQuery);
            XmlNode modifiedNodeOptional = destNode.xmlNodeByXPath(theQuery);

            // Nodes from two different documents are never the same object, so this reference test
            // is false only when both lookups return null.
            if (originalNodeOptional != modifiedNodeOptional)
            {
                if (originalNodeOptional != null || modifiedNodeOptional != null)
                {
                    if (originalNodeOptional != null && modifiedNodeOptional != null)
                    {
                        if ( originalNodeOptional.Name == "Bounds" )
                        {
                            this.handleHeuristicChangesInBounds(originalNodeOptional, modifiedNodeOptional);
                        } else
                        {
                            this.locateChangesInAttributes(originalNodeOptional, modifiedNodeOptional);
                        }
                    }
                    else
                    {
                        Trace.WriteLine("ERROR - locateChangesInAttributesInSubNodeByXPath() has a mismatch at sub-element node structure...");
                    }
                }
            }
        }

        /// <summary>
        /// Turns changed Bounds into size and position deltas for the enclosing layout Object. All
        /// eight coordinates must parse as decimals and both Bounds must sit directly under an
        /// Object, or nothing at all is reported. Height and width come from bottom minus top and
        /// right minus left. Left and top are compared directly, so a change in right or bottom
        /// alone shows up as a size change.
        /// </summary>
        private void handleHeuristicChangesInBounds(XmlNode boundsNodeOriginal, XmlNode boundsNodeModified)
        {
            decimal original_top = 0.0M;
            decimal original_left = 0.0M;
            decimal original_right = 0.0M;
            decimal original_bottom = 0.0M;

            decimal modified_top = 0.0M;
            decimal modified_left = 0.0M;
            decimal modified_right = 0.0M;
            decimal modified_bottom = 0.0M;
            
            // Results are attached to the parent Object nodes rather than the Bounds, so their
            // location reads as the object.
            XmlNode originalLayoutObjectNode = boundsNodeOriginal.xmlNodeByXPath("parent::Object");
            XmlNode modifiedLayoutObjectNode = boundsNodeModified.xmlNodeByXPath("parent::Object");

            if (   (decimal.TryParse(boundsNodeOriginal.attributeStringForName("top"), out original_top)) 
                && (decimal.TryParse(boundsNodeOriginal.attributeStringForName("left"), out original_left)) 
                && (decimal.TryParse(boundsNodeOriginal.attributeStringForName("right"), out original_right)) 
                && (decimal.TryParse(boundsNodeOriginal.attributeStringForName("bottom"), out original_bottom)) 
                && (decimal.TryParse(boundsNodeModified.attributeStringForName("top"), out modified_top)) 
                && (decimal.TryParse(boundsNodeModified.attributeStringForName("left"), out modified_left)) 
                && (decimal.TryParse(boundsNodeModified.attributeStringForName("right"), out modified_right)) 
                && (decimal.TryParse(boundsNodeModified.attributeStringForName("bottom"), out modified_bottom))
                && (originalLayoutObjectNode != null) 
                && (modifiedLayoutObjectNode) != null)
            {
                // Example: original top 10, left 20, bottom 40, right 120 gives height 30 and
                // width 100. Modified top 15, left 20, bottom 40, right 130 gives height 25 and
                // width 110. That logs height -5, width +10 and top +5, with no left message.
                var originalHeightObj = original_bottom - original_top;
                var originalWidthObj = original_right - original_left;
                
                var modifiedHeightObj = modified_bottom - modified_top;
                var modifiedWidthObj = modified_right - modified_left;

                if ( originalHeightObj != modifiedHeightObj )
                {
                    decimal deltaHeight = modifiedHeightObj - originalHeightObj;
                    // A "+" is added only for zero or more, because a negative decimal already
                    // prints with its own minus sign.
                    string sign_Height = deltaHeight >= 0 ? "+" : "";

                    this.logAnIssue(new BrokenNodeMatch(originalLayoutObjectNode, modifiedLayoutObjectNode, XMLNodeMismatchType.ChangedContent, string.Format("Height of object changed by {0}{1} pts", sign_Height, deltaHeight)));
                }

                if (originalWidthObj != modifiedWidthObj)
                {
                    decimal deltaWidth = modifiedWidthObj - originalWidthObj;
                    string sign_Width = deltaWidth >= 0 ? "+" : "";

                    this.logAnIssue(new BrokenNodeMatch(originalLayoutObjectNode, modifiedLayoutObjectNode, XMLNodeMismatchType.ChangedContent, String.Format("Width of object changed by {0}{1} pts", sign_Width, deltaWidth)));
                }
                
                if ( original_left != modified_left )
                {
                    decimal deltaLeft = modified_left - original_left;
                    string sign_Left = deltaLeft >= 0 ? "+" : "";

                    this.logAnIssue(new BrokenNodeMatch(originalLayoutObjectNode, modifiedLayoutObjectNode, XMLNodeMismatchType.ChangedContent, string.Format("Left position of object changed by {0}{1} pts", sign_Left, deltaLeft)));
                }
                
                if ( original_top != modified_top )
                {
                    decimal deltaTop = modified_top - original_top;
                    string sign_Top = deltaTop >= 0 ? "+" : "";
            
                    this.logAnIssue(new BrokenNodeMatch(originalLayoutObjectNode, modifiedLayoutObjectNode, XMLNodeMismatchType.ChangedContent, string.Format("Top position of object changed by {0}{1} pts", sign_Top, deltaTop)));
                }
            }
        }

        /// <summary>
        /// The single point where results enter singleFileResultsArray. The message fields are
        /// filled first, so the result is complete when the collection raises its change
        /// notification.
        /// </summary>
        private void logAnIssue(BrokenNodeMatch brokenMatch)
        {
            this.explodeMessageElements(brokenMatch);

            this.singleFileResultsArray.Add(brokenMatch);
        }

        /// <summary>
        /// Fills the file, interface and location fields of a result from the ancestors of one of
        /// its nodes. The modified node is preferred, then the original, and with neither present
        /// the fields are left as they were. The ancestor list is read root first: index 0 is
        /// FMPReport, 1 is File and 2 is the catalog or section the node sits in.
        /// </summary>
        private void explodeMessageElements(BrokenNodeMatch brokenMatch)
        {
            // search up the tree to get the location of the problem
            XmlNode nodeToSearch = null;
            
            if (brokenMatch.destinationNode != null)
            {
                nodeToSearch = brokenMatch.destinationNode;
            }
            else if (brokenMatch.sourceNode != null)
            {
                nodeToSearch = brokenMatch.sourceNode;
            }
            else
            {
                nodeToSearch = null;
            }
           
            // pick a node from original or modified to get the FILE location
            if (nodeToSearch != null)
            {
                // ancestor-or-self includes the node itself, so the list's last entry is the node
                // the result is about.
                List<XmlNode> nodeArray = nodeToSearch?.nodeArrayForPath("ancestor-or-self::*");
                // The path starts with "/", so it resolves from the document root whichever node
                // it is run on, giving the report file's name.
                brokenMatch.messageFile = nodeArray[0]?.xmlStringByXPath("/FMPReport/File/@name");

                // get the interface level? -------
                if (nodeArray.Count == 1)
                {
                    // A list of one means the result sits on the root element itself. A list of
                    // two means it sits on File.
                    brokenMatch.messageInterface = "DDR";
                }
                else if (nodeArray.Count == 2)
                {
                    brokenMatch.messageInterface = "File";
                }
                else
                {
                    // For anything deeper, the third element names the section. For example, a
                    // Field under BaseTableCatalog maps to "Field Definitions".
                    brokenMatch.messageInterface = remapFileMakerInterface(nodeArray[2].Name);
                }

                // get the specifc location in the UI
                brokenMatch.messageLocation = this.extractFileMakerLocation(nodeArray);

                brokenMatch.messageDebug = "";

            }

        }

        /// <summary>
        /// Maps a section element name to the label shown to the user. Unknown names come back as
        /// "UNKNOWN (name)" so they remain identifiable.
        /// </summary>
        private string remapFileMakerInterface(string interfaceString)
        {
            string destinationInterface = "";

            switch (interfaceString)
            {
                case "LayoutCatalog":
                    destinationInterface += "Layouts";
                    break;
                case "BaseTableCatalog":
                    destinationInterface += "Field Definitions";
                    break;
                case "BaseDirectoryCatalog":
                    destinationInterface += "Base Directory";
                    break;
                case "RelationshipGraph":
                    destinationInterface += "Relationships";
                    break;
                case "ValueListCatalog":
                    destinationInterface += "Value Lists";
                    break;
                case "ScriptCatalog":
                    destinationInterface += "Scripts";
                    break;
                case "AccountCatalog":
                    destinationInterface += "Security / Accounts";
                    break;
                case "PrivilegesCatalog":
                    destinationInterface += "Security: Privilege Sets";
                    break;
                case "ExtendedPrivilegeCatalog":
                    destinationInterface += "Security / Extended Privileges";
                    break;
                case "AuthFileCatalog":
                    destinationInterface += "Security / File Access";
                    break;
                case "CustomFunctionCatalog":
                    destinationInterface += "Custom Functions (Advanced Tools Only)";
                    break;
                case "ExternalDataSourcesCatalog":
                    destinationInterface += "External Data Sources";
                    break;
                case "CustomMenuSetCatalog":
                    destinationInterface += "Custom Menu Sets (Advanced Tools Only)";
                    break;
                case "CustomMenuCatalog":
                    destinationInterface += "Custom Menus (Advanced Tools Only)";
                    break;
                case "ThemeCatalog":
                    destinationInterface += "Themes";
                    break;
                case "Options":
                    destinationInterface += "File Options";
                    break;
                default:
                    destinationInterface += "UNKNOWN (" + interfaceString + ")";
                    break;
            }

            return destinationInterface;
        }

        /// <summary>
        /// Builds a readable path from the ancestor list by keeping only recognized elements, each
        /// rendered its own way, and joining them with "/". For example, a Field under BaseTable
        /// "Contacts" gives "BASETABLE:Contacts/FIELD:Email". Container elements such as catalogs
        /// and lists have no case and add nothing.
        /// </summary>
        private string extractFileMakerLocation(List<XmlNode> nodeArray)
        {
            List<string> descriptionArray = new List<string>();
            
            foreach (XmlNode currentNode in nodeArray)
            {
                switch (currentNode.Name)
                {
                    case "Group":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Field":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Table":
                        // Tables here are occurrences in the relationship graph, hence the
                        // different label from BaseTable.
                        descriptionArray.Add("TABLE OCCURRENCE:" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Theme":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Style":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Layout":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Script":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    // Triggers and objects are labelled by their event or type attribute rather
                    // than a name, since that is what tells them apart within their parent.
                    case "Trigger":
                        descriptionArray.Add(currentNode.xmlStringByXPath("./@event"));
                        break;
                    case "BaseTable":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Relationship":
                        // A relationship has no name of its own, so its two table names form the
                        // label, as in "A -> B".
                        descriptionArray.Add(currentNode.xmlStringByXPath("./LeftTable/@name") + " -> " + currentNode.xmlStringByXPath("./RightTable/@name"));
                        break;
                    case "Object":
                        descriptionArray.Add(currentNode.xmlStringByXPath("./@type"));
                        break;
                    case "ValueList":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Account":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "PrivilegeSet":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "ExtendedPrivilege":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "InboundAuthorization":
                        descriptionArray.Add(currentNode.xmlStringByXPath("./@filenames"));
                        break;
                    case "OutboundAuthorization":
                        descriptionArray.Add(currentNode.xmlStringByXPath("./@filenames"));
                        break;
                    case "CustomFunction":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "OdbcDataSource":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "FileReference":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "CustomMenuSet":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "CustomMenu":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "MenuItem":
                        descriptionArray.Add(currentNode.Name.ToUpper() + ":" + currentNode.xmlStringByXPath("./@name"));
                        break;
                    case "Step":
                        // indexCorrected supplies the step number shown before the step text.
                        descriptionArray.Add($"Step {currentNode.indexCorrected()}: " + currentNode.xmlStringByXPath("./StepText"));
                        break;
                    case "OnOpen":
                        descriptionArray.Add(currentNode.Name);
                        break;
                    case "CustomStyles":
                        descriptionArray.Add(currentNode.Name);
                        break;
                    case "DefaultStyles":
                        descriptionArray.Add(currentNode.Name);
                        break;
                    default:
                        break;
                }
            }
            
            return StringExtension.joinWithSeparator(descriptionArray, "/");
        }


        // basic algorithm
        // find all occurrences of the condition node type
        // query for the identical node in the destination
        // if the node is present it is a match

        private ObservableCollection<BrokenNodeMatch> checkTopLevelElements(XmlNode sourceElement, XmlNode destElement, string theQuery)
        {
            // Pairs the items a path selects under two parents and classifies each pair. Each
            // source item is looked up in the destination with a predicate built from its id, name
            // or key. A found item can yield up to three entries, ChangedContent, ChangedHierarchy
            // and ChangedOrder, or none when it is identical and in place. An item not found
            // yields OriginalDeleted. Destination items that no source item matched yield
            // NewCreated. Example: a source script with id 12 at index 3 found identical at index
            // 5 with the same ancestors produces only a ChangedOrder entry.
            Trace.WriteLine("checkTopLevelElements() - " + theQuery);
            // The placeholders are stripped so the same path can list every candidate on both
            // sides. Replace acts on every occurrence, so both halves of a "A___SYTERIA_CRITERIA___ |
            // B___SYTERIA_CRITERIA___" union are handled. The //Object form also leaves out objects
            // nested under ParameterValues. This keeps those objects out of both the listing and
            // the new-node scan.
            var plainQuery = theQuery.Replace("___SYTERIA_CRITERIA___", "").Replace("___SYTERIA_NAME_CRITERIA___", "").Replace("//Object___SYTERIA_KEY_CRITERIA___", "//Object[not(parent::ParameterValues)]").Replace("___SYTERIA_KEY_CRITERIA___", "");
            // Listing with the plain path on both sides means source and destination are drawn
            // from the same set of positions. The destination list is what the inclusion indexes
            // below refer to.
            var nodesToCompare = sourceElement.nodeArrayForPath(plainQuery);
            
            var destNodesToGetCompared = destElement.nodeArrayForPath(plainQuery);

            Trace.WriteLine(string.Format("  Found Elements = {0}", nodesToCompare.Count));

            ObservableCollection<BrokenNodeMatch> brokenMatches = new ObservableCollection<BrokenNodeMatch>();

            // Positions in destNodesToGetCompared that some source item matched. Whatever is left
            // over afterwards is new.
            List<int> oldNodeInclusionList = new List<int>();

            foreach (XmlNode currentNode in nodesToCompare)
            {
                // Attributes a node lacks are read through xmlStringByXPath. The default rule
                // treats an empty id as missing and falls back to matching by name.
                String stringID = currentNode.xmlStringByXPath("./@id");
                String stringName = currentNode.xmlStringByXPath("./@name");
                String stringKey = currentNode.xmlStringByXPath("./@key");
                String stringType = currentNode.xmlStringByXPath("./@type");

                String query;
                if (theQuery.Contains("___SYTERIA_CRITERIA___"))
                {
                    // Example: ".../Script___SYTERIA_CRITERIA___" with id 12 becomes
                    // ".../Script[@id='12']". In a union, each branch gets the same predicate.
                    query = theQuery.Replace("___SYTERIA_CRITERIA___", "[@id='" + stringID + "']");
                }
                else if (theQuery.Contains("___SYTERIA_NAME_CRITERIA___"))
                {
                    // The name passes through StringExtension.sanitizedXPath, which supplies the
                    // whole quoted literal here, since no quotes are added around it.
                    query = theQuery.Replace("___SYTERIA_NAME_CRITERIA___", "[@name=" + StringExtension.sanitizedXPath(stringName) + "]");
                }
                else if (theQuery.Contains("___SYTERIA_KEY_CRITERIA___"))
                {
                    // Both key and type must match. For example, key "42" and type "Field" give
                    // "[@key='42' and @type='Field']".
                    query = theQuery.Replace("___SYTERIA_KEY_CRITERIA___", "[@key='" + stringKey + "' and @type='" + stringType + "']");
                }
                else
                {
                    // With no placeholder, the predicate is appended to the end of the path. For
                    // "//Group" it filters the groups at any depth by id, or by name when the id
                    // is empty.
                    if (stringID == "")
                    {
                        query = theQuery + "[@name=" + StringExtension.sanitizedXPath(stringName) + "]";
                    }
                    else
                    {
                        query = theQuery + "[@id='" + stringID + "']";
                    }
                }
                
                // find a top level node of the same name in the modified
                XmlNode nodeArrayByXPath = destElement.xmlNodeByXPath(query);

                // Only the first destination node matching the predicate is used. Further
                // destination nodes with the same id or name stay unmatched and are later reported
                // as new.
                if (nodeArrayByXPath != null)
                {
                    // if the subtrees do not match, log that an element has changed
                    if (!(nodeArrayByXPath.deepIsEqualTo(currentNode)))
                    {
                        Trace.WriteLine("    DESTINATION NODE HAS CHANGED -- " + stringName);
                        brokenMatches.Add(new BrokenNodeMatch(
                            currentNode,
                            nodeArrayByXPath,
                            XMLNodeMismatchType.ChangedContent
                        ));
                    }

                    // The ancestor string records each ancestor's name and id or key, so moving an
                    // item into another group or parent changes it even if the item itself is
                    // unchanged.
                    if (hierarchyAsString(currentNode) != hierarchyAsString(nodeArrayByXPath))
                    {
                        brokenMatches.Add(new BrokenNodeMatch(
                            currentNode,
                            nodeArrayByXPath,
                            XMLNodeMismatchType.ChangedHierarchy
                        ));
                    }
                    
                    // Index() is compared between the two items. A change in an item's position
                    // therefore gives ChangedOrder even when its content is identical.
                    if (currentNode.Index() != nodeArrayByXPath.Index())
                    {
                        brokenMatches.Add(new BrokenNodeMatch(
                            currentNode,
                            nodeArrayByXPath,
                            XMLNodeMismatchType.ChangedOrder
                        ));
                    }

                    // The matched node's position in the destination listing is recorded so the
                    // new-node scan skips it. A node not in that listing, for example one reached
                    // only through the predicate path, is not recorded.
                    var newIndex = destNodesToGetCompared.IndexOf(nodeArrayByXPath);
                    if (newIndex != -1)
                    {
                        oldNodeInclusionList.Add(newIndex);
                    }
                }
                else
                {
                    // No destination node answers the predicate, so the item is reported as
                    // deleted, even if a node with other identifiers but equal content exists.
                    Trace.WriteLine("    NO MATCHING ELEMENT FOUND -- " + stringName);

                    brokenMatches.Add(new BrokenNodeMatch(
                        currentNode,
                        null,
                        XMLNodeMismatchType.OriginalDeleted
                    ));
                }
            }

            // iterate over the modified element list to see if any are present but not in our list
            var arrayOfModified = destElement.nodeArrayForPath(plainQuery ?? "");
            // The destination list is walked again by position. Example: with four destination
            // nodes and recorded positions {0, 2, 3}, only the node at position 1 is reported as
            // new.
            List<XmlNode> missingNodesArray = new List<XmlNode>();

            int newNodeIndex = -1;
            // A position recorded more than once, when two source items match the same destination
            // node, is still excluded just once, since Contains only asks whether it is present.
            foreach (XmlNode nodeNow in arrayOfModified)
            {
                newNodeIndex += 1;
                if (!(oldNodeInclusionList.Contains(newNodeIndex)))
                {
                    missingNodesArray.Add(nodeNow);
                }
            }

            if (missingNodesArray.Count != 0)
            {
                Trace.WriteLine(string.Format("    NEW NODES FOUND IN DEST - {0}", missingNodesArray.Count));
                foreach (XmlNode missingNode in missingNodesArray)
                {
                    brokenMatches.Add(new BrokenNodeMatch(
                        null,
                        missingNode,
                        XMLNodeMismatchType.NewCreated
                    ));
                }
            }

            return brokenMatches;
        }

        /// <summary>
        /// Builds a text signature of a node's ancestry for the hierarchy check. Each level adds
        /// "/Name:name(idkey)". For example, a script "Init" with id 5 in group "Setup" with id 2
        /// ends in "/Group:Setup(2)/Script:Init(5)". Levels without a name or id still add their
        /// element name.
        /// </summary>
        private string hierarchyAsString(XmlNode currentNode)
        {
            var hierarchyArray = currentNode.nodeArrayForPath("ancestor-or-self::*");

            var destString = "";
            foreach(var hierarchyElement in hierarchyArray)
            {
                destString += "/" + hierarchyElement.Name + ":" + hierarchyElement.xmlStringByXPath("./@name") + "(" + hierarchyElement.xmlStringByXPath("./@id") + hierarchyElement.xmlStringByXPath("./@key") + ")";
            }

            return destString;
        }

        /// <summary>
        /// Gate check for a whole section. It returns at most one entry: ChangedContent when both
        /// sides have the section but differ, MissingElement with a message when one or both sides
        /// lack it, and nothing when both are identical. Callers only test whether the result is
        /// empty, so these entries are not logged.
        /// </summary>
        private ObservableCollection<BrokenNodeMatch> checkTOCElements(XmlNode sourceNode, XmlNode destNode, string theQuery, string categoryDescription)
        {
            ObservableCollection<BrokenNodeMatch> brokenMatches = new ObservableCollection<BrokenNodeMatch>();

            XmlNode sourceDocumentNode_nodeOptional = sourceNode.xmlNodeByXPath(theQuery);
            XmlNode destinationDocumentNode_nodeOptional = destNode.xmlNodeByXPath(theQuery);

            // Sections are compared as complete subtrees here. One changed attribute deep inside a
            // section is enough to send the caller into its per-item checks.
            if (sourceDocumentNode_nodeOptional != null && destinationDocumentNode_nodeOptional != null)
            {
                if (!(sourceDocumentNode_nodeOptional.deepIsEqualTo(destinationDocumentNode_nodeOptional)))
                {
                    Trace.WriteLine("***** checkTOCElements() - " + sourceDocumentNode_nodeOptional.Name + " does not match");

                    brokenMatches.Add(new BrokenNodeMatch(
                        sourceDocumentNode_nodeOptional,
                        destinationDocumentNode_nodeOptional,
                        XMLNodeMismatchType.ChangedContent
                    ));
                }
            }
            else if (sourceDocumentNode_nodeOptional != null)
            {
                // Each MissingElement entry records which side lacks the section, using
                // categoryDescription as the readable section name.
                brokenMatches.Add(new BrokenNodeMatch(
                        sourceDocumentNode_nodeOptional,
                        destinationDocumentNode_nodeOptional,
                        XMLNodeMismatchType.MissingElement,
                        "Modified does not contain DDR data for " + categoryDescription 
                    ));
            }
            else if (destinationDocumentNode_nodeOptional != null)
            {
                brokenMatches.Add(new BrokenNodeMatch(
                    sourceDocumentNode_nodeOptional,
                    destinationDocumentNode_nodeOptional,
                    XMLNodeMismatchType.MissingElement,
                    "Original does not contain DDR data for " + categoryDescription
                ));
            }
            else
            {
                // Absent on both sides still returns an entry, so the caller's Count test passes
                // even though there is nothing to compare.
                brokenMatches.Add(new BrokenNodeMatch(
                    sourceDocumentNode_nodeOptional,
                    destinationDocumentNode_nodeOptional,
                    XMLNodeMismatchType.MissingElement,
                    "Neither Modified nor Original contain DDR data for " + categoryDescription
                ));
            }
            
            return brokenMatches;
        }

    }
}
