/*
 * Builds the child entries of a query browser tree and the data for its details panel.
 * batchChildrenForXMLQuery maps a query code to a new ObservableCollection of BrowserItem
 * children. Each child pairs a label with a follow-up query code and reuses the caller's XML node
 * and this controller. At file level, setupTopLevelHierarchyItem checks whether a report catalog
 * path has any nodes and swaps in a "Grey" code when it is empty. Detail data goes to a
 * DetailDataGenerator built fresh on every access. File options are read into a fixed set of keys.
 * getLanguageAppropriateErrorStrings picks localized missing-object markers from the name of
 * privilege set id 1.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Xml;
using System.Collections.Generic;

namespace PelriTia
{
    public partial class QueryController
    {
        //This is the logic that ties query enums with data.
        internal ObservableCollection<BrowserItem> batchChildrenForXMLQuery(XMLQueryType query, XmlNode baseNode)
        {
            // Every case returns a newly built collection, so callers never share a list between
            // nodes. Each child gets the same baseNode it was asked about, which lets its own
            // query run against that node later. Several cases stack labels so that different item
            // kinds (for example every field type, or Layout and LayoutSeparator) get identical
            // child lists. A code with no case reaches the default branch and gets an empty list.
            switch (query)
            {
                // The aggregate level mirrors the File level's entries, but uses the _AGGREGATE
                // variant of each code. It builds plain BrowserItems only, with no catalog check,
                // so nothing here is greyed out. The order of the initializer is the order the
                // entries are listed in.
                case XMLQueryType.Aggregates:
                    // Hands the top call stats provider a reference to this controller before any
                    // child that uses it (the Top Call Stats Log entry below) is created. The File
                    // case does the same assignment.
                    topCallStatsProvider.queryController = this; 
                    // The "___Slower Queries___" entry uses the two-argument constructor, with no
                    // node and no controller, and carries the COMMENT code. Every entry after it
                    // is labelled "(Slow)".
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Tables", XMLQueryType.Tables_AGGREGATE, baseNode, this)
                    , new BrowserItem("Fields (flat)", XMLQueryType.FieldsFlat_AGGREGATE, baseNode, this)
                    , new BrowserItem("Serialized Fields (flat)", XMLQueryType.SerializedFields_AGGREGATE, baseNode, this)
                    , new BrowserItem("Layouts (flat)", XMLQueryType.LayoutsFlat_AGGREGATE, baseNode, this)
                    , new BrowserItem("Scripts (flat)", XMLQueryType.ScriptsFlat_AGGREGATE, baseNode, this)        
                    , new BrowserItem("Steps (flat)", XMLQueryType.StepsFlat_AGGREGATE, baseNode, this)        
                    , new BrowserItem("Standard Script Steps", XMLQueryType.StandardSteps_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Plugin Script Steps", XMLQueryType.PluginScriptSteps_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Standard Functions", XMLQueryType.StandardFunctions_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Custom Functions", XMLQueryType.CustomFunctions_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Plugin Functions", XMLQueryType.PluginFunctions_AGGREGATE, baseNode, this)
                    , new BrowserItem("Global Variables", XMLQueryType.GlobalVariables_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Relationships", XMLQueryType.Relationships_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Predicates", XMLQueryType.Predicates_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Table Occurrences", XMLQueryType.TableOccurrences_AGGREGATE, baseNode, this)      
                    , new BrowserItem("External Data Sources", XMLQueryType.FileReferences_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Accounts", XMLQueryType.Accounts_AGGREGATE, baseNode, this)      
                    , new BrowserItem("Privilege Sets", XMLQueryType.PrivilegeSets_AGGREGATE, baseNode, this)      
                    , new BrowserItem("Extended Privileges", XMLQueryType.ExtendedPrivileges_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Custom Menu Sets", XMLQueryType.CustomMenuSets_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Custom Menus", XMLQueryType.CustomMenus_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Custom Menu Items", XMLQueryType.CustomMenuItems_AGGREGATE, baseNode, this)    
                    , new BrowserItem("Value Lists", XMLQueryType.ValueLists_AGGREGATE, baseNode, this)      
                    , new BrowserItem("File Access", XMLQueryType.AuthorizedFileAccess_AGGREGATE, baseNode, this)      
                    , new BrowserItem("Themes", XMLQueryType.Themes_AGGREGATE, baseNode, this)      
                    , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch_AGGREGATE, baseNode, this)
                    , new BrowserItem("___Slower Queries___", XMLQueryType.COMMENT)
                    , new BrowserItem("Unreferenced Objects (Slow)", XMLQueryType.UnreferencedObjects_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Indirection Sources (Slow)", XMLQueryType.IndirectionSources_AGGREGATE, baseNode, this)     
                    , new BrowserItem("Broken References (Slow)", XMLQueryType.BrokenReferences_AGGREGATE, baseNode, this)
                    , new BrowserItem("Calculations (flat)(Slow)", XMLQueryType.Calculations_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Layout Objects (flat)(Slow)", XMLQueryType.LayoutObjectsFlat_AGGREGATE, baseNode, this)       
                    , new BrowserItem("Top Call Stats Log (Slow)", XMLQueryType.TopCallStatsLog_AGGREGATE, baseNode, this)
                    , new BrowserItem("Report Card (Slow)", XMLQueryType.ReportCard_AGGREGATE, baseNode, this)}      
                    ;

                // Splits the unreferenced-objects query into six per-kind queries: fields,
                // layouts, custom functions, scripts, value lists and table occurrences. Each is
                // run against the same base node.
                case XMLQueryType.UnreferencedObjects:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Fields", XMLQueryType.UnreferencedObjects_Fields, baseNode, this)
                    , new BrowserItem("Layouts", XMLQueryType.UnreferencedObjects_Layouts, baseNode, this)
                    , new BrowserItem("Custom Functions", XMLQueryType.UnreferencedObjects_CustomFunctions, baseNode, this)
                    , new BrowserItem("Scripts", XMLQueryType.UnreferencedObjects_Scripts, baseNode, this)
                    , new BrowserItem("Value Lists", XMLQueryType.UnreferencedObjects_ValueLists, baseNode, this)
                    , new BrowserItem("Table Occurrences", XMLQueryType.UnreferencedObjects_TOs, baseNode, this)}      
                    ;

                // The Top Call Stats entry is built before the list, because its form depends on
                // whether the provider holds any log lines. The result is stored in failMsg and
                // placed in the list's second-to-last slot.
                case XMLQueryType.File:
                    BrowserItem failMsg = null;
                    topCallStatsProvider.queryController = this; 
                    // With one or more loaded lines, the entry is a live item with the
                    // TopCallStatsLog code. With zero lines, it falls to the else branch and
                    // becomes a disabled placeholder.
                    if (topCallStatsProvider.topCallStatsLines.Count != 0)
                    {
                        failMsg = new BrowserItem("Top Call Stats Log (Slow)", XMLQueryType.TopCallStatsLog, baseNode, this);
                    }
                    else
                    {
                     // Starts from the shared nothing-found item, then overwrites its code with
                     // TopCallStatsLog_Grey and its name with the normal label. The placeholder
                     // then shows the same text in the same position as the live entry would.
                     failMsg = Toolbox.nothingFoundBrowserItem(); 
                     failMsg.code = XMLQueryType.TopCallStatsLog_Grey;
                     failMsg.name = "Top Call Stats Log (Slow)";
                    }  
                    // Entries built through setupTopLevelHierarchyItem are checked against a
                    // catalog path in the report and switch to their Grey code when that path
                    // holds no nodes. Entries built with new BrowserItem are never checked.
                    // Several entries share one path, so one missing catalog greys a group. For
                    // example, a report with no /FMPReport/File/ScriptCatalog nodes greys "Scripts
                    // and Groups", "Scripts (flat)" and "Steps (flat)" together. Relationships,
                    // Predicates and Table Occurrences likewise all test RelationshipGraph.
                    return new ObservableCollection<BrowserItem>

                    { setupTopLevelHierarchyItem("Tables", XMLQueryType.Tables, XMLQueryType.Tables_Grey,   baseNode, "/FMPReport/File/BaseTableCatalog")
                    , setupTopLevelHierarchyItem("Fields (flat)", XMLQueryType.FieldsFlat, XMLQueryType.FieldsFlat_Grey, baseNode, "/FMPReport/File/BaseTableCatalog")
                    , setupTopLevelHierarchyItem("Serialized Fields (flat)", XMLQueryType.SerializedFields, XMLQueryType.SerializedFields_Grey, baseNode, "/FMPReport/File/BaseTableCatalog")
                    , setupTopLevelHierarchyItem("Layouts and Folders", XMLQueryType.Layouts,   XMLQueryType.Layouts_Grey, baseNode, "/FMPReport/File/LayoutCatalog")                      
                    , setupTopLevelHierarchyItem("Layouts (flat)", XMLQueryType.LayoutsFlat,   XMLQueryType.LayoutsFlat_Grey, baseNode, "/FMPReport/File/LayoutCatalog")             
                    , setupTopLevelHierarchyItem("Scripts and Groups", XMLQueryType.Scripts,   XMLQueryType.Scripts_Grey, baseNode, "/FMPReport/File/ScriptCatalog")                      
                    , setupTopLevelHierarchyItem("Scripts (flat)", XMLQueryType.ScriptsFlat,   XMLQueryType.ScriptsFlat_Grey, baseNode, "/FMPReport/File/ScriptCatalog")             
                    , setupTopLevelHierarchyItem("Steps (flat)", XMLQueryType.StepsFlat, XMLQueryType.StepsFlat_Grey,   baseNode, "/FMPReport/File/ScriptCatalog")                    
                    , new BrowserItem("Standard Script Steps", XMLQueryType.StandardSteps, baseNode, this)
                    , new BrowserItem("Plugin Script Steps", XMLQueryType.PluginScriptSteps, baseNode, this)
                    , new BrowserItem("Standard Functions", XMLQueryType.StandardFunctions,   baseNode, this)              
                    , setupTopLevelHierarchyItem("Custom Functions", XMLQueryType.CustomFunctions, XMLQueryType.CustomFunctions_Grey,   baseNode, "/FMPReport/File/CustomFunctionCatalog")         
                    , new BrowserItem("Plugin Functions", XMLQueryType.PluginFunctions,        baseNode, this)
                    , new BrowserItem("Global Variables", XMLQueryType.GlobalVariables,        baseNode, this)
                    , setupTopLevelHierarchyItem("Relationships", XMLQueryType.Relationships, XMLQueryType.Relationships_Grey, baseNode, "/FMPReport/File/RelationshipGraph")
                    , setupTopLevelHierarchyItem("Predicates", XMLQueryType.Predicates, XMLQueryType.Relationships_Grey, baseNode, "/FMPReport/File/RelationshipGraph")
                    , setupTopLevelHierarchyItem("Table Occurrences", XMLQueryType.TableOccurrences, XMLQueryType.TableOccurrences_Grey, baseNode, "/FMPReport/File/RelationshipGraph")   
                    , setupTopLevelHierarchyItem("External Data Sources", XMLQueryType.FileReferences, XMLQueryType.FileReferences_Grey, baseNode, "/FMPReport/File/ExternalDataSourcesCatalog")
                    , setupTopLevelHierarchyItem("Accounts", XMLQueryType.Accounts, XMLQueryType.Accounts_Grey, baseNode, "/FMPReport/File/AccountCatalog")   
                    , setupTopLevelHierarchyItem("Privilege Sets", XMLQueryType.PrivilegeSets, XMLQueryType.PrivilegeSets_Grey, baseNode, "/FMPReport/File/PrivilegesCatalog")   
                    , setupTopLevelHierarchyItem("Extended Privileges", XMLQueryType.ExtendedPrivileges, XMLQueryType.ExtendedPrivileges_Grey, baseNode, "/FMPReport/File/ExtendedPrivilegeCatalog")
                    , setupTopLevelHierarchyItem("Custom Menu Sets", XMLQueryType.CustomMenuSets, XMLQueryType.CustomMenuSets_Grey, baseNode, "/FMPReport/File/CustomMenuSetCatalog")  
                    , setupTopLevelHierarchyItem("Custom Menus", XMLQueryType.CustomMenus, XMLQueryType.CustomMenus_Grey, baseNode, "/FMPReport/File/CustomMenuCatalog")
                    , setupTopLevelHierarchyItem("Custom Menu Items", XMLQueryType.CustomMenuItems, XMLQueryType.CustomMenuItems_Grey, baseNode, "/FMPReport/File/CustomMenuCatalog")
                    , setupTopLevelHierarchyItem("Value Lists", XMLQueryType.ValueLists, XMLQueryType.ValueLists_Grey, baseNode, "/FMPReport/File/ValueListCatalog")   
                    , setupTopLevelHierarchyItem("File Access", XMLQueryType.AuthorizedFileAccess, XMLQueryType.AuthorizedFileAccess_Grey, baseNode, "/FMPReport/File/AuthFileCatalog")   
                    , setupTopLevelHierarchyItem("Themes", XMLQueryType.Themes, XMLQueryType.Themes_Grey, baseNode, "/FMPReport/File/ThemeCatalog")   
                    , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch, baseNode, this)

                    , new BrowserItem("___Slower Queries___", XMLQueryType.COMMENT)

                    , new BrowserItem("Unreferenced Objects (Slow)", XMLQueryType.UnreferencedObjects,  baseNode, this)  
                    , new BrowserItem("Indirection Sources (Slow)", XMLQueryType.IndirectionSources,        baseNode, this)
                    , new BrowserItem("Broken References (Slow)", XMLQueryType.BrokenReferences,        baseNode, this)
                    , new BrowserItem("Calculations (flat)(Slow)", XMLQueryType.Calculations,        baseNode, this)
                    , setupTopLevelHierarchyItem("Layout Objects (flat)(Slow)", XMLQueryType.LayoutObjectsFlat, XMLQueryType.LayoutObjectsFlat_Grey, baseNode, "/FMPReport/File/LayoutCatalog")
                    , failMsg
                    , new BrowserItem("Report Card (Slow)", XMLQueryType.ReportCard,        baseNode, this)
                    }
                    ;

                // A table node offers its fields, its table occurrences, general references,
                // indexed fields and a text search, all scoped by the same baseNode.
                case XMLQueryType.Table:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Fields", XMLQueryType.TableFields,                                                          baseNode, this)
                    , new BrowserItem("Table Occurrences", XMLQueryType.TableSpecificTableOccurrences,      baseNode, this)
                    , new BrowserItem("References", XMLQueryType.References,                                baseNode, this)
                    , new BrowserItem("Indexed Fields (Slow)", XMLQueryType.IndexedFields,baseNode, this)
                    , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch,                                               baseNode, this)


                     }
                    ;

                // Every field type code, plain and SHADOW alike, falls through to one shared list.
                // A field therefore gets the same nine reference queries whatever its type. Adding
                // a new field type code needs another label here, or that code reaches the default
                // branch and gets no children.
                case XMLQueryType.TableField:
                case XMLQueryType.TableFieldText:
                case XMLQueryType.TableFieldNumber:
                case XMLQueryType.TableFieldDate:
                case XMLQueryType.TableFieldTime:
                case XMLQueryType.TableFieldTimeStamp:
                case XMLQueryType.TableFieldCalculation:
                case XMLQueryType.TableFieldSummary:
                case XMLQueryType.TableFieldContainer:
                case XMLQueryType.TableFieldTextSHADOW:
                case XMLQueryType.TableFieldNumberSHADOW:
                case XMLQueryType.TableFieldDateSHADOW:
                case XMLQueryType.TableFieldTimeSHADOW:
                case XMLQueryType.TableFieldTimeStampSHADOW:
                case XMLQueryType.TableFieldCalculationSHADOW:
                case XMLQueryType.TableFieldSummarySHADOW:
                case XMLQueryType.TableFieldContainerSHADOW:
                case XMLQueryType.TableFieldSHADOW:

                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("On Layouts", XMLQueryType.TableFields_OnLayouts,  baseNode, this)
                    , new BrowserItem("Layout References", XMLQueryType.TableFields_LayoutReferences, baseNode, this)
                    , new BrowserItem("Script References", XMLQueryType.TableFields_ScriptReferences, baseNode, this)
                    , new BrowserItem("Field References", XMLQueryType.TableFields_FieldReferences, baseNode, this)
                    , new BrowserItem("Value List References", XMLQueryType.TableFields_ValueListReferences, baseNode, this)
                    , new BrowserItem("Relationship References", XMLQueryType.TableFields_RelationshipGraphReferences, baseNode, this)
                    , new BrowserItem("Other References", XMLQueryType.TableFields_OtherReferences, baseNode, this)
                    , new BrowserItem("All References", XMLQueryType.TableFields_AllReferences, baseNode, this)
                    , new BrowserItem("Sub-Elements", XMLQueryType.TableFields_SubReferences,  baseNode, this)}
                     ;

                // LayoutSeparator shares the Layout list, so a separator entry offers the same
                // eight queries as a real layout.
                case XMLQueryType.Layout:
                case XMLQueryType.LayoutSeparator:
                    return new ObservableCollection<BrowserItem>
                     { new BrowserItem("Layout Objects", XMLQueryType.LayoutObjects,baseNode, this)
                     , new BrowserItem("Layout Triggers", XMLQueryType.LayoutTriggers, baseNode, this)
                     , new BrowserItem("Field References", XMLQueryType.LayoutFieldReferences,             baseNode, this)
                     , new BrowserItem("Script References", XMLQueryType.LayoutScriptReferences,            baseNode, this)
                     , new BrowserItem("Table Occurrences", XMLQueryType.LayoutTableOccurrences, baseNode, this)
                     , new BrowserItem("References", XMLQueryType.References,  baseNode, this)
                     , new BrowserItem("Calculations", XMLQueryType.Calculations, baseNode, this)
                     , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch,                     baseNode, this)}
                      ;

                // ScriptSeparator shares the Script list in the same way. The call chain entry
                // uses ScriptCallChainVisual alongside the list-style calls and called-by queries.
                case XMLQueryType.Script:
                case XMLQueryType.ScriptSeparator:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Steps", XMLQueryType.Steps, baseNode, this)
                    , new BrowserItem("Calls Scripts", XMLQueryType.CallsScripts, baseNode, this)
                    , new BrowserItem("Called by Scripts", XMLQueryType.CalledByScripts, baseNode, this)
                    , new BrowserItem("Call Chain Diagram", XMLQueryType.ScriptCallChainVisual, baseNode, this)
                    , new BrowserItem("Fields Referenced", XMLQueryType.FieldReferences, baseNode, this)
                    , new BrowserItem("All Elements Referenced", XMLQueryType.Script_SubReferences, baseNode, this)
                    , new BrowserItem("References", XMLQueryType.References, baseNode, this)
                    , new BrowserItem("Calculations", XMLQueryType.Calculations, baseNode, this)
                    , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch, baseNode, this)}
                     ;

                // A custom function offers references, calls in both directions and its function
                // family, plus its calculations.
                case XMLQueryType.CustomFunction:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("References", XMLQueryType.References,                              baseNode, this)
                    , new BrowserItem("Calls Functions", XMLQueryType.CallsFunctions,baseNode, this)
                    , new BrowserItem("Called by Functions", XMLQueryType.CalledByFunctions,baseNode, this)
                    , new BrowserItem("Function Family", XMLQueryType.FamilyFunctions, baseNode, this)
                    , new BrowserItem("Calculations", XMLQueryType.Calculations, baseNode, this)}
                     ;

                // A privilege set breaks down into per-object-type rule queries (tables, layouts,
                // value lists, scripts), then its references, extended privileges and
                // calculations.
                case XMLQueryType.PrivilegeSet:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Table Rules", XMLQueryType.TableRules,         baseNode, this)
                    , new BrowserItem("Layout Rules", XMLQueryType.LayoutRules,                            baseNode, this)
                    , new BrowserItem("Value List Rules", XMLQueryType.ValueListRules,                 baseNode, this)
                    , new BrowserItem("Script Rules", XMLQueryType.ScriptRules,                          baseNode, this)
                    , new BrowserItem("References", XMLQueryType.References, baseNode, this)
                    , new BrowserItem("Extended Privileges", XMLQueryType.PrivilegeSetExtendedPrivileges, baseNode, this)
                    , new BrowserItem("Calculations", XMLQueryType.Calculations, baseNode, this)}
                     ;

                // The label says "Privilege Sets", but the code is the generic References query.
                // Whatever References returns for this node is what appears under that label.
                // Account and the "Custom Menu Sets" entry of CustomMenu follow the same pattern.
                case XMLQueryType.ExtendedPrivilege:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("Privilege Sets", XMLQueryType.References, baseNode, this) }; 

                case XMLQueryType.ThemeCustomStyle:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("References", XMLQueryType.References, baseNode, this) }; 

                // Default theme styles use ReferencesDefault rather than References, unlike custom
                // styles just above.
                case XMLQueryType.ThemeDefaultStyle:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("References", XMLQueryType.ReferencesDefault, baseNode, this) }; 

                case XMLQueryType.Account:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("Privilege Set", XMLQueryType.References, baseNode, this) }; 

                // A custom menu set lists its menus, its references and a text search.
                case XMLQueryType.CustomMenuSet:
                    return new ObservableCollection<BrowserItem>
                    {  new BrowserItem("Custom Menus", XMLQueryType.CustomMenus, baseNode, this)
                     , new BrowserItem("References", XMLQueryType.References, baseNode, this)
                     , new BrowserItem("Text Search", XMLQueryType.FreeformTextSearch, baseNode, this)}
                     ;

                case XMLQueryType.CustomMenu:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Menu Items", XMLQueryType.MenuItems, baseNode, this)
                    , new BrowserItem("Custom Menu Sets", XMLQueryType.References, baseNode, this)
                    , new BrowserItem("Calculations", XMLQueryType.Calculations, baseNode, this)}
                     ;

                // Plain value lists offer only References. The remote variant below also adds a
                // Sub-Elements query, and the field-based variant adds Fields Referenced.
                case XMLQueryType.ValueList:
                    return new ObservableCollection<BrowserItem>
                     { new BrowserItem("References", XMLQueryType.References,                              baseNode, this)}
                     ;

                case XMLQueryType.ValueListRemote:
                    return new ObservableCollection<BrowserItem>
                     { new BrowserItem("Sub-Elements", XMLQueryType.ValueList_SubReferences,                           baseNode, this)
                     , new BrowserItem("References", XMLQueryType.References,                              baseNode, this)}
                     ;

                case XMLQueryType.ValueListField:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Fields Referenced", XMLQueryType.FieldReferences,           baseNode, this)
                    , new BrowserItem("References", XMLQueryType.References,               baseNode, this)}
                     ;

                // Table occurrences separate their relationships from direct references.
                case XMLQueryType.TableOccurrence:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Relationships", XMLQueryType.TableOccurrenceRelationships, baseNode, this),
                      new BrowserItem("Direct References", XMLQueryType.References, baseNode, this)}
                     ;

                // Every layout object kind, including the flat variant, gets the same two
                // children: its position in the layout hierarchy and its sub-elements.
                case XMLQueryType.LayoutObject:
                case XMLQueryType.LayoutObjectOther:
                case XMLQueryType.LayoutObjectField:
                case XMLQueryType.LayoutObjectGroupButton:
                case XMLQueryType.LayoutObjectLine:
                case XMLQueryType.LayoutObjectRect:
                case XMLQueryType.LayoutObjectRRect:
                case XMLQueryType.LayoutObjectOval:
                case XMLQueryType.LayoutObjectText:
                case XMLQueryType.LayoutObjectPortal:
                case XMLQueryType.LayoutObjectExternalObject:
                case XMLQueryType.LayoutObjectTabControl:
                case XMLQueryType.LayoutObjectTabPanel:
                case XMLQueryType.LayoutObjectSlideControl:
                case XMLQueryType.LayoutObjectSlidePanel:
                case XMLQueryType.LayoutObjectButtonObj:
                case XMLQueryType.LayoutObjectPopover:
                case XMLQueryType.LayoutObjectPopoverButton:
                case XMLQueryType.LayoutObjectButtonBar:
                case XMLQueryType.LayoutObjectGraphic:
                case XMLQueryType.LayoutObjectChart:
                case XMLQueryType.LayoutObjectWebViewer:
                case XMLQueryType.LayoutObjectFlat:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("Layout Object Hierarchy", XMLQueryType.LayoutObject_Hierarchy, baseNode, this)
                    , new BrowserItem("Sub-Elements", XMLQueryType.LayoutObject_SubReferences, baseNode, this)}; 

                // Object triggers reuse the layout object codes, so their hierarchy and
                // sub-element queries run through the same handlers as layout objects.
                case XMLQueryType.LayoutObjectTrigger:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Layout Object Hierarchy", XMLQueryType.LayoutObject_Hierarchy, baseNode, this),
                      new BrowserItem("Sub-Elements", XMLQueryType.LayoutObject_SubReferences, baseNode, this)}
                     ;

                // Layout triggers also reuse LayoutObject_Hierarchy, but label it "Layout" instead
                // of "Layout Object Hierarchy".
                case XMLQueryType.LayoutTrigger:
                    return new ObservableCollection<BrowserItem> { new BrowserItem("Layout", XMLQueryType.LayoutObject_Hierarchy, baseNode, this)
                    , new BrowserItem("Sub-Elements", XMLQueryType.LayoutObject_SubReferences, baseNode, this)}; 



                // A step offers its parent script hierarchy and its sub-elements.
                case XMLQueryType.Step:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Parent Script Hierarchy", XMLQueryType.Step_Hierarchy, baseNode, this),
                      new BrowserItem("Sub-Elements", XMLQueryType.Step_SubReferences, baseNode, this)}
                     ;

                // The three relationship codes share a single Sub-Elements child.
                case XMLQueryType.Relationship:
                case XMLQueryType.RelationshipA:
                case XMLQueryType.RelationshipB:
                    return new ObservableCollection<BrowserItem> {
                      new BrowserItem("Sub-Elements", XMLQueryType.Relationship_SubReferences, baseNode, this)}; ;

                // The aggregate predicate code is handled together with the plain one here, unlike
                // the other _AGGREGATE codes, which have no case of their own in this switch.
                case XMLQueryType.Predicate:
                case XMLQueryType.Predicate_AGGREGATE:
                    return new ObservableCollection<BrowserItem>
                    { new BrowserItem("Parent Relationship", XMLQueryType.Predicate_Hierarchy, baseNode, this),
                      new BrowserItem("Sub-Elements", XMLQueryType.Predicate_SubReferences, baseNode, this)}
                     ;

                // An unhandled code writes a trace line and returns an empty collection instead of
                // null. The browser then shows no children rather than failing.
                default:
                    Trace.WriteLine("batchChildrenForXMLQuery: DEFAULT CASE!!!");
                    return new ObservableCollection<BrowserItem>();
            }

        }


        /// <summary>
        /// Returns a BrowserItem for a file-level entry. It uses goodCode unless the report has no
        /// nodes at the given path, in which case it uses badCode. When theNode is null the check
        /// is skipped entirely, so the item gets goodCode. Each path passed in is an absolute path
        /// starting at /FMPReport.
        /// </summary>
        private BrowserItem setupTopLevelHierarchyItem(string theName, XMLQueryType goodCode, XMLQueryType badCode, XmlNode theNode, string query)
        {

            if (theNode != null && (theNode.nodeArrayForPath(query).Count) == 0)
            {

                // An empty catalog gives an item with the grey code, children set to null and
                // detailsPulled set to true at construction. The good-code item below is left with
                // its constructor defaults.
                return new BrowserItem(theName, badCode, theNode, this) { children = null, detailsPulled = true};
            }

            return new BrowserItem(theName, goodCode, theNode, this); 

        }

        /// <summary>
        /// Builds eleven language lists on every call. Each list holds six markers in the same
        /// order: missing function, missing field, missing file, missing table, unknown, and the
        /// unknown external step text. Index 1 is therefore the missing-field marker in every
        /// language, for example "&lt;Field Missing&gt;" in English or "&lt;Feld nicht
        /// vorhanden&gt;" in German. Callers can read a position without knowing the language.
        /// </summary>
        private List<string> getLanguageAppropriateErrorStrings(XmlNode docNode)
        {

            Dictionary<string, List<string>> sets = new Dictionary<string, List<string>>{
                { "English", new List<string>(){"<Function Missing>", "<Field Missing>", "<File Missing>", "<Table Missing>", "<unknown>", "<Unknown external script step from missing plug-in"} },
                { "French", new List<string>(){"<Fonction manquante>", "<Rubrique manquante>", "<Fichier manquant>", "<Table manquante>", "<inconnu>", "<action de script externe inconnu depuis plug-in manquant "} },
                { "German", new List<string>(){"<Funktion nicht vorhanden>", "<Feld nicht vorhanden>", "<Datei nicht vorhanden>", "<Tabelle nicht vorhanden>", "<Unbekannt>", "<Unbekanntes externes Scriptschritt aus fehlendem Plugin "} },
                { "Japanese", new List<string>(){"<関数が見つかりません>", "<フィールドが見つかりません>", "<ファイルが見つかりません>", "<テーブルが見つかりません>", "<不明>", "<不明な外部 スクリプトステップ 、インストールされていないプラグイン "} },
                { "Dutch", new List<string>(){"<Functie ontbreekt>", "<Veld ontbreekt>", "<Bestand ontbreekt>", "<Tabel ontbreekt>", "<onbekend>", "<Onbekende externe scriptstap uit ontbrekende plug-in "} },
                { "Brazilian Portuguese", new List<string>(){"<Função faltando>", "<Campo faltando>", "<Arquivo faltando>", "<Tabela faltando>", "<desconhecido>", "<Externo desconhecido etapa de script de plug-in faltando "} },
                { "Italian", new List<string>(){"<Funzione mancante>", "<Campo mancante>", "<File mancante>", "<Tabella mancante>", "<sconosciuta>", "<Esterno sconosciuto istruzione di script da plug-in mancante "} },
                { "Korean", new List<string>(){"<함수 유실>", "<필드 유실>", "<파일 유실>", "<테이블 유실>", "<알 수 없음>", "<누락된 플러그인 "} },
                { "Simplified Chinese", new List<string>(){"<函数丢失>", "<字段丢失>", "<文件丢失>", "<表丢失>", "<未知>", "<未知的外部 脚本步骤，来自丢失插件 "} },
                { "Spanish", new List<string>(){"<Función no hallada>", "<Campo no hallado>", "<Archivo no hallado>", "<Tabla no hallada>", "<Desconocido>", "<Externo desconocido paso de guión de plug-in no encontrado "} },
                { "Swedish", new List<string>(){"<Funktion saknas>", "<Fältet saknas>", "<Filen saknas>", "<Tabellen saknas>", "<okänt>", "<Okänt externt scriptsteg från saknad plugin "} }
            
            };


            // The language is inferred from the display name of privilege set id 1. For example,
            // "[Voller Zugriff]" selects the German list and "[完全アクセス]" the Japanese one. A name
            // that matches no case, including an absent one, falls to the default and returns the
            // English list.
            string fullAccessName = docNode.xmlStringByXPath("/FMPReport/File/PrivilegesCatalog/PrivilegeSet[@id='1']/@name");
            switch (fullAccessName)
            {
                case "[Full Access]":  return sets["English"];
                case "[完全アクセス]":  return sets["Japanese"];
                case "[Full åtkomst]" :  return sets["Swedish"];
                case "[Acceso total]" :  return sets["Spanish"];
                case "[完全访问权限]" :  return sets["Simplified Chinese"];
                case "[전체 접근]" :  return sets["Korean"];
                case "[Accesso completo]":  return sets["Italian"];
                case "[Acesso total]":  return sets["Brazilian Portuguese"];
                case "[Volledige toegang]":  return sets["Dutch"];
                case "[Voller Zugriff]":  return sets["German"];
                case "[Accès intégral]":  return sets["French"];   
                default: return sets["English"];
            }
  
        }


        //Fills out the details panel for a BrowserItem.
        internal Dictionary<string, string> detailDataForBrowserItem(BrowserItem item)
        {
            // Delegates entirely. Each read of detailDataGenerator builds a new generator, so no
            // state carries over between calls.
            return detailDataGenerator.detailDataForBrowserItem(item);
        }

        //Fills out more specific details panel for "File".
        internal Dictionary<string, string> additionalDetailDataForFileOptions(BrowserItem item)
        {
            // Produces the same fourteen keys on every path. Callers can index any key without
            // checking, but must expect empty strings when the item has no node or the report has
            // no Options element.
            XmlNode data = item.xmlNode;
            if (data != null)
            {
                // The path is absolute, so the options element is found from the document's
                // /FMPReport root. The later lookups are relative to it through "./".
                XmlNode optionsNode = data.xmlNodeByXPath("/FMPReport/File/Options");
                if (optionsNode != null)
                {
                    // These three states are read once up front, because each one is compared
                    // against two accepted spellings in the dictionary below.
                    string allowKeychainAccess = optionsNode.xmlStringByXPath("./OnOpen/AllowKeychainAccessToSavePassword/@state");
                    string requireIOSPasscode = optionsNode.xmlStringByXPath("./OnOpen/RequireIOSPasscode/@state");
                    string hideAllToolbars = optionsNode.xmlStringByXPath("./OnOpen/HideAllToolbars/@state");

                   
                    // Encryption is "True" only when the type attribute is exactly "1". The three
                    // toggles become "True" when their state is "On" or "True", and "False" for
                    // anything else, including a missing attribute. The other entries pass through
                    // the names of the layout, menu set, account, minimum version and trigger
                    // scripts as read.
                    return new Dictionary<string, string>
                   {   { "FILE_OptionsEncryption", (optionsNode.xmlStringByXPath("./Encryption/@type") == "1") ? "True" : "False"},
                       { "FILE_OptionsMinimumFMPVersion", optionsNode.xmlStringByXPath("./OnOpen/MinimumAllowedVersion/@name")},
                       { "FILE_OptionsOnOpenAccountName", optionsNode.xmlStringByXPath("./OnOpen/Account/@name")},
                       { "FILE_OptionsDefaultLayout", optionsNode.xmlStringByXPath("./OnOpen/Layout/@name")},
                       { "FILE_OptionsDefaultMenuSet", optionsNode.xmlStringByXPath("./DefaultCustomMenuSet/CustomMenuSet/@name")},
                       { "FILE_OptionsOnFirstWindowOpenScript", optionsNode.xmlStringByXPath("./WindowTriggers/OnFirstWindowOpen/Script/@name")}, 
                       { "FILE_OptionsOnLastWindowClosedScript", optionsNode.xmlStringByXPath("./WindowTriggers/OnLastWindowClose/Script/@name")}, 
                       { "FILE_OptionsOnWindowOpenScript", optionsNode.xmlStringByXPath("./WindowTriggers/OnWindowOpen/Script/@name")}, 
                       { "FILE_OptionsOnWindowTransaction", optionsNode.xmlStringByXPath("./WindowTriggers/OnWindowTransaction/Script/@name")}, 
                       { "FILE_OptionsOnWindowCloseScript", optionsNode.xmlStringByXPath("./WindowTriggers/OnWindowClose/Script/@name")},    
                       { "FILE_OptionsOnFileAVPlayerChangeScript", optionsNode.xmlStringByXPath("./WindowTriggers/OnFileAVPlayerChange/Script/@name")},   
                       { "FILE_OptionsAllowKeychainAccess", (allowKeychainAccess == "On" || allowKeychainAccess == "True") ? "True" : "False"},  
                       { "FILE_OptionsRequireIOSPasscode", (requireIOSPasscode == "On" || requireIOSPasscode == "True")  ? "True" : "False"},  
                       { "FILE_OptionsHideAllToolbars", (hideAllToolbars == "On" || hideAllToolbars == "True")  ? "True" : "False"} 
                   }; 
                }
            }
            // Fallback for a null node or a missing Options element. Here even the flag keys hold
            // "" instead of "True" or "False". A caller that must tell "no data" from "off" can
            // check for an empty value.
            return new Dictionary<string, string>
                   {   { "FILE_OptionsEncryption", ""},
                       { "FILE_OptionsMinimumFMPVersion", ""},
                       { "FILE_OptionsOnOpenAccountName", ""},
                       { "FILE_OptionsDefaultLayout", ""},
                       { "FILE_OptionsDefaultMenuSet", "" },
                       { "FILE_OptionsOnFirstWindowOpenScript", "" }, 
                       { "FILE_OptionsOnLastWindowClosedScript", "" }, 
                       { "FILE_OptionsOnWindowOpenScript", "" }, 
                       { "FILE_OptionsOnWindowTransaction", "" }, 
                       { "FILE_OptionsOnWindowCloseScript", "" },    
                       { "FILE_OptionsOnFileAVPlayerChangeScript", "" },   
                       { "FILE_OptionsAllowKeychainAccess", ""},  
                       { "FILE_OptionsRequireIOSPasscode", ""},  
                       { "FILE_OptionsHideAllToolbars", ""} 
                   }; 
        }

        

        /// <summary>
        /// Recreated on every read, not cached. Each generator gets the current xmlFileDataArray
        /// and a back reference to this controller, so it sees the controller's data as it stands
        /// at the time of the call.
        /// </summary>
        private DetailDataGenerator detailDataGenerator
        {
            get
            {
                return new DetailDataGenerator
                {
                    xmlFileDataArray = xmlFileDataArray,
                    myQueryController = this
                };
            }
        }

    }


}
