/*
 * Holds the FileMaker-specific tables and translators for browsing a DDR export: help text for
 * each XMLQueryType, display strings for field, layout-object and join types, plugin metadata, and
 * localized function and script-step name lists. Apart from the footer string shared by the
 * unreferenced-object help texts, the class keeps no state, and the methods that return lists or
 * dictionaries build new collections on each call, so every caller gets its own copy.
 * suppressDefaultAlphabeticalSort reads three flags from PreferenceManager at call time.
 * testRelationshipPredicate and the two script-text gatherers use a QueryController to resolve
 * nodes or to fetch a script's step children. The type translators chain together:
 * fileMakerMetaFieldType builds strings such as "Text (ESS)" that
 * tableFieldEnumerationForFieldType turns into query types, and the two node walkers climb from
 * any XML node to the nearest ancestor their switch accepts.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml;
using System.Xml.XPath;
#endregion

namespace PelriTia {
	/// <summary>Class to attach FileMaker-specific display and logic, particularly: Display names, validation logic, special nodes, outline fragments, etc.</summary>
	public static class FileMakerSpecificLogicData
	{

		#region WebView Options

		/// <summary>
		/// Lists the query types that count as visible in the web view: the script call-chain
		/// visual and the single-file and aggregate report cards. A caller can test a type with
		/// Contains on the result. The same three types have help texts in
		/// documentationByXMLQueryType that begin with "This displays".
		/// </summary>
		public static List<XMLQueryType> webViewVisibleQueryTypes() {
			// The list is built anew on every call, so a caller that adds or removes entries
			// changes only its own copy, and the next call again returns these three types in this
			// order.
			List<XMLQueryType> visibleIDs = new List<XMLQueryType> {
				XMLQueryType.ScriptCallChainVisual,
				XMLQueryType.ReportCard,
				XMLQueryType.ReportCard_AGGREGATE
			};
			return visibleIDs;
		}

		/// <summary>
		/// Shared tail for every UnreferencedObjects* help text in documentationByXMLQueryType. It
		/// begins with two "\r" breaks, so it always starts a separate paragraph after the
		/// one-sentence description it is joined to. Its two paragraphs warn that unreferenced
		/// items can still reference others and that indirect references are not detected. The
		/// script variants add one more paragraph after it. The field is static and not readonly,
		/// and its value is read each time a matching case runs.
		/// </summary>
		private static string commonUnreferencedFooter = "\r\rWhile these items are unreferenced, they may reference other items.  Deleting an item from your database that is on this list may, in turn, cause new items to appear on this list.\r\rAlso, please be wary of indirection.  Any item on this list can be referenced without FMPerception being able to determine that it was referenced.";

    /// <summary>
    /// The base document for the web view intro doc.  Controls how default docs (i.e. code 5000) are displayed.
    /// </summary>
    public static string documentationByXMLQueryType(XMLQueryType type) {
      // A StringBuilder is used because a few cases (IndexedFields, TopCallStatsLogCollection_Flat
      // and TopCallStatsLogCollection_Element) append several pieces in sequence; every other case
      // appends a single string, sometimes one built with + from several literals.
      System.Text.StringBuilder docString = new System.Text.StringBuilder();
      // Exactly one branch runs per call. Stacked case labels share one text, and any XMLQueryType
      // without a label falls to default, so the result is never empty. Line breaks inside the
      // texts are written as "\r", and every branch ends in break, so no text from a neighbouring
      // case is appended.
      switch (type)
      {
        case XMLQueryType.BrokenReferencesFields_AGGREGATE:
          // string.Format replaces {0} with the enum member's name, so
          // BrokenReferencesFields_AGGREGATE yields "[UNIMPLEMENTED DOCUMENTATION -
          // BrokenReferencesFields_AGGREGATE]". Each broken-reference subtype in this block uses
          // the same pattern, so the placeholders differ only by the inserted name and stay
          // distinguishable when shown.
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesScripts_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesLayouts_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesTableOccurrences_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesPrivilegeSets_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesCustomFunctions_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        // BrokenReferencesAll_AGGREGATE gets the same formatted placeholder as its six sibling
        // subtypes; only the inserted enum name differs.
        case XMLQueryType.BrokenReferencesAll_AGGREGATE:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        // The single-file broken-reference subtypes mirror the seven aggregate ones above, one for
        // one, and format their placeholders the same way, for example "[UNIMPLEMENTED
        // DOCUMENTATION - BrokenReferencesScripts]".
        case XMLQueryType.BrokenReferencesFields:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesScripts:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesLayouts:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesTableOccurrences:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesPrivilegeSets:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        case XMLQueryType.BrokenReferencesCustomFunctions:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        // BrokenReferencesAll closes the per-file subtypes; the container type BrokenReferences,
        // documented further down, carries the readable description of the whole group.
        case XMLQueryType.BrokenReferencesAll:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;

        // TableFieldIndexed also uses the formatted placeholder, so its text names the enum member
        // rather than describing it.
        case XMLQueryType.TableFieldIndexed:
          docString.Append(string.Format("[UNIMPLEMENTED DOCUMENTATION - {0}]", type));
          break;
        // remapAggregateToNonAggregate maps IndexedFields_AGGREGATE to IndexedFields, whose branch
        // further down builds the long multi-line explanation of which references cause a field to
        // be indexed.
        case XMLQueryType.IndexedFields_AGGREGATE:
          docString.Append("A list of all the indexed fields from all the databases exported as part of the current DDR. (DEPRECATED)");
          break;
        // The text directs readers to the table-level IndexedFields item; that item's help text
        // lists the checks that take the place of this per-field query.
        case XMLQueryType.TableFields_IndexingReferences:
          docString.Append("A list of refrences to this field which would cause it to be indexed.  DEPRECATED.  This is now handled from within the table (at .IndexedFields).");
          break;
        // Layouts_AGGREGATE maps to Layouts in remapAggregateToNonAggregate, and
        // suppressDefaultAlphabeticalSort ties both to the sortLayouts preference: with
        // sortLayouts on the list is sorted alphabetically, with it off the order is left alone.
        case XMLQueryType.Layouts_AGGREGATE:
          docString.Append("A list of all the top-level layouts and layout folders from all the databases exported as part of the current DDR. (DEPRECATED)");
          break;
        // Scripts_AGGREGATE maps to Scripts, and both follow the sortScripts preference in
        // suppressDefaultAlphabeticalSort in the same way the layout lists follow sortLayouts.
        case XMLQueryType.Scripts_AGGREGATE:
          docString.Append("A list of all the top-level scripts and script folders from all the databases exported as part of the current DDR. (DEPRECATED)");
          break;
        // ExternalReferencesOUT_AGGREGATE and the IN variant below map to ExternalReferencesOUT
        // and ExternalReferencesIN in remapAggregateToNonAggregate; the single-file texts add that
        // references from files missing in the export may not be found.
        case XMLQueryType.ExternalReferencesOUT_AGGREGATE:
          docString.Append("A list of all of the references out from every imported database file. (DEPRECATED)");
          break;
        case XMLQueryType.ExternalReferencesIN_AGGREGATE:
          docString.Append("A list of all of the references in to from every imported database file. (DEPRECATED)");
          break;
        // File_GRANDTOTAL has no entry in remapAggregateToNonAggregate, so that method returns it
        // unchanged through its default branch.
        case XMLQueryType.File_GRANDTOTAL:
          docString.Append("This item stored a set of totals for each category actross all imported files (DEPRECATED)");
          break;
        case XMLQueryType.TableField_Reference:
          docString.Append("[UNIMPLEMENTED DOCUMENTATION - {type}]");
          break;
        case XMLQueryType.ScriptFlat:
          docString.Append("[UNIMPLEMENTED DOCUMENTATION - {type}]");
          break;
        // Aggregates is in the group for which suppressDefaultAlphabeticalSort returns true no
        // matter which preferences are set, so no default alphabetical sort is applied to it.
        case XMLQueryType.Aggregates:
          docString.Append("This is a header for a series of queries that aggregate results across all the databases that were exported as part of this DDR.");
          break;
        // Tables_AGGREGATE maps to Tables in remapAggregateToNonAggregate. Neither type is listed
        // in suppressDefaultAlphabeticalSort, so both fall to its default branch and follow the
        // sortAlmostAll preference.
        case XMLQueryType.Tables_AGGREGATE:
          docString.Append("A list of all the tables from all the databases exported as part of the current DDR.");
          break;
        // LayoutsFlat_AGGREGATE maps to LayoutsFlat and shares the sortLayouts rule with the
        // hierarchical layout lists.
        case XMLQueryType.LayoutsFlat_AGGREGATE:
          docString.Append("A list of all the layouts from all the databases exported as part of the current DDR.");
          break;
        // ScriptsFlat_AGGREGATE maps to ScriptsFlat and follows sortScripts, like the hierarchical
        // script lists.
        case XMLQueryType.ScriptsFlat_AGGREGATE:
          docString.Append("A list of all the scripts from all the databases exported as part of the current DDR.");
          break;
          // StepsFlat_AGGREGATE maps to StepsFlat and sits in the first group of
          // suppressDefaultAlphabeticalSort, which returns true unconditionally, so steps are
          // never sorted by their text.
          case XMLQueryType.StepsFlat_AGGREGATE:
          docString.Append("A list of all the script steps from all the scripts in all the databases exported as part of the current DDR.");
          break;
        // StandardSteps_AGGREGATE maps to StandardSteps; the single-file text further down drops
        // the "across all the currently imported database files" wording but otherwise matches.
        case XMLQueryType.StandardSteps_AGGREGATE:
          docString.Append("A list of all the official script steps that were used, and the number of times each was referenced (by script steps, script triggers, layout objects, custom menu items, etc.) across all the currently imported database files.");
          break;
        // StandardFunctions_AGGREGATE maps to StandardFunctions in remapAggregateToNonAggregate,
        // and the item type StandardFunction_AGGREGATE maps to StandardFunction.
        case XMLQueryType.StandardFunctions_AGGREGATE:
          docString.Append("A list of all official calculation functions, and the number of times each was referenced (by field definitions, script steps, layout objects, custom functions, etc.) across all the currently imported database files.");
          break;
        // CustomFunctions_AGGREGATE maps to CustomFunctions. Per the text, a function defined in
        // several files is listed once per file, so one defined in 3 files yields 3 rows.
        case XMLQueryType.CustomFunctions_AGGREGATE:
          docString.Append("A list of all defined custom functions across all the currently imported database files.  If a custom function was defined more than once, it will appear in the list once for each file it was defined in.");
          break;
        // From here through Themes_AGGREGATE each aggregate list has a one-to-one single-file
        // partner in remapAggregateToNonAggregate: Relationships, TableOccurrences,
        // FileReferences, Accounts, PrivilegeSets, ExtendedPrivileges, CustomMenuSets,
        // CustomMenus, ValueLists, AuthorizedFileAccess and Themes.
        case XMLQueryType.Relationships_AGGREGATE:
          docString.Append("A list of all of the relationships in every imported database file.");
          break;
        case XMLQueryType.TableOccurrences_AGGREGATE:
          docString.Append("A list of all of the table occurrences in every imported database file.");
          break;
        // FileReferences_AGGREGATE covers both FileMaker and ODBC sources, the same two element
        // kinds, FileReference and OdbcDataSource, that translateNodeToNavigableNode accepts under
        // ExternalDataSourcesCatalog.
        case XMLQueryType.FileReferences_AGGREGATE:
          docString.Append("A list of external data sources (FileMaker Pro and ODBC) for every imported database file.");
          break;
        case XMLQueryType.Accounts_AGGREGATE:
          docString.Append("A list of all of the accounts in every imported database file.");
          break;
        case XMLQueryType.PrivilegeSets_AGGREGATE:
          docString.Append("A list of all of the privilege sets in every imported database file.");
          break;
        case XMLQueryType.ExtendedPrivileges_AGGREGATE:
          docString.Append("A list of all of the extended privileges in every imported database file.");
          break;
        case XMLQueryType.CustomMenuSets_AGGREGATE:
          docString.Append("A list of all of the custom menu sets in every imported database file.");
          break;
        case XMLQueryType.CustomMenus_AGGREGATE:
          docString.Append("A list of all of the custom menus in every imported database file.");
          break;
        case XMLQueryType.ValueLists_AGGREGATE:
          docString.Append("A list of all of the value lists in every imported database file.");
          break;
        // AuthorizedFileAccess_AGGREGATE describes both directions at once; the single-file
        // AuthorizedFileAccess and the InboundAuthorization and OutboundAuthorization item types
        // describe them one file and one direction at a time.
        case XMLQueryType.AuthorizedFileAccess_AGGREGATE:
          docString.Append("A list of all the database files authorized to connect with the each of the imported databases (inbound), and all the database files that each of the imported databases is authorized to connect to (outbound).");
          break;
        case XMLQueryType.Themes_AGGREGATE:
          docString.Append("A list of all of the themes in every imported database file.");
          break;
        // BrokenReferences_AGGREGATE maps to BrokenReferences, whose text matches this one except
        // for the trailing "regardless of the database file it appeared within".
        case XMLQueryType.BrokenReferences_AGGREGATE:
          docString.Append("A list of manners in which database objects can suffer broken references.  Each manner contains a list of items broken in that way, regardless of the database file it appeared within");
          break;
        // FreeformTextSearch_AGGREGATE maps to FreeformTextSearch; both texts describe the same
        // two search boxes and differ only in searching all imported files or the selected one.
        case XMLQueryType.FreeformTextSearch_AGGREGATE:
          docString.Append("The leftmost search box will search for the provided text in the entirety of the imported database files.  The rightmost search box will filter within those search results.");
          break;
        // This "not exported with the DDR" sentence is reused word for word by most *_Grey types
        // further down. A few, such as Layouts_Grey, CustomFunctions_Grey, FieldsFlat_Grey and
        // TopCallStatsLog_Grey, get shorter section-specific wording instead, so editing this
        // sentence means editing each copy.
        case XMLQueryType.IndexedFields_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        // StandardFunction_AGGREGATE maps to StandardFunction in remapAggregateToNonAggregate.
        case XMLQueryType.StandardFunction_AGGREGATE:
          docString.Append("One of the standard FileMaker calculation functions.");
          break;
        case XMLQueryType.StandardStep_AGGREGATE:
          docString.Append("One of the standard FileMaker script steps");
          break;
        // File is in the group that suppressDefaultAlphabeticalSort always leaves unsorted,
        // together with the other single-item types such as Table, Script and Layout.
        case XMLQueryType.File:
          docString.Append("All the metadata for a single file.  Note that some items may cross-link to related files.  Examples include field definitions, relationships, layout objects, etc.");
          break;
        case XMLQueryType.Files:
          docString.Append("A summary of all of the imported files.  Inside is a list of each individual imported database file.");
          break;
        // File_DAMAGED covers both a missing DDR XML file and one that is not well formed; the
        // text does not tell the two cases apart.
        case XMLQueryType.File_DAMAGED:
          docString.Append("The DDR XML file for this database is either missing or not properly formed.");
          break;
        // Tables falls to the default sort rule (sortAlmostAll), while the single Table item is in
        // the always-unsorted group.
        case XMLQueryType.Tables:
          docString.Append("A list of all of the database tables in a single database file.");
          break;
        case XMLQueryType.Tables_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.Table:
          docString.Append("A single table from a single file.");
          break;
        // TableFields has no case of its own in suppressDefaultAlphabeticalSort, so it follows
        // sortAlmostAll.
        case XMLQueryType.TableFields:
          docString.Append("A list of the fields from a single table.");
          break;
        // The typed field entries that follow are chosen by tableFieldEnumerationForFieldType from
        // a display type string: "Number" gives TableFieldNumber, and both "TimeStamp" and
        // "Timestamp" give TableFieldTimeStamp. All of them, and the plain TableField, are always
        // unsorted in suppressDefaultAlphabeticalSort.
        case XMLQueryType.TableField:
          docString.Append("A single field from a single table.");
          break;
        case XMLQueryType.TableFieldText:
          docString.Append("A single text field in a single table from a particular database file.");
          break;
        case XMLQueryType.TableFieldNumber:
          docString.Append("A single number field in a single table from a particular database file.");
          break;
        case XMLQueryType.TableFieldDate:
          docString.Append("A single date field in a single table from a particular database file.");
          break;
        case XMLQueryType.TableFieldTime:
          docString.Append("A single time field in a single table from a particular database file.");
          break;
        case XMLQueryType.TableFieldTimeStamp:
          docString.Append("A single timestamp field in a single table from a particular database file.");
          break;
        // TableFieldCalculation is reached from the display type "Calculation", which
        // fileMakerMetaFieldType returns for fieldType "Calculated" whatever the dataType is, so a
        // calculation returning a date still lands here.
        case XMLQueryType.TableFieldCalculation:
          docString.Append("A single calculation field in a single table from a particular database file.");
          break;
        case XMLQueryType.TableFieldSummary:
          docString.Append("A single summary field in a single table from a particular database file.");
          break;
        // TableFieldContainer is reached from the display type "Container", which
        // fileMakerMetaFieldType returns for a Normal field whose dataType is "Binary".
        case XMLQueryType.TableFieldContainer:
          docString.Append("A single container field in a single table from a particular database file.");
          break;
        // TableFieldSHADOW is the generic ESS field entry. tableFieldEnumerationForFieldType does
        // not return it; for ESS types it returns one of the typed SHADOW entries below, or
        // UNDEFINED.
        case XMLQueryType.TableFieldSHADOW:
          docString.Append("A single field from a particular External SQL Source (ESS) datasource.");
          break;
        // The typed SHADOW entries are chosen when the display type carries the " (ESS)" suffix:
        // fileMakerMetaFieldType turns an Invalid field of dataType "Text" into "Text (ESS)", and
        // tableFieldEnumerationForFieldType strips the suffix and returns TableFieldTextSHADOW.
        case XMLQueryType.TableFieldTextSHADOW:
          docString.Append("A single text field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldNumberSHADOW:
          docString.Append("A single number field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldDateSHADOW:
          docString.Append("A single date field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldTimeSHADOW:
          docString.Append("A single time field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        // Both "TimeStamp (ESS)" and "Timestamp (ESS)" lead here, matching the two spellings
        // accepted for the non-ESS timestamp.
        case XMLQueryType.TableFieldTimeStampSHADOW:
          docString.Append("A single timestamp field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldCalculationSHADOW:
          docString.Append("A single calculation field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldSummarySHADOW:
          docString.Append("A single summary field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        case XMLQueryType.TableFieldContainerSHADOW:
          docString.Append("A single container field in a single table from a particular External SQL Source (ESS) datasource.");
          break;
        // LayoutObjects is always unsorted in suppressDefaultAlphabeticalSort. The -999 note in
        // this text is repeated for LayoutObjectField, LayoutObjectPortal and both
        // LayoutObjectsFlat variants, so changes to its wording should be made in each copy.
        case XMLQueryType.LayoutObjects:
          docString.Append("A list of all of the layout objects on a single layout.\r\rNote: If Relational Steps and Predicate Steps are appearing as -999, this is an indicator that the object is either a broken reference, or to a table occurrence that can't be reached from the base table occurrence of the layout.");
          break;
        // LayoutObject is the undifferentiated base type; neither of the two layout-object mappers
        // in this class returns it.
        case XMLQueryType.LayoutObject:
          docString.Append("An undifferentiated layout object.  This should not occur.");
          break;
        // LayoutObjectOther is the fallback of both layoutObjectEnumerationForLayoutObjectType and
        // layoutObjectEnumerationForExternalObjectType for any type string they do not list.
        case XMLQueryType.LayoutObjectOther:
          docString.Append("An undefined layout object, likely from an unsupported version of FileMaker.");
          break;
        // The object-specific entries below are what layoutObjectEnumerationForLayoutObjectType
        // returns for the object's type string, for example "Field" gives LayoutObjectField and
        // "Portal" gives LayoutObjectPortal; each one is always unsorted in
        // suppressDefaultAlphabeticalSort.
        case XMLQueryType.LayoutObjectField:
          docString.Append("A field on a layout.\r\rNote: If Relational Steps and Predicate Steps are appearing as -999, this is an indicator that the field is either a broken reference, or from a table occurrence that can't be reached from the base table occurrence of the layout.");
          break;
        // GroupButton objects are labelled "Group/Button" by
        // layoutObjectDescriptionForLayoutObjectType; the type string "Button" maps to a separate
        // entry further down.
        case XMLQueryType.LayoutObjectGroupButton:
          docString.Append("A group/button on a layout.");
          break;
        case XMLQueryType.LayoutObjectLine:
          docString.Append("A graphic line on a layout.");
          break;
        case XMLQueryType.LayoutObjectRect:
          docString.Append("A graphic rectangle on a layout.");
          break;
        // The type string "RRect" maps here, and layoutObjectDescriptionForLayoutObjectType labels
        // it "Round Rect".
        case XMLQueryType.LayoutObjectRRect:
          docString.Append("A graphic rounded rectangle on a layout.");
          break;
        case XMLQueryType.LayoutObjectOval:
          docString.Append("A graphic oval on a layout.");
          break;
        case XMLQueryType.LayoutObjectText:
          docString.Append("A text object on a layout.");
          break;
        case XMLQueryType.LayoutObjectPortal:
          docString.Append("A portal on a layout.\r\rNote: If Relational Steps and Predicate Steps are appearing as -999, this is an indicator that the portal is either a broken reference, or to a table occurrence that can't be reached from the base table occurrence of the layout.");
          break;
        // LayoutObjectExternalObject is what the type mapper returns for "ExternalObject".
        // layoutObjectEnumerationForExternalObjectType maps the secondary type "WEBV" to
        // LayoutObjectWebViewer and "CHRT" to LayoutObjectChart, and anything else to
        // LayoutObjectOther, never to this entry.
        case XMLQueryType.LayoutObjectExternalObject:
          docString.Append("An external object on a layout (likely either a web viewer or a chart).  This should not occur.");
          break;
        // Tab controls and their panels are separate types;
        // layoutObjectDescriptionForLayoutObjectType spaces them as "Tab Control" and "Tab Panel".
        case XMLQueryType.LayoutObjectTabControl:
          docString.Append("A tab control on a layout.");
          break;
        case XMLQueryType.LayoutObjectTabPanel:
          docString.Append("An individual tab panel within a tab control on a layout.");
          break;
        // Slide controls and panels follow the same pattern as tabs, labelled "Slide Control" and
        // "Slide Panel".
        case XMLQueryType.LayoutObjectSlideControl:
          docString.Append("A sliding control on a layout.");
          break;
        case XMLQueryType.LayoutObjectSlidePanel:
          docString.Append("An individual sliding panel within a sliding control on a layout.");
          break;
        // The type string "Button" maps to LayoutObjectButtonObj, while "GroupButton" maps to
        // LayoutObjectGroupButton above; the two are separate entries.
        case XMLQueryType.LayoutObjectButtonObj:
          docString.Append("A button on a layout.");
          break;
        // Popover and PopoverButton are distinct types; the description helper labels the second
        // one "Popover Button".
        case XMLQueryType.LayoutObjectPopover:
          docString.Append("A popover region floating over a layout.");
          break;
        case XMLQueryType.LayoutObjectPopoverButton:
          docString.Append("A popover button on a layout.");
          break;
        // "ButtonBar" maps here and is labelled "Button Bar".
        case XMLQueryType.LayoutObjectButtonBar:
          docString.Append("A button bar on a layout.");
          break;
        case XMLQueryType.LayoutObjectGraphic:
          docString.Append("A graphic/image on a layout.");
          break;
        // In this class LayoutObjectChart is reached only through
        // layoutObjectEnumerationForExternalObjectType with "CHRT"; the primary type mapper has no
        // chart entry.
        case XMLQueryType.LayoutObjectChart:
          docString.Append("A chart on a layout.");
          break;
        // layoutObjectWebViewerWithJS is grouped with the other layout objects in
        // suppressDefaultAlphabeticalSort, but neither mapper in this class produces it from a
        // type string.
        case XMLQueryType.layoutObjectWebViewerWithJS:
          docString.Append("A web viewer with 'Allow JavaScript to perform FileMaker scripts' enabled");
          break;
        // layoutObjectLayoutCalc is not listed in suppressDefaultAlphabeticalSort, so it falls to
        // the default branch and follows sortAlmostAll, unlike the other layout-object types.
        case XMLQueryType.layoutObjectLayoutCalc:
          docString.Append("A text object containing a calculation using the \"ƒ:\" prefix");
          break;
        // LayoutObjectWebViewer is what layoutObjectEnumerationForExternalObjectType returns for
        // "WEBV".
        case XMLQueryType.LayoutObjectWebViewer:
          docString.Append("A web viewer on a layout.");
          break;
        // The layout reference lists below describe what one layout touches; the reverse
        // direction, from one field to every place using it, is the TableFields_* group further
        // down.
        case XMLQueryType.LayoutFieldReferences:
          docString.Append("A list of the table fields referenced anywhere, in any capacity, on a single layout.");
          break;
        case XMLQueryType.LayoutScriptReferences:
          docString.Append("A list of the scripts referenced anywhere, in any capacity, on a single layout.");
          break;
        case XMLQueryType.LayoutTableOccurrences:
          docString.Append("A list of the table occurrences referenced anywhere, in any capacity, on a single layout");
          break;
        // LayoutTableOccurrence lists every appearance, so one table occurrence used by three
        // objects on the layout gives three entries rather than one.
        case XMLQueryType.LayoutTableOccurrence:
          docString.Append("A list of every appearance of each table occurrence on a single layout.");
          break;
        // LayoutTriggers merges layout-level and object-level triggers; LayoutTrigger and
        // LayoutObjectTrigger, both always unsorted, tell the two kinds apart.
        case XMLQueryType.LayoutTriggers:
          docString.Append("Every script trigger that appears on a single layout, including both layout triggers and layout object triggers.");
          break;
        case XMLQueryType.LayoutTrigger:
          docString.Append("A single layout script trigger on a single layout.");
          break;
        case XMLQueryType.LayoutObjectTrigger:
          docString.Append("A single script trigger on a single layout object on a single layout.");
          break;
        // These six trigger reference types share one text. They correspond to the six
        // window-trigger element names that translateNodeToNavigableNode accepts when
        // SYTERIAParent() of the element is named WindowTriggers.
        case XMLQueryType.onFirstWindowOpenReference:
        case XMLQueryType.onLastWindowCloseReference:
        case XMLQueryType.onWindowOpenReference:
        case XMLQueryType.onWindowCloseReference:
        case XMLQueryType.onFileAVPlayerChangeReference:
        case XMLQueryType.onWindowTransactionReference:
          docString.Append("A single script trigger in File Options");
          break;
        // Themes has no case of its own in suppressDefaultAlphabeticalSort and follows
        // sortAlmostAll; ThemeDefaultStyle and ThemeCustomStyle items are always unsorted.
        case XMLQueryType.Themes:
          docString.Append("A list of all of the themes from a single database file.");
          break;
        case XMLQueryType.Themes_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.Theme:
          docString.Append("A theme from a single database file.");
          break;
        case XMLQueryType.ThemeDefaultStyle:
          docString.Append("The default style of a theme from a single database.");
          break;
        // ThemeCustomStyles and ThemeCustomStyle repeat the same second paragraph about Layout
        // Part Style entries, so the two texts should be changed together.
        case XMLQueryType.ThemeCustomStyles:
          docString.Append("A list of the custom styles from a single theme.\r\rStyles tagged as \"Layout Part Style\" can not calculate a layout object count, as the FileMaker DDR does not contain information about the styles used by layout parts.  These styles may or may not be used.");
          break;
        case XMLQueryType.ThemeCustomStyle:
          docString.Append("A single custom style from a single theme in a single file.\r\rStyles tagged as \"Layout Part Style\" can not calculate a layout object count, as the FileMaker DDR does not contain information about the styles used by layout parts.  These styles may or may not be used.");
          break;
        // suppressDefaultAlphabeticalSort returns !sortScripts for Scripts, so the hierarchical
        // order described here is kept unless the sortScripts preference is on.
        case XMLQueryType.Scripts:
          docString.Append("A hierarchical list of the scripts, separators, and script folders in the database file, exactly as they would appear in the 'Script Workspace…'.");
          break;
        case XMLQueryType.Scripts_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        // Script and ScriptSeparator are always unsorted in suppressDefaultAlphabeticalSort;
        // ScriptGroup is not listed and follows sortAlmostAll.
        case XMLQueryType.Script:
          docString.Append("A single script from a single database file.");
          break;
        case XMLQueryType.ScriptGroup:
          docString.Append("A script folder.");
          break;
        // A separator is defined in this text by its '-' name; LayoutSeparator further down is
        // described the same way.
        case XMLQueryType.ScriptSeparator:
          docString.Append("A script separator.  Technically just a script with a name of '-' (hyphen).  While these scripts traditionally have no script steps, there is no reason that they can't.");
          break;
        // StepsFlat is always unsorted, and its text excludes steps held by layout objects and
        // menu items, which the aggregate StandardSteps counts do include.
        case XMLQueryType.StepsFlat:
          docString.Append("A list of every step in every script in the entire database file.  Does not include single-step layout objects, menu items, etc.");
          break;
        case XMLQueryType.StepsFlat_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        // Steps is also the query type that gatherCompleteScriptText_HTML and
        // gatherCompleteScriptText_TEXT pass to generateChildrenFromNodeAndCode when collecting a
        // script's lines for export.
        case XMLQueryType.Steps:
          docString.Append("A list of all the steps in a single script.");
          break;
        case XMLQueryType.Step:
          docString.Append("A single script step.");
          break;
        // CallsScripts and CalledByScripts give the two directions of the direct call graph;
        // ScriptCallChainVisual, further down, describes the transitive view in both directions.
        case XMLQueryType.CallsScripts:
          docString.Append("A list of the sub-scripts called directly by a single script.  Will not include scripts that will be invoked by layout or layout object triggers while this script runs.");
          break;
        case XMLQueryType.CalledByScripts:
          docString.Append("A list of the scripts that directly call this script.");
          break;
        // Accounts follows sortAlmostAll, while each Account item is always unsorted.
        case XMLQueryType.Accounts:
          docString.Append("A list of accounts from a single database file.");
          break;
        case XMLQueryType.Accounts_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.Account:
          docString.Append("A single account from a single database file.");
          break;
        // PrivilegeSets follows sortAlmostAll; PrivilegeSet items are always unsorted.
        case XMLQueryType.PrivilegeSets:
          docString.Append("A list of privilege sets from a single database file.");
          break;
        case XMLQueryType.PrivilegeSets_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.PrivilegeSet:
          docString.Append("A single privilege set from a single database file.");
          break;
        // Rules groups the four rule lists that follow: table, layout, script and value list rules
        // of one privilege set.
        case XMLQueryType.Rules:
          docString.Append("A list of access rules applied to a single privilege set.");
          break;
        case XMLQueryType.TableRules:
          docString.Append("A list of the table-specific security rules applied to a single privilege set.");
          break;
        case XMLQueryType.LayoutRules:
          docString.Append("A list of the layout-specific security rules applied to a single privilege set.");
          break;
        case XMLQueryType.ScriptRules:
          docString.Append("A list of the script-specific security rules applied to a single privilege set.");
          break;
        case XMLQueryType.ValueListRules:
          docString.Append("A list of the value list-specific security rules applied to a single privilege set.");
          break;
        // Each single rule type pairs one database element with the privilege set's access to it;
        // the four texts differ only in the element kind.
        case XMLQueryType.TableRule:
          docString.Append("A single database table, and the access privileges of a user for this privilege set.");
          break;
        case XMLQueryType.LayoutRule:
          docString.Append("A single database layout, and the access privileges of a user for this privilege set.");
          break;
        case XMLQueryType.ScriptRule:
          docString.Append("A single database script, and the access privileges of a user for this privilege set.");
          break;
        case XMLQueryType.ValueListRule:
          docString.Append("A single database value list, and the access privileges of a user for this privilege set.");
          break;
        // ExtendedPrivileges lists the file's extended privileges; descriptionForExtendedPrivilege
        // supplies a description for a single privilege node.
        case XMLQueryType.ExtendedPrivileges:
          docString.Append("A list of extended privileges from a single database file.");
          break;
        case XMLQueryType.ExtendedPrivileges_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.ExtendedPrivilege:
          docString.Append("A single extended privilege from a single database file.");
          break;
        // PrivilegeSetExtendedPrivileges is the per-set view of the same privileges listed
        // file-wide by ExtendedPrivileges.
        case XMLQueryType.PrivilegeSetExtendedPrivileges:
          docString.Append("A list of the extended privileges applied to a single privilege set.");
          break;
        // Three value-list item types follow, told apart in their texts by source: custom values
        // (ValueList), from a field (ValueListField) and from another file (ValueListRemote); all
        // three are always unsorted.
        case XMLQueryType.ValueLists:
          docString.Append("A list of all of the value lists from a single database file.");
          break;
        case XMLQueryType.ValueLists_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.ValueList:
          docString.Append("A single 'custom values' value list from a single database.");
          break;
        case XMLQueryType.ValueListField:
          docString.Append("A single 'from field' value list from a single database.");
          break;
        case XMLQueryType.ValueListRemote:
          docString.Append("A single 'from another file' value list from a single database.");
          break;
        // Relationships may reach tables in another file. The list follows sortAlmostAll, while
        // Relationship, RelationshipA and RelationshipB items are always unsorted.
        case XMLQueryType.Relationships:
          docString.Append("A list of all of the relationships in a single database file.  These may link to tables in a different database file.");
          break;
        case XMLQueryType.Relationships_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.Relationship:
          docString.Append("A single left-right relationship from a single file.");
          break;
        // Relationship and RelationshipA return identical text, so the plain type reads as the
        // left-to-right direction.
        case XMLQueryType.RelationshipA:
          docString.Append("A single left-right relationship from a single file.");
          break;
        // RelationshipB is the reversed view; per its text the left-right inverse is listed too,
        // so one relationship can show up twice, once in each direction.
        case XMLQueryType.RelationshipB:
          docString.Append("A single right-left (reversed) relationship from a single file.  If you see this one, its inverse (left-right) will be on the list as well.");
          break;
        // TableOccurrences follows sortAlmostAll; each TableOccurrence item is always unsorted.
        case XMLQueryType.TableOccurrences:
          docString.Append("A list of all of the table occurrences in a single database file.");
          break;
        case XMLQueryType.TableOccurrences_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.TableOccurrence:
          docString.Append("A single table occurrence from the relationship graph of a single database file.");
          break;
        // TableOccurrenceRelationships lists only relationships touching this one table occurrence
        // directly, not those further along the graph.
        case XMLQueryType.TableOccurrenceRelationships:
          docString.Append("A list of relationships which directly connect to a single specific table occurrence.");
          break;
        case XMLQueryType.TableSpecificTableOccurrences:
          docString.Append("A list of the table occurrences specific to this table.");
          break;
        // IndexedFields builds its text from many Append calls. Headings end in "\r", first-level
        // bullets start with " • ", nested bullets start with a tab, and a lone "\r" adds a blank
        // line. A new check is added by appending a line of the same form under the matching
        // heading, before the CURRENTLY UNCHECKED block.
        case XMLQueryType.IndexedFields:
          docString.Append("This item generates a list of all of the indexed fields in the current table, and then determines if there are any programmatic reasons for the field to be indexed.  Items checked include:\r");
          docString.Append("DIRECT INDEX REFERENCE:\r");
          docString.Append(" • Insert from Index\r");
          docString.Append(" • Import Records (when Update Matching Records is turned on)\r");
          docString.Append("FINDS:\r");
          docString.Append(" • Stored find criteria in scripts, layout objects, and custom menus using the following script steps:\r");
          docString.Append("\t• Perform Find\r");
          docString.Append("\t• Constrain Found Set\r");
          docString.Append("\t• Extend Found Set\r");
          docString.Append("\t• Enter Find Mode\r");
          docString.Append("\t• Find Matching Records\r");
          docString.Append("RELATIONSHIP PREDICATES:\r");
          docString.Append(" • Field used as a key at either end of a relationship\r");
          docString.Append("VALUE LISTS:\r");
          docString.Append(" • Field used anywhere in a value list\r");
          docString.Append("FIELD FORMATTING:\r");
          docString.Append(" • Field formatted on a layout to produce a popup from previously entered values\r");
          // Blank line separating the checked reasons from the unchecked ones.
          docString.Append("\r");
          docString.Append("CURRENTLY UNCHECKED:\r");
          docString.Append(" • Field used in a multi-step scripted find without restored criteria (ex. Enter Find Mode, Set Field, Set Field, Perform Find...)\r");
          docString.Append(" • Field used in a WHERE, JOIN, ORDER BY, GROUP BY, etc. clause of a SQL query\r");
          // Blank line before the closing caveat about false positives.
          docString.Append("\r");
          // The last line also ends in "\r", so this text, unlike most others, ends with a line
          // break.
          docString.Append("This process can produce false positives.  For example, not all relationship keys need to be indexed.\r");
          break;
        // FileReferences covers FileMaker and ODBC sources, matching the FileReference and
        // OdbcDataSource elements that translateNodeToNavigableNode accepts under
        // ExternalDataSourcesCatalog.
        case XMLQueryType.FileReferences:
          docString.Append("A list of external data sources (FileMaker Pro and ODBC) for a single database file.");
          break;
        case XMLQueryType.FileReferences_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.FileReference:
          docString.Append("A single external data source (FileMaker Pro or ODBC) for a single database file.");
          break;
        // AuthorizedFileAccess is the single-file partner of AuthorizedFileAccess_AGGREGATE; its
        // items are the inbound and outbound types that follow.
        case XMLQueryType.AuthorizedFileAccess:
          docString.Append("A list of all the database files authorized to connect with the current one (inbound), and all the database files that this one is authorized to connect to (outbound).");
          break;
        case XMLQueryType.AuthorizedFileAccess_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.InboundAuthorization:
          docString.Append("A remote file which has authorization to connect to this file.");
          break;
        case XMLQueryType.OutboundAuthorization:
          docString.Append("A remote file which this file has authorization to access.");
          break;
        // ExternalReferencesOUT and ExternalReferencesIN can only show references from files that
        // were part of the export, as both texts state.
        case XMLQueryType.ExternalReferencesOUT:
          docString.Append("A list of every known reference from this file to a remote one.  If the remote file was not included in the DDR export, you may not find its reference here.");
          break;
        case XMLQueryType.ExternalReferencesIN:
          docString.Append("A list of every known reference from a remote file to this one.  If the remote file was not included in the DDR export, you may not find its reference here.");
          break;
        // BrokenReferences is the single-file target of BrokenReferences_AGGREGATE; the per-kind
        // subtypes at the top of this switch are the kinds it refers to.
        case XMLQueryType.BrokenReferences:
          docString.Append("A list of manners in which database objects can suffer broken references.  Each manner contains a list of items broken in that way.");
          break;
        // References and ReferencesDefault share one text.
        case XMLQueryType.References:
        case XMLQueryType.ReferencesDefault:
          docString.Append("A list of things that reference the parent item directly.  This list could contain nearly any combination of different kinds of items.");
          break;
        case XMLQueryType.Reference:
          docString.Append("A single reference.");
          break;
        case XMLQueryType.FieldReferences:
          docString.Append("A list of references to a field.");
          break;
        case XMLQueryType.FieldReference:
          docString.Append("A reference to a field.");
          break;
        case XMLQueryType.ScriptReference:
          docString.Append("A reference to a script.");
          break;
        // The TableFields_* reference queries all state that they search related files;
        // TableFields_AllReferences is described as covering every capacity the narrower ones
        // split up.
        case XMLQueryType.TableFields_OnLayouts:
          docString.Append("A list of appearances of this field physically on a layout. This query will search related files.");
          break;
        case XMLQueryType.TableFields_LayoutReferences:
          docString.Append("A list of places where this field is referenced in any capacity from a layout (including physical appearance). This query will search related files.");
          break;
        case XMLQueryType.TableFields_ScriptReferences:
          docString.Append("A list of script steps from which this field is referenced. This query will search related files.");
          break;
        // Per its text, the field-references list includes the field itself among the fields that
        // reference it.
        case XMLQueryType.TableFields_FieldReferences:
          docString.Append("A list of table fields from which this field is referenced, including itself. This query will search related files.");
          break;
        case XMLQueryType.TableFields_ValueListReferences:
          docString.Append("A list of value lists which reference this field. This query will search related files.");
          break;
        case XMLQueryType.TableFields_RelationshipGraphReferences:
          docString.Append("A list of relationships which reference this field, either as a join key or as part of a relationship sort. This query will search related files.");
          break;
        case XMLQueryType.TableFields_OtherReferences:
          docString.Append("A list of items which reference this field in some other capacity, such as privilege sets or custom menus. This query will search related files.");
          break;
        case XMLQueryType.TableFields_AllReferences:
          docString.Append("A list of every reference to this field in any capacity. This query will search related files.");
          break;
        case XMLQueryType.OptionReference:
          docString.Append("A reference to an object from within the file options of a database file.");
          break;
        // ScriptsFlat and LayoutsFlat list every item regardless of folders; they follow the
        // sortScripts and sortLayouts preferences like the hierarchical lists.
        case XMLQueryType.ScriptsFlat:
          docString.Append("A list of every script (whether inside a folder or not) in the entire database file.");
          break;
        case XMLQueryType.ScriptsFlat_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.LayoutsFlat:
          docString.Append("A list of every layout (whether inside a folder or not) in the entire database file.");
          break;
        case XMLQueryType.LayoutsFlat_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        // LayoutFlat, the item type in the flat list, is not listed in
        // suppressDefaultAlphabeticalSort and follows sortAlmostAll, while Layout is always
        // unsorted.
        case XMLQueryType.LayoutFlat:
          docString.Append("This is a single layout defined for the current database file");
          break;
        // CustomMenuSets follows sortAlmostAll; each CustomMenuSet and CustomMenu item is always
        // unsorted.
        case XMLQueryType.CustomMenuSets:
          docString.Append("A list of custom menu sets from a single database file.");
          break;
        case XMLQueryType.CustomMenuSets_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.CustomMenuSet:
          docString.Append("A single custom menu set from a single database file.");
          break;
        // CustomMenus lists menus regardless of which menu set holds them.
        case XMLQueryType.CustomMenus:
          docString.Append("A list of custom menus from a single database file (regardless of custom menu set).");
          break;
        case XMLQueryType.CustomMenus_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.CustomMenu:
          docString.Append("A single custom menu from a single database file.");
          break;
        // nameOfMenuItemNode, further down, builds a display name for a menu item node from its
        // separator flag, overridden name, submenu name or built-in command name.
        case XMLQueryType.MenuItems:
          docString.Append("A list of the menu items for the currently selected custom menu.");
          break;
        case XMLQueryType.MenuItem:
          docString.Append("A single menu item.");
          break;
        // SerializedFields_AGGREGATE maps to SerializedFields in remapAggregateToNonAggregate.
        case XMLQueryType.SerializedFields_AGGREGATE:
          docString.Append("A list of all the fields (in all the tables of all the current database files) that are populated via auto-enter serialized numbers.");
          break;
        case XMLQueryType.SerializedFields:
          docString.Append("A list of all the fields (in all the tables of the currently selected database file) that are populated via auto-enter serialized numbers.");
          break;
        case XMLQueryType.SerializedFields_Grey:
          docString.Append("Table/field definition data was not exported during the DDR generation process.");
          break;
        // LayoutObjectsFlat_AGGREGATE maps to LayoutObjectsFlat; both are always unsorted and
        // repeat the -999 note.
        case XMLQueryType.LayoutObjectsFlat_AGGREGATE:
          docString.Append("All the layout objects from all the layouts in all the current database files.\r\rNote: If Relational Steps and Predicate Steps are appearing as -999, this is an indicator that the object is either a broken reference, or to a table occurrence that can't be reached from the base table occurrence of the layout.");
          break;
        case XMLQueryType.LayoutObjectsFlat:
          docString.Append("All the layout objects from all the layouts in the current database file.\r\rNote: If Relational Steps and Predicate Steps are appearing as -999, this is an indicator that the object is either a broken reference, or to a table occurrence that can't be reached from the base table occurrence of the layout.");
          break;
        case XMLQueryType.LayoutObjectsFlat_Grey:
          docString.Append("Layout data was not exported during the DDR generation process.");
          break;
        case XMLQueryType.LayoutObjectFlat:
          docString.Append("A single layout object.");
          break;
        // Layouts keeps the Manage Layouts order unless sortLayouts is on, since
        // suppressDefaultAlphabeticalSort returns !sortLayouts for it.
        case XMLQueryType.Layouts:
          docString.Append("The list of layouts and layout folders, just as they would appear in the 'Manage Layouts…' interface.");
          break;
        case XMLQueryType.Layouts_Grey:
          docString.Append("Layout data was not exported during the DDR generation process.");
          break;
        case XMLQueryType.Layout:
          docString.Append("This is a single layout defined for the current database file.");
          break;
        // LayoutGroup is a folder. translateNodeToNavigableNode accepts a Layout whose
        // SYTERIAParent() is named Group as well as one under LayoutCatalog, so layouts inside
        // folders still resolve to themselves.
        case XMLQueryType.LayoutGroup:
          docString.Append("This is a layout folder.  It may contain layouts or additional layout folders.");
          break;
        // LayoutSeparator is always unsorted, like ScriptSeparator.
        case XMLQueryType.LayoutSeparator:
          docString.Append("A layout separator, used to help break up a list of layouts.  Technically just a layout with a name of '-' (hyphen).  While these layouts traditionally have no layout objects, there is no reason that they can't.");
          break;
        // Plugin functions and plugin script steps each come in list and item forms with aggregate
        // twins. propertiesOfFileMakerPlugin, further down, holds name, link, description and
        // developer for a fixed set of plugin keys.
        case XMLQueryType.PluginFunctions_AGGREGATE:
          docString.Append("This is a list of all of the plugin functions called from within one or more of the current database files.");
          break;
        case XMLQueryType.PluginFunction_AGGREGATE:
          docString.Append("This is a single plugin function which was called from within one or more of the current database files.");
          break;
        case XMLQueryType.PluginFunctions:
          docString.Append("This is a list of all of the plugin functions called from within the current database file.");
          break;
        case XMLQueryType.PluginFunction:
          docString.Append("This is a single plugin function which was called from the current database file.");
          break;
        case XMLQueryType.PluginScriptSteps_AGGREGATE:
          docString.Append("This is a list of all of the plugin script steps called from within one or more of the current database files.");
          break;
        case XMLQueryType.PluginScriptStep_AGGREGATE:
          docString.Append("This is a single plugin script step which was called from within one or more of the current database files.");
          break;
        case XMLQueryType.PluginScriptSteps:
          docString.Append("This is a list of all of the plugin script steps called from within the current database file.");
          break;
        case XMLQueryType.PluginScriptStep:
          docString.Append("This is a single plugin script step which was called from the current database file.");
          break;
        // StandardSteps and StandardFunctions follow sortAlmostAll; their aggregate forms map to
        // them in remapAggregateToNonAggregate.
        case XMLQueryType.StandardSteps:
          docString.Append("A list of all the official script steps that were used, and the number of times each was referenced by script steps, script triggers, layout objects, custom menu items, etc.");
          break;
        case XMLQueryType.StandardStep:
          docString.Append("A single script step from the official list provided by FileMaker Pro.");
          break;
        case XMLQueryType.StandardFunctions:
          docString.Append("A list of all official calculation functions provided by FileMaker Pro, and the number of times each was referenced by field definitions, script steps, layout objects, custom functions, etc.");
          break;
        case XMLQueryType.StandardFunction:
          docString.Append("A single calculation function from the official list provided by FileMaker Pro.");
          break;
        // CustomFunctions follows sortAlmostAll; per the text, newer DDR exports do not keep the
        // order of custom functions, and CustomFunction items are always unsorted.
        case XMLQueryType.CustomFunctions:
          docString.Append("A list of all defined custom functions for the current database file.  Starting with FileMaker Pro 2025, the order of custom functions is not preserved in the DDR.");
          break;
        case XMLQueryType.CustomFunctions_Grey:
          docString.Append("Custom function data was not exported during the DDR generation process.");
          break;
        case XMLQueryType.CustomFunction:
          docString.Append("This is a single custom function defined for the current database file.  Note that (starting with FileMaker Pro 2025) the order of custom functions is not preserved in the DDR.  Additionally, we cannot determine if they are contained in a custom function folder or not.");
          break;
        // CustomFunctionFolder carries only a name; its text states that position and contents
        // cannot be determined from the DDR.
        case XMLQueryType.CustomFunctionFolder:
          docString.Append("This is a single custom function folder defined for the current database file.  Limited data is available about custom function folders in the DDR.  Anything beyond its name is not available.  We cannot determine its proper position in the list, nor what it contains (or what contains it).");
          break;
        // CallsFunctions and CalledByFunctions are the two direct directions; FamilyFunctions
        // below follows both transitively.
        case XMLQueryType.CallsFunctions:
          docString.Append("Custom functions that are called (directly) by the currently selected function.");
          break;
        case XMLQueryType.CalledByFunctions:
          docString.Append("Custom functions which call the currently selected custom function directly.");
          break;
        // FamilyFunctions follows calls both ways until nothing new is found: if A calls B and C
        // calls A, selecting A gathers B and C, then whatever calls or is called by B or C, and so
        // on.
        case XMLQueryType.FamilyFunctions:
          docString.Append("Gathers together all the functions which call or are called by the currently selected custom function.  Includes custom functions that call or are called by those functions as well, and so on.  Locates every custom function required to cover every defined code pathway through the current custom function.");
          break;
        // FieldsFlat_AGGREGATE maps to FieldsFlat; the single-file text excludes fields from other
        // files reached through relationships.
        case XMLQueryType.FieldsFlat_AGGREGATE:
          docString.Append("This is a list of all the fields in all the tables for all databases references by the current Summary.xml file.");
          break;
        case XMLQueryType.FieldsFlat:
          docString.Append("This is a list of all the fields in all the tables for the current file.  It does not include fields from other files that have been relationally included.");
          break;
        case XMLQueryType.FieldsFlat_Grey:
          docString.Append("Field definition data was not provided for this file.");
          break;
        case XMLQueryType.FieldFlat:
          docString.Append("This is a single field in a table definition.");
          break;
        // FreeformTextSearch is the single-file target of FreeformTextSearch_AGGREGATE.
        case XMLQueryType.FreeformTextSearch:
          docString.Append("The leftmost search box will search for the provided text in the entirety of the currently selected database file.  The rightmost search box will filter within those search results.");
          break;
        // NOTHINGFOUNDINDICATOR and LOADINGPLACEHOLDER describe status entries; TOBEIMPLEMENTED,
        // ERROR and UNDEFINED return bracketed markers.
        case XMLQueryType.NOTHINGFOUNDINDICATOR:
          docString.Append("The currently selected query returned no results.");
          break;
        case XMLQueryType.LOADINGPLACEHOLDER:
          docString.Append("Currently awaiting results.  This should update once the current query has finished runnning.");
          break;
        case XMLQueryType.TOBEIMPLEMENTED:
          docString.Append("[TO BE IMPLEMENTED BROWSER ITEM]");
          break;
        case XMLQueryType.ERROR:
          docString.Append("[ERROR]");
          break;
        // UNDEFINED is also the fallback result of tableFieldEnumerationForFieldType for type
        // strings it does not recognise.
        case XMLQueryType.UNDEFINED:
          docString.Append("[UNDEFINED]");
          break;
        case XMLQueryType.COMMENT:
          docString.Append("This item exists purely to display a messsage to the user in the browser.  For the most part, these are used as either signposts or warnings about performance issues.");
          break;
        case XMLQueryType.GlobalVariable:
          docString.Append("The global variable referenced here by name was used within in this file.");
          break;
        // The aggregate global-variable texts stress that same-named globals in different files
        // are separate storage.
        case XMLQueryType.GlobalVariable_AGGREGATE:
          docString.Append("The global variable referenced here by name was used within one or more of these files. \rNOTE: Since global variables are technically specific to a single file, remember that two or more files that all reference the 'same' global variable are actually referencing independent data storage.  Updating the global variable in one file will have no impact on the value of the same global variable in another file.");
          break;
        case XMLQueryType.GlobalVariables:
          docString.Append("This is a list of all global variables referenced in this file.\rNOTE: This will not locate global variables created or referenced by string from inside evaluate() functions, wherever they may appear.");
          break;
        // GlobalVariables_AGGREGATE maps to GlobalVariables; its two notes are numbered and
        // separated by "\r".
        case XMLQueryType.GlobalVariables_AGGREGATE:
          docString.Append("This is a list of all global variables referenced in these files. \rNOTES: \r1) This will not locate global variables created or referenced by string from inside evaluate() functions, wherever they may appear.\r2) Since global variables are technically specific to a single file, remember that two or more files that all reference the 'same' global variable are actually referencing independent data storage.  Updating the global variable in one file will have no impact on the value of the same global variable in another file.");
          break;
        case XMLQueryType.BrokenReference:
          docString.Append("A previously referenced item (or items) is now missing from this file.");
          break;
        case XMLQueryType.BrokenReference_AGGREGATE:
          docString.Append("A previously referenced item (or items) is now missing from these files.");
          break;
        // The *_SubReferences and *_Hierarchy types describe the two directions around one
        // element: what it references and what contains it.
        case XMLQueryType.LayoutObject_SubReferences:
          docString.Append("A list of the objects referenced by this layout object");
          break;
        // LayoutObject_Hierarchy is always unsorted in suppressDefaultAlphabeticalSort;
        // Step_Hierarchy and Predicate_Hierarchy are not listed there and follow sortAlmostAll.
        case XMLQueryType.LayoutObject_Hierarchy:
          docString.Append("A list of the layout object hierarchy which contains this object, all the way up to the layout itself.");
          break;
        case XMLQueryType.Step_Hierarchy:
          docString.Append("A list of the script and any script folders that contain this step.");
          break;
        case XMLQueryType.Step_SubReferences:
          docString.Append("A list of the objects referenced by this script step.");
          break;
        // CustomMenuItems_AGGREGATE maps to CustomMenuItems in remapAggregateToNonAggregate.
        case XMLQueryType.CustomMenuItems_AGGREGATE:
          docString.Append("This is a list of all menu items referenced in all imported database files.");
          break;
        case XMLQueryType.CustomMenuItems:
          docString.Append("This is a list of all menu items referenced in the current database file.");
          break;
        case XMLQueryType.CustomMenuItems_Grey:
          docString.Append("The information required to display this information was not exported with the DDR.  This is independent of whether or not the database file actually has any of these.");
          break;
        case XMLQueryType.Relationship_SubReferences:
          docString.Append("A list of elements that compose this relationship, including all referenced fields and value lists.");
          break;
        case XMLQueryType.Script_SubReferences:
          docString.Append("A list of elements referenced by this script.");
          break;
        case XMLQueryType.ValueList_SubReferences:
          docString.Append("A list of elements referenced by this value list.");
          break;
        case XMLQueryType.TableFields_SubReferences:
          docString.Append("A list of elements referenced by this field definition.");
          break;
        // SerializedField is the item type inside the SerializedFields lists.
        case XMLQueryType.SerializedField:
          docString.Append("A field that uses auto-entry options to apply serialized values.");
          break;
        // Each UnreferencedObjects* text is one literal joined with commonUnreferencedFooter
        // before a single Append. The aggregate and single-file kinds pair up in
        // remapAggregateToNonAggregate, for example UnreferencedObjects_Fields_AGGREGATE to
        // UnreferencedObjects_Fields.
        case XMLQueryType.UnreferencedObjects_AGGREGATE:
          docString.Append("This accesses a list of all FileMaker objects that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        // UnreferencedObjects itself is always unsorted in suppressDefaultAlphabeticalSort; the
        // per-kind lists are not listed there and follow sortAlmostAll.
        case XMLQueryType.UnreferencedObjects:
          docString.Append("This accesses a list of all FileMaker objects that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
          docString.Append("A list of all FileMaker fields that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_Fields:
          docString.Append("A list of all FileMaker fields that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
          docString.Append("A list of all FileMaker layouts that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_Layouts:
          docString.Append("A list of all FileMaker layouts that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
          docString.Append("A list of all FileMaker custom functions that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_CustomFunctions:
          docString.Append("A list of all FileMaker custom functions that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
          // The two script variants add a third paragraph after the footer, two "\r" breaks later,
          // about scripts run directly from the scripts menu.
          docString.Append("A list of all FileMaker scripts that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter + "\r\rWatch out for scripts that are visible in the scripts menu.  They may have no actual references but still be regularly invoked directly by users.");
          break;
        case XMLQueryType.UnreferencedObjects_Scripts:
          docString.Append("A list of all FileMaker scripts that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter + "\r\rWatch out for scripts that are visible in the scripts menu.  They may have no actual references but still be regularly invoked directly by users.");
          break;
        case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
          docString.Append("A list of all FileMaker value lists that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_ValueLists:
          docString.Append("A list of all FileMaker value lists that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
          docString.Append("A list of all FileMaker table occurrences that are unreferenced by other objects in all imported database files." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        case XMLQueryType.UnreferencedObjects_TOs:
          docString.Append("A list of all FileMaker table occurrences that are unreferenced by other objects in the current database file." + FileMakerSpecificLogicData.commonUnreferencedFooter);
          break;
        // Report refers to the DDR report of the database itself.
        case XMLQueryType.Report:
          docString.Append("This is pointing to the DDR report for this database itself.");
          break;
        // FileTrigger is described as a File Options window trigger; the six specific trigger
        // reference types earlier share a similar one-line text.
        case XMLQueryType.FileTrigger:
          docString.Append("This is a Window Trigger designated in the File Options.");
          break;
        // ScriptCallChainVisual and both ReportCard types are the three entries returned by
        // webViewVisibleQueryTypes.
        case XMLQueryType.ScriptCallChainVisual:
          docString.Append("This displays which scripts can call the current script (and the scripts which can call those) and the scripts which are called by the current script (and which scripts those call).");
          break;
        // ReportCard_AGGREGATE maps to ReportCard in remapAggregateToNonAggregate.
        case XMLQueryType.ReportCard_AGGREGATE:
          docString.Append("This displays a series of statistics regarding elements across the entirety of all imported database files.");
          break;
        case XMLQueryType.ReportCard:
          docString.Append("This displays a series of statistics regarding elements across the entirety of the current database file.");
          break;
        // TopCallStatsLog_AGGREGATE maps to TopCallStatsLog. Every TopCallStats type, from the log
        // through each collection and group to a single row, is always unsorted in
        // suppressDefaultAlphabeticalSort.
        case XMLQueryType.TopCallStatsLog_AGGREGATE:
          docString.Append("This displays the aggregated results from a provided TopCallStats.log file in its entirety.");
          break;
        // Both log texts say the entire log is shown; the single-file one explains why choosing
        // one file still shows every line.
        case XMLQueryType.TopCallStatsLog:
          docString.Append("This displays the aggregated results from a provided TopCallStats.log file in its entirety.  Because of the interdependence of TopCallStats.log lines, the entire log is included, even if you've selected only a single database file.");
          break;
        case XMLQueryType.TopCallStatsLogRow:
          docString.Append("A single line from the TopCallStats.log file, parsed and translated.");
          break;
        case XMLQueryType.TopCallStatsLogCollection:
          docString.Append("A collection of specific lines from the TopCallStats.log file.");
          break;
        case XMLQueryType.TopCallStatsLogGroup:
          docString.Append("A sub-collection of specific lines from the TopCallStats.log file.");
          break;
        // The Flat text is built from four Appends: an introduction ending in "\r", two tab-led
        // bullets and a closing sentence.
        case XMLQueryType.TopCallStatsLogCollection_Flat:
          docString.Append("Every line from the Top Call Stats log is displayed here.  The following changes have been made:\r");
          docString.Append("\t• The Target column can display a path of sorts to the relevant FileMaker database element (Table, field, script, layouts, etc).  However, it provides this information using the FileMaker internal IDs for those objects.  The Target Mapped column substitutes the actual element name for the ID.");
          // This bullet ends in "\r", so the closing sentence starts on its own line.
          docString.Append("\t• The Client column (which normally displays the user name, machine name, and IP address as a single value) has been split into its constituent parts.  So, while there is still a Client column, there are also columns for IP Address, Machine name, and User Name\r");
          docString.Append("This query is most helpful when you want to quickly parse and remap the Top Call Stats log so that it can be exported for your own external data analysis.");
          break;
        // The two literals are joined with + into one string; the "\r" between them starts the
        // second paragraph.
        case XMLQueryType.TopCallStatsLogCollection_Sample:
          docString.Append("This displays a list of all of the sample periods collected.  Inside each of these will be the sample lines for just that time-period.\r" +
            "  Since the Top Call Stats log can have up to 25 lines per sample period, this display is most helpful when you want to focus on a single time period, without having to filter out all the irrelevant lines. (i.e. 'I know the server was slow at 9:05 am... What was happening then?')");
          break;
        // Each collection below groups the same log lines by one column: operation, user name,
        // machine, IP address, client, remapped target, or database element.
        case XMLQueryType.TopCallStatsLogCollection_Operation:
          docString.Append("This displays a list of all of the operations that occurred within the logged period.  Inside each of these will be the sample lines for just that operation.  This is helpful in identifying that one particular server operation seems to be producing significant wait times, or consuming large amounts of bandwidth.");
          break;
        case XMLQueryType.TopCallStatsLogCollection_UserName:
          docString.Append("This displays a list of all of the user names that appeared during the logged period.  Inside each of these will be the sample lines for just that user name.  This is particularly helpful in isolating a particular problem user or account.");
          break;
        case XMLQueryType.TopCallStatsLogCollection_Machine:
          docString.Append("This displays a list of all of the machines that appeared during the logged period.  Inside each of these will be the sample lines for just that machine.  This is particularly helpful in isolating a particular machine, especially for laptops and mobile devices that may have multiple IP addresses over a logging period.");
          break;
        case XMLQueryType.TopCallStatsLogCollection_IPAddress:
          docString.Append("This displays a list of all of the IP address that appeared during the logged period.  Inside each of these will be the sample lines for just that IP address.  This is particularly helpful in isolating a problem machine that has mutiple users, or identifying a problem subnet in the network.");
          break;
        case XMLQueryType.TopCallStatsLogCollection_Client:
          docString.Append("This displays a list of all of the Clients that appeared during the logged period.  Inside each of these will be the sample lines for just that Client.  Since 'Client' combines the machine name, the user name, and the ip address, this is particularly helpful in isolating a performance issues that affect a user only in a single location or machine.");
          break;
        // Target keeps samples for a field apart from its table, whereas the Element collection
        // described next adds a field's samples to its parent table as well.
        case XMLQueryType.TopCallStatsLogCollection_Target:
          docString.Append("This displays a list of all of the Remapped Targets that appeared during the logged period.  Inside each of these will be the sample lines for just that Target.  This is helpful for isolating problem elements.  Note that in this display, issues targeting a single field will not be aggregated with the results affecting the parent table.  If you need this kind of aggregation, check the 'By FileMaker Pro Element' section.");
          break;
        // The Element text is one long concatenated literal followed by three bullet Appends; each
        // bullet ends in "\r", so the text ends with a line break.
        case XMLQueryType.TopCallStatsLogCollection_Element:
          docString.Append("This displays a list of all of the FileMaker Pro database elements that were explicitly referenced during the logged period.  Inside each of these will be the sample lines for just that element.  This is helpful for isolating problem elements.  In this display, samples for a field will also be accumulated against their parent table.  In this way, you'll be able to more easily differentiate between a performance intensive field, and the whole table being non-performant.\r" +
            "\rNOTE: If the FileMaker element referenced by the TopCallStats.log is not locatable in the DRR, it will not appear on this list at all.  You must use the 'Target' list to see these elements.  Examples of causes:\r");
          docString.Append("\t• The FileMaker element was deleted after the TopCallStats.log line was created (i.e. the referenced ID is no longer in the DDR)\r");
          docString.Append("\t• The FileMaker element is from a database that was not exported during DDR generation (i.e. the referenced ID is not in this copy of the DDR)\r");
          docString.Append("\t• The FileMaker database was renamed.  Elements are referenced by ID, but the database itself is referenced by name.  Change the name, break the reference.\r");
          break;
        // All nine group types share one text describing the lines of a single grouping.
        case XMLQueryType.TopCallStatsLogGroup_Flat:
        case XMLQueryType.TopCallStatsLogGroup_Sample:
        case XMLQueryType.TopCallStatsLogGroup_Operation:
        case XMLQueryType.TopCallStatsLogGroup_UserName:
        case XMLQueryType.TopCallStatsLogGroup_Machine:
        case XMLQueryType.TopCallStatsLogGroup_IPAddress:
        case XMLQueryType.TopCallStatsLogGroup_Client:
        case XMLQueryType.TopCallStatsLogGroup_Target:
        case XMLQueryType.TopCallStatsLogGroup_Element:
          docString.Append("This displays a list of the individual log lines relevant to this particular grouping.");
          break;
        // TopCallStatsLog_Grey states that the log must be named "TopCallStats.log",
        // case-sensitive, and sit in the same folder as the DDR.
        case XMLQueryType.TopCallStatsLog_Grey:
          docString.Append("A 'TopCallStats.log' file (case-sensitive) could not be found in the same folder as the DDR.");
          break;
        // The Calculations text is three literals joined with +; the "\r" breaks place the
        // [DEFINED AT RUNTIME] and [CONTEXT INDEPENDENT] notes in separate paragraphs.
        case XMLQueryType.Calculations:
          docString.Append("A categorized list of calculations from a single database file, regardless of where they appear.\r\rNOTE:Some calculations are tagged as [DEFINED AT RUNTIME].  " +
            "These items can theoretically be referenced from any context, which makes it difficult to determine how far away the values are relationally, or if they can even be reached at all. \rOthers are tagged as [CONTEXT INDEPENDENT].  " +
            "These are file-level calculations, and can not change by current record.  Currently, only calculations in ESS data sources are tagged this way.");
          break;
        // Calculations_AGGREGATE maps to Calculations; both are always unsorted in
        // suppressDefaultAlphabeticalSort.
        case XMLQueryType.Calculations_AGGREGATE:
          docString.Append("A categorized list of calculations from all the database files exported with the DDR, regardless of where they appear.");
          break;
        case XMLQueryType.Calculation:
        case XMLQueryType.Calculation_AGGREGATE:
          docString.Append("A single calculation, regardless of what kind of parent item it's associated with.");
          break;
        // IndirectionSources and its aggregate share text and are always unsorted;
        // remapAggregateToNonAggregate maps the aggregate to IndirectionSources.
        case XMLQueryType.IndirectionSources:
        case XMLQueryType.IndirectionSources_AGGREGATE:
          docString.Append("A collection of functions and scripts steps that could potentially be used to reference fields, tables, and layouts indirectly.");
          break;
        case XMLQueryType.DiffDocumentaryLine:
          docString.Append("A single documented change.");
          break;
        case XMLQueryType.FileOptions:
          docString.Append("File-level options for a single file.");
          break;
        // Predicates_AGGREGATE maps to Predicates in remapAggregateToNonAggregate.
        case XMLQueryType.Predicates:
          docString.Append("A list of all the individual relationship predicates in a single file.");
          break;
        case XMLQueryType.Predicates_AGGREGATE:
          docString.Append("A list of all the individual relationship predicates in every file.");
          break;
        case XMLQueryType.Predicate:
        case XMLQueryType.Predicate_AGGREGATE:
          docString.Append("A single predicate from a single relationship.");
          break;
        case XMLQueryType.Predicate_SubReferences:
          docString.Append("A breakdown on references elements inside this predicate");
          break;
        case XMLQueryType.Predicate_Hierarchy:
          docString.Append("The relationship that contains this predicate.");
          break;
        // Any enum member not listed above gets this fixed placeholder, so an undocumented type
        // still shows a visible marker rather than empty text.
        default:
          docString.Append("[UNIMPLEMENTED DOCUMENTATION - DEFAULT]");
          break;
      }
      // ToString returns everything appended; every path appends at least one non-empty piece.
      return docString.ToString();
    }

		/// <summary>
		/// Does basic tests of whether the predicate can be resolved, and whether if so, it's a valid match criteria.
		/// </summary>
		/// <returns>
		/// 'Item1' indicates if the predicate resolve couldn't be completed
    /// 'Item2' indicates if the predicate selected has matching data types
		/// </returns>
		public static System.Tuple<bool,bool> testRelationshipPredicate(XmlNode predicate, QueryController myQueryController) {

			// Both flags start false. Each failing check below sets unresolvableFields_flag, and
			// datatypeMismatch_flag is only computed once both ends have resolved, so the pair
			// (true, true) cannot occur.
			bool unresolvableFields_flag = false;
      bool datatypeMismatch_flag = false;

			//look for a successful resolve of Fields.
			XmlNode nodeLeftField = predicate.xmlNodeByXPath("./LeftField/Field");
			// Both ends are read relative to the predicate node; the null checks below treat a
			// missing LeftField/Field or RightField/Field element as unresolvable.
			XmlNode nodeRightField = predicate.xmlNodeByXPath("./RightField/Field");
			// A null controller also counts as unresolvable, since dereferencing needs it; the
			// method then returns (true, false) without touching either field.
			if (nodeLeftField != null && nodeRightField != null && myQueryController != null) {
				// Each end goes through the controller's dereferenceNodeToNavigableNode; the
				// results are compared with the original reference nodes below.
				XmlNode leftField_resolvedNode = myQueryController.dereferenceNodeToNavigableNode(nodeLeftField);
				XmlNode rightField_resolvedNode = myQueryController.dereferenceNodeToNavigableNode(nodeRightField);
				// A null from either dereference means no target was found, and the else branch
				// flags the predicate as unresolvable.
				if (leftField_resolvedNode != null && rightField_resolvedNode != null) {
					// Getting the very same node back is treated as a failed resolve, because the
					// reference led nowhere else. One failing side is enough, so a resolvable left
					// field with an unresolvable right field still gives (true, false).
					if (leftField_resolvedNode == nodeLeftField || rightField_resolvedNode == nodeRightField) {
						unresolvableFields_flag = true;
					} else {
            // dataType is read from the resolved nodes, not from the references, so two references
            // to fields of type Text and Number give (false, true), while Text against Text gives
            // (false, false).
            string leftDT = leftField_resolvedNode.attributeStringForName("dataType");
            string rightDT = rightField_resolvedNode.attributeStringForName("dataType");
            // The comparison is ordinary string equality, so it is ordinal and case-sensitive.
            if (leftDT != rightDT) {
              datatypeMismatch_flag = true;
            }
          }
        } else {
          unresolvableFields_flag = true;
				}
			} else {
				unresolvableFields_flag = true;
			}
      // Item1 carries unresolvableFields_flag and Item2 carries datatypeMismatch_flag; Item2 is
      // false whenever Item1 is true, so Item1 should be checked first.
      return new Tuple<bool,bool>(unresolvableFields_flag, datatypeMismatch_flag);
    }


    /// <summary>
    /// Given the standard XML node for a single extended privilege, it returns the documentation for it
    /// </summary>
    public static string descriptionForExtendedPrivilege(XmlNode node) {
      // Both attributes are read up front; the name only matters when the comment is empty.
      string nameString = node.attributeStringForName("name");
      string commentString = node.attributeStringForName("comment");
      string retString = "";
      // A non-empty comment wins over the built-in descriptions, so a privilege named fmrest with
      // comment "Mobile access" returns "Mobile access".
      if (commentString != "") {
        retString = commentString;
      } else {
        // With no comment, only the four keyword names below get fixed descriptions; the match is
        // exact and case-sensitive, so "FMREST" returns an empty string.
        switch (nameString) {
          case "fmscriptdisabled":
            retString = "Disable AppleScript and ActiveX from performing FileMaker scripts (FMP15 only)";
            break;
          case "fmextscriptaccess":
            retString = "Allow Apple events and ActiveX to perform FileMaker operations (FMP16+ only)";
            break;
          case "fmurlscript":
            retString = "Allow URLs to perform FileMaker scripts (FMP16+ only)";
            break;
          case "fmrest":
            retString = "Access via FileMaker Data API - FMS only (FMP16+ only)";
            break;
          // A privilege with an unlisted name and no comment returns "", the same as retString's
          // starting value.
          default:
            retString = "";
            break;
        }
      }
      return retString;
    }



    /// <summary>
    /// Call on demand from browser controller to get complete script text for export
    /// </summary>
    public static string gatherCompleteScriptText_HTML(XmlNode scriptNode, QueryController queryController) {
      // Builds an HTML table with one row per step: a numbered cell and a cell whose left padding
      // reflects the step line's leading spaces.
      string completeScriptText = "";
      List<string> theLines = new List<string>();
      // With a null controller the ?. yields null and the loop is skipped, giving
      // "<table></table>". The children come from generateChildrenFromNodeAndCode with
      // XMLQueryType.Steps, and each child's name is used as the step line.
      ObservableCollection<BrowserItem> children = queryController?.generateChildrenFromNodeAndCode(scriptNode, XMLQueryType.Steps);
      if (children != null) {
        // i is the 1-based line number shown in the first cell; it advances for every child, blank
        // lines included, so the numbers match the step positions.
        int i = 0;
        foreach (BrowserItem bi in children) {
          i += 1;
          var lineText = bi.name;

          string tabsString = "";

          // Only leading spaces are counted; the loop breaks at the first other character, so
          // spaces inside the step text are not counted.
          int spaceCount = 0;
          // onlySpaces stays true when the name is empty or consists solely of spaces, because the
          // loop then never reaches the break.
          bool onlySpaces = true;

          foreach (char aChar in lineText) {
            if (aChar == ' ') {
              spaceCount += 1;
              tabsString += "&nbsp;";
            } else {
              onlySpaces = false;
              break;
            }
          }

          // Each four leading spaces add one indent level of 1.5em on top of a base 1.5em: 0
          // spaces gives 1.5, 4 gives 3.0, 8 gives 4.5, and 6 gives (1.5 + 1) × 1.5 = 3.75. The
          // -1.5em text-indent pulls the first line back by the base amount, so wrapped lines hang
          // under the text.
          double indentCalc = ((Convert.ToDouble(spaceCount) / 4.0f) + 1.0f) * 1.5;

          // A blank line still gets its own row and number, but its text cell holds a single
          // non-breaking space instead of styled text, so the cell is not empty.
          if (onlySpaces) {
            lineText = string.Format("<td><span class=\"calculation\">{0}&nbsp;</span></td><td><div style=\"padding-left: {1}em;text-indent:-1.5em;\">&nbsp;</div></td>", i, indentCalc);
          } else {
            // The full name, leading spaces included, goes through style_Normal_HTML for the
            // second cell, while the indentation comes from the computed padding.
            lineText = string.Format("<td><span class=\"calculation\">{0}&nbsp;</span></td><td><div style=\"padding-left: {1}em;text-indent:-1.5em;\">{2}</div></td>", i, indentCalc, lineText.style_Normal_HTML());
          }

          // Each row is wrapped in its own tr element before joining.
          theLines.Add("<tr>" + lineText + "</tr>");
        }
      }
      // Rows are joined with "\r" and wrapped in one table element; completeScriptText is ""
      // before the +=, so it ends up holding just the joined rows.
      completeScriptText += StringExtension.joinWithSeparator(theLines, "\r");
      completeScriptText = "<table>" + completeScriptText + "</table>";
      return completeScriptText;
    }

    /// <summary>
    /// Call on demand from browser controller to get complete script text for export
    /// </summary>
    public static string gatherCompleteScriptText_TEXT(XmlNode scriptNode, QueryController queryController) {
      // Plain-text counterpart of the HTML export: each step name as it is, leading spaces kept,
      // one per line.
      string completeScriptText = "";
      List<string> theLines = new List<string>();
      // Same child query as the HTML version; a null controller or a null result yields an empty
      // string.
      ObservableCollection<BrowserItem> children = queryController?.generateChildrenFromNodeAndCode(scriptNode, XMLQueryType.Steps);
      if (children != null) {
        foreach (BrowserItem bi in children) {
          string lineText = bi.name;
          theLines.Add(lineText);
        }
      }
      // Names are joined with "\r" with no trailing separator, so three steps a, b and c give
      // "a\rb\rc".
      completeScriptText += StringExtension.joinWithSeparator(theLines, "\r");
      return completeScriptText;
    }

    /// <summary>
    /// Gets the FileMaker 2022 nearest equivalent unicode character for various condition options
    /// </summary>
    public static string convertJoinConditionStringToCharacter(string conditionRaw, bool reverseCondition) {
      // Maps a join operator name to its symbol. When reverseCondition is set, the inequalities
      // are mirrored because the two sides swap: left < right read from the right is right > left.
      string retString = "";
      // Reversed direction: Equal, NotEqual and CartesianProduct are symmetric and keep their
      // symbol, while LessThan becomes ">" and GreaterThanOrEqualTo becomes "≤".
      if (reverseCondition) {
        switch (conditionRaw) {
          case "Equal":
            retString = "=";
            break;
          case "NotEqual":
            retString = "≠";
            break;
          case "LessThan":
            retString = ">";
            break;
          case "LessThanOrEqualTo":
            retString = "≥";
            break;
          case "GreaterThan":
            retString = "<";
            break;
          case "GreaterThanOrEqualTo":
            retString = "≤";
            break;
          case "CartesianProduct":
            retString = "×";
            break;
          // Unknown names are returned unchanged, so an unexpected operator shows its raw name
          // rather than an empty string.
          default:
            retString = conditionRaw;
            break;
        }
      } else {
        // Forward direction: each symbol reads as its name, for example LessThanOrEqualTo gives
        // "≤".
        switch (conditionRaw) {
          case "Equal":
            retString = "=";
            break;
          case "NotEqual":
            retString = "≠";
            break;
          case "LessThan":
            retString = "<";
            break;
          case "LessThanOrEqualTo":
            retString = "≤";
            break;
          case "GreaterThan":
            retString = ">";
            break;
          case "GreaterThanOrEqualTo":
            retString = "≥";
            break;
          case "CartesianProduct":
            retString = "×";
            break;
          default:
            retString = conditionRaw;
            break;
        }
      }
      return retString;
    }


    /// <summary>
    /// Looks up descriptive metadata for a plugin by its four-character key. Every entry holds the
    /// same four keys: pluginName, pluginURL, pluginDescription and developerName.
    /// </summary>
    public static Dictionary<string, string> propertiesOfFileMakerPlugin(string source) {
			// The whole nested dictionary is built on every call, so the inner dictionary returned
			// is a new object a caller may modify without affecting later lookups. Keys use the
			// default string comparer, so matching is exact and case-sensitive: "CNSj" and "CNSJ"
			// are different keys.
			var allPluginsDictionary = new Dictionary<string, Dictionary<string, string>> {
					{ "FMmp", new Dictionary<string, string> {
						{"pluginName","Plugin Developer SDK"},
						{"pluginURL","http://www.filemaker.com/help/12/fmp/html/create_db.8.51.html"},
						{"pluginDescription","This plugin is provided as a sample as part of the plugin developer SDK."},
						{"developerName","FileMaker, Inc."},
						}
					},
				{ "MBSP", new Dictionary<string, string> {
						{"pluginName","MBS Plugin"},
						{"pluginURL","http://www.monkeybreadsoftware.de"},
						{"pluginDescription","MBS Toolbox with 4500+ functions."},
						{"developerName","Monkeybread Software"},
						}
					},
				{ "CNS1", new Dictionary<string, string> {
						{"pluginName","SMTPit Pro"},
						{"pluginURL","http://smtpit.cnsplug-ins.com/"},
						{"pluginDescription","A Simple Mail Transfer Protocol (SMTP) Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNS4", new Dictionary<string, string> {
						{"pluginName","POP3it Pro"},
						{"pluginURL","http://pop3it.cnsplug-ins.com/"},
						{"pluginDescription","An Email Downloading and Importing Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNSj", new Dictionary<string, string> {
						{"pluginName","CNS Image"},
						{"pluginURL","http://cnsimage.cnsplug-ins.com/"},
						{"pluginDescription","An Image Manipulation Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNS3", new Dictionary<string, string> {
						{"pluginName","FTPit Pro"},
						{"pluginURL","http://ftpit.cnsplug-ins.com/"},
						{"pluginDescription","An FTP Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNSm", new Dictionary<string, string> {
						{"pluginName","CNS Menu"},
						{"pluginURL","http://cnsmenu.cnsplug-ins.com/"},
						{"pluginDescription","A Dynamic Pop-up Menu Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNSq", new Dictionary<string, string> {
						{"pluginName","CNS Query"},
						{"pluginURL","http://cnsquery.cnsplug-ins.com/"},
						{"pluginDescription","A Plug-in for FileMaker Pro that lets you work with your data through calculations."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "CNSb", new Dictionary<string, string> {
						{"pluginName","CNS Barcode"},
						{"pluginURL","http://cnsbarcode.cnsplug-ins.com/"},
						{"pluginDescription","A Barcode Scanning and Generating Plug-in for FileMaker Pro."},
						{"developerName","CNS Plug-ins"},
						}
				},
				{ "PCEM", new Dictionary<string, string> {
						{"pluginName","Outlook Manipulator"},
						{"pluginURL","http://www.productivecomputing.com/outlook-integration"},
						{"pluginDescription","Exchange data with Microsoft® Outlook Contacts, Calendar, Tasks, Mail, and Notes for the \"user’s\" default folder, public, and shared folders within the Exchange Environment and with any Exchange mailbox."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCQB", new Dictionary<string, string> {
						{"pluginName","FM Books Connector"},
						{"pluginURL","http://www.productivecomputing.com/fm-books"},
						{"pluginDescription","Connect QuickBooks® to your FileMaker solution and save time and energy by eliminating double entry of contacts, invoices, or sales transactions."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCQO", new Dictionary<string, string> {
						{"pluginName","FM Books Connector Online"},
						{"pluginURL","http://www.productivecomputing.com/fm-books-connector-online"},
						{"pluginDescription","Using QuickBooks Online? You can reap all of the benefits of connecting your FileMaker solution to your QuickBooks Online file. Available for local or server-side deployment."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCAB", new Dictionary<string, string> {
						{"pluginName","Address Book Manipulator"},
						{"pluginURL","http://www.productivecomputing.com/address-book-integration"},
						{"pluginDescription","Exchange data dynamically between FileMaker Pro and Apple's Contacts in a \"one-to-many\" format that handles group and individual contacts, multiple addresses, phone numbers, and e-mails."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCiM", new Dictionary<string, string> {
						{"pluginName","iCal Manipulator"},
						{"pluginURL","http://www.productivecomputing.com/ical-integration"},
						{"pluginDescription","Provides a bi-directional data exchange between FileMaker Pro and Apple Calendar / Reminders eliminating double entry and syncing FileMaker Pro with any iCal supported calendar type."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCES", new Dictionary<string, string> {
						{"pluginName","eSign Signature Capture"},
						{"pluginURL","http://www.productivecomputing.com/electronic-signatures"},
						{"pluginDescription","Decrease labor and processing time of your standard forms and increase security for your organization by capturing signatures and binding them to information stored in your FileMaker solution."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCFP", new Dictionary<string, string> {
						{"pluginName","Biometric Fingerprint Reader"},
						{"pluginURL","http://www.productivecomputing.com/biometric"},
						{"pluginDescription","Allows for fast identification and secure verification capabilities that enable your FileMaker solution to recognize individual users without requiring passwords or card swipes."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCPF", new Dictionary<string, string> {
						{"pluginName","PDF Manipulator DC"},
						{"pluginURL","http://www.productivecomputing.com/pdf-integration"},
						{"pluginDescription","Search text contained within a PDF document, extract data from PDF form fields, create a searchable document management system, and process forms faster by eliminating the need to hand key information into your solution."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCCP", new Dictionary<string, string> {
						{"pluginName","Change Printer"},
						{"pluginURL","http://www.productivecomputing.com/change-printer"},
						{"pluginDescription","Automatically change printers, set optional printing attributes, coordinate large and complex print procedures, and switch between various types of printers/drivers such as: inkjet, laser, label, and PDF - all from your FileMaker solution. "},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "PCFM", new Dictionary<string, string> {
						{"pluginName","File Manipulator"},
						{"pluginURL","http://www.productivecomputing.com/file-manipulator"},
						{"pluginDescription","Access, copy, move, rename or delete files and folders, as well as compress/extract and encrypt/decrypt file data directly from your FileMaker solution."},
						{"developerName","Productive Computing, Inc."},
						}
				},
				{ "xmCH", new Dictionary<string, string> {
						{"pluginName","xmCHART"},
						{"pluginURL","http://www.x2max.com"},
						{"pluginDescription","Powerful charting and drawing solution"},
						{"developerName","X2max Software"},
						}
				},
				{ "F3TP", new Dictionary<string, string> {
						{"pluginName","360Works FTPeek"},
						{"pluginURL","http://360works.com/ftp-plugin/"},
						{"pluginDescription"," 360Works FTPeek is a Universal Binary FTP Plugin for FileMaker that supports encrypted transfers, scheduled server operation, and uploads/downloads directly to FileMaker text and container fields."},
						{"developerName","360Works"},
						}
				},
				{ "3MLR", new Dictionary<string, string> {
						{"pluginName","360Works Email"},
						{"pluginURL","http://360works.com/email-plugin/"},
						{"pluginDescription","360Works Email lets you send and receive e-mail messages directly from FileMaker Pro. It supports SMTP for sending, and POP and IMAP for receiving. It will also run in FileMaker Server to allow you to send nightly scripted emails from FileMaker Server. It is also the perfect solution for sending e-mails from Instant Web Publishing."},
						{"developerName","360Works"},
						}
				},
				{ "3CCP", new Dictionary<string, string> {
						{"pluginName","360Works Plastic"},
						{"pluginURL","http://360works.com/credit-card-plugin/"},
						{"pluginDescription","360Works Plastic is a credit card processing plugin for FileMaker Pro. It supports Authorize.net and Verisign/Paypal Payflow. It is also compatible with Custom and Instant Web Publishing using FileMaker Server."},
						{"developerName","360Works"},
						}
				},
				{ "3CHR", new Dictionary<string, string> {
						{"pluginName","360Works Charts"},
						{"pluginURL","http://360works.com/charts/"},
						{"pluginDescription","360Works Charts is a simple and powerful charting plugin for FileMaker Pro. This is the easiest way possible to quickly add bar charts, pie charts, and line graphs to your solution."},
						{"developerName","360Works"},
						}
				},
				{ "3JDB", new Dictionary<string, string> {
						{"pluginName","360Works JDBC"},
						{"pluginURL","http://360works.com/jdbc-plugin/"},
						{"pluginDescription","360Works JDBC lets you use JDBC to access any database from within FileMaker Pro or FileMaker Server."},
						{"developerName","360Works"},
						}
				},
				{ "CntG", new Dictionary<string, string> {
						{"pluginName","360Works WebAssistant"},
						{"pluginURL","http://360works.com/url-plugin/"},
						{"pluginDescription","360Works WebAssistant lets you POST and GET URLs directly from FileMaker. Perfect for filling out online forms, downloading web sites into FileMaker, or grabbing an image from the web and storing it into a container field."},
						{"developerName","360Works"},
						}
				},
				{ "RmSc", new Dictionary<string, string> {
						{"pluginName","360Works RemoteScripter"},
						{"pluginURL","http://360works.com/remotescripter/"},
						{"pluginDescription","360Works RemoteScripter allows you to trigger FileMaker scripts from an HTTP request. This means that you can have web pages which trigger FileMaker scripts, and also lets you trigger scripts between two copies of FileMaker! This is also a perfect way to run scripts from Instant Web Publishing that are not web compatible - just put them on a copy of FileMaker running Remote Scripter, and then you can trigger that script from FileMaker Server Advanced."}
			,
			{"developerName", "360Works"				},				}
				},
				{ "SCBE" ,new Dictionary<string, string>{
						{"pluginName","Scribe"},
						{"pluginURL","http://360works.com/filemaker-pdf-plugin/"},
						{"pluginDescription","Scribe is the ultimate text processing plug-in. Use it to read and write text from Microsoft Office and PDF files, find what changed in a text field, and highlight text matching any criteria."},
						{"developerName","360Works"},
						}
				},
				{ "3BSH", new Dictionary<string, string> {
						{"pluginName","360Works ScriptMaster"},
						{"pluginURL","http://360works.com/scriptmaster/"},
						{"pluginDescription","360Works ScriptMaster is a free, general-purpose, modular plugin. It comes out of the box with modules for file manipulation, URL and network utilities, Web Services, shell scripting, event/script triggering, and many others"},
						{"developerName","360Works"},
						}
				},
				{ "blkE", new Dictionary<string, string> {
						{"pluginName","360Works CloudMail"},
						{"pluginURL","http://360works.com/cloudmail/"},
						{"pluginDescription","360Works CloudMail sends and tracks emails using Amazon Web Services. It will send a dozen or a hundred thousand emails quickly and efficiently, and track the resulting views, clicks, unsubscribes, and bounces."},
						{"developerName","360Works"},
						}
				},
				{ "T7fi", new Dictionary<string, string> {
						{"pluginName","Troi File Plug-in"},
						{"pluginURL","https://www.troi.com/products/fileplugin/"},
						{"pluginDescription","Troi File Plug-in is a very powerful tool for getting access to information outside the FileMaker Pro database. Any files stored on the rest of the computer can be accessed through the functions of the plug‑in."},
						{"developerName","Troi Plugins"},
						}
				},
				{ "T7se", new Dictionary<string, string> {
						{"pluginName","Troi Serial Plug-in"},
						{"pluginURL","https://www.troi.com/products/serialplugin/"},
						{"pluginDescription","Troi Serial Plug-in gives FileMaker Pro the ability to read from and write to all devices with a (virtual) serial port interface, without the need of a separate application. Connect to your (medical) devices with ease."},
						{"developerName","Troi Plugins"},
						}
				},
				{ "24uD", new Dictionary<string, string> {
						{"pluginName","24U SimpleDialog Plug-In"},
						{"pluginURL","https://www.24usoftware.com/SimpleDialog/"},
						{"pluginDescription","24U SimpleDialog Plug-In allows your FileMaker solutions to interact with users via professionally looking dialogs to provide excellent user experience with minimum development effort."},
						{"developerName","24U"},
						}
				},
				{ "24uF", new Dictionary<string, string> {
						{"pluginName","24U SimpleFile Plug-In"},
						{"pluginURL","https://www.24usoftware.com/SimpleFile/"},
						{"pluginDescription","24U SimpleFile Plug-In lets your FileMaker solutions easily access files stored anywhere on your hard drive, server, or network, allowing your users to keep their files and documents organized without ever leaving your solution’s user interface."},
						{"developerName","24U"},
						}
				},
				{ "24TB", new Dictionary<string, string> {
						{"pluginName","24U Toolbox Plug-In"},
						{"pluginURL","https://www.24usoftware.com/toolbox/"},
						{"pluginDescription","24U Toolbox Plug-In is a robust FileMaker Pro plug-in which allows your FileMaker Pro databases to: Execute FileMaker or System shell scripts, execute SQL commands, match & replace with regular expressions, lookup for DNS name or IP, get current public IP, define global keyboard shortcuts, obtain precise microsecond timestamps, share variables between databases and many more."},
						{"developerName","24U"},
						}
				},
				{ "24PC", new Dictionary<string, string> {
						{"pluginName","24U Phone Companion"},
						{"pluginURL","https://www.24usoftware.com/PhoneCompanion/"},
						{"pluginDescription","24U Phone Companion enables your FileMaker solutions to interact directly with your phone system to save your time and let you take better care of your customers."},
						{"developerName","24U"},
						}
				},
				{ "24PH", new Dictionary<string, string> {
						{"pluginName","24U Phidgets Plug-In"},
						{"pluginURL","https://www.24usoftware.com/Phidgets/"},
						{"pluginDescription","24U Phidgets Plug-In allows FileMaker Pro to interact with various Phidgets boards to let your solution control physical devices and physical devices to control your solution."},
						{"developerName","24U"},
						}
				},
				{ "24uK", new Dictionary<string, string> {
						{"pluginName","24U SimpleTalk Plug-In"},
						{"pluginURL","http://www.24usoftware.com/SimpleTalk"},
						{"pluginDescription","This plug-in allows FileMaker Pro to communicate with user, another FileMaker Pro, and other applications via TCP/IP. You can simply trigger scripts or evaluate calculations in remote FileMaker Pro clients, or seamlessly integrate FileMaker Pro with other TCP/IP capable applications, such as those created with Real Basic or Runtime Revolution. You can even also connect to and control your FileMaker Pro solution via Telnet!"},
						{"developerName","24U"},
						}
				},
				{ "24uS", new Dictionary<string, string> {
						{"pluginName","24U SimpleSound Plug-In"},
						{"pluginURL","https://www.24usoftware.com/SimpleSound/"},
						{"pluginDescription","24U SimpleSound Plug-In enhances your FileMaker Pro solutions by allowing you to record and play your custom sound effects, spoken instructions, background music and other audio. It doesn’t matter which operating system your clients use. You can play any sound format supported by QuickTime, such as WAV, AIFF, or even MP3. You can now simply turn your FileMaker Pro into a jukebox!"},
						{"developerName","24U"},
						}
				},
				{ "24uH", new Dictionary<string, string> {
						{"pluginName","24U SimpleHASP Plug-In"},
						{"pluginURL","http://www.24usoftware.com/SimpleHASP"},
						{"pluginDescription","24U SimpleHASP Plug-In allows you to protect your FileMaker Pro solutions by using Aladdin HASP HL keys. With this plug-in, you can encrypt and decrypt data, read or write to the memory of the key, and get information about the key."},
						{"developerName","24U"},
						}
				}
			};
      // ContainsKey guards the indexer, so an unknown key returns null instead of throwing
      // KeyNotFoundException; a null source still throws ArgumentNullException from ContainsKey.
      var returnValue = allPluginsDictionary.ContainsKey(source) ? allPluginsDictionary[source] : null;
			return returnValue;
		}
    #endregion

    #region Meta Helpers
    /// <summary>
    /// Determines whether the default alphabetical sort should be skipped for the given query type, based on the sorting preferences.
    /// </summary>
    public static bool suppressDefaultAlphabeticalSort(XMLQueryType theCode) {
      // The three preferences are read once per call; the switch below decides which one, if any,
      // applies to theCode. A true result keeps the generated order, and false allows the default
      // alphabetical sort.
      bool sortAlmostAll = PreferenceManager.sortAlmostAll;
      bool sortLayouts = PreferenceManager.sortLayouts;
      bool sortScripts = PreferenceManager.sortScripts;
      // Types listed in the groups that return true never consult a preference. Only the layout
      // lists, the script lists and the default branch depend on settings.
      switch (theCode) {
        // Steps, layout objects and indirection sources are never sorted alphabetically, whatever
        // the preferences.
        case XMLQueryType.LayoutObjectsFlat_AGGREGATE:
        case XMLQueryType.StepsFlat_AGGREGATE:
        case XMLQueryType.LayoutObjects:
        case XMLQueryType.Steps:
        case XMLQueryType.StepsFlat:
        case XMLQueryType.LayoutObjectsFlat:
        case XMLQueryType.IndirectionSources:
        case XMLQueryType.IndirectionSources_AGGREGATE:
          return true;
        // Headers and single-item types: true for each, independent of preferences. The lists that
        // contain them, such as Tables or Accounts, are not here and fall to the default branch.
        case XMLQueryType.Aggregates:
        case XMLQueryType.File:
        case XMLQueryType.Table:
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
        case XMLQueryType.Layout:
        case XMLQueryType.LayoutSeparator:
        case XMLQueryType.LayoutTrigger:
        case XMLQueryType.LayoutObjectTrigger:
        case XMLQueryType.ThemeDefaultStyle:
        case XMLQueryType.ThemeCustomStyle:
        case XMLQueryType.Script:
        case XMLQueryType.ScriptSeparator:
        case XMLQueryType.Step:
        case XMLQueryType.CustomFunction:
        case XMLQueryType.Account:
        case XMLQueryType.PrivilegeSet:
        case XMLQueryType.ExtendedPrivilege:
        case XMLQueryType.CustomMenuSet:
        case XMLQueryType.CustomMenu:
        case XMLQueryType.ValueList:
        case XMLQueryType.ValueListField:
        case XMLQueryType.ValueListRemote:
        case XMLQueryType.Relationship:
        case XMLQueryType.RelationshipA:
        case XMLQueryType.RelationshipB:
        case XMLQueryType.TableOccurrence:
        case XMLQueryType.UnreferencedObjects:
          return true;
        // Every layout object item type, including the web viewer with JavaScript, returns true;
        // layoutObjectLayoutCalc is not listed and falls to the default branch.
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
        case XMLQueryType.layoutObjectWebViewerWithJS:
        case XMLQueryType.LayoutObjectFlat:
          return true;
        // The whole TopCallStats family, from the log through each collection and group to a
        // single row, returns true.
        case XMLQueryType.TopCallStatsLog:
        case XMLQueryType.TopCallStatsLog_AGGREGATE:
        case XMLQueryType.TopCallStatsLog_Grey:
        case XMLQueryType.TopCallStatsLogRow:
        case XMLQueryType.TopCallStatsLogCollection:
        case XMLQueryType.TopCallStatsLogCollection_Flat:
        case XMLQueryType.TopCallStatsLogCollection_Sample:
        case XMLQueryType.TopCallStatsLogCollection_Operation:
        case XMLQueryType.TopCallStatsLogCollection_UserName:
        case XMLQueryType.TopCallStatsLogCollection_Machine:
        case XMLQueryType.TopCallStatsLogCollection_IPAddress:
        case XMLQueryType.TopCallStatsLogCollection_Client:
        case XMLQueryType.TopCallStatsLogCollection_Target:
        case XMLQueryType.TopCallStatsLogCollection_Element:
        case XMLQueryType.TopCallStatsLogGroup:
        case XMLQueryType.TopCallStatsLogGroup_Flat:
        case XMLQueryType.TopCallStatsLogGroup_Sample:
        case XMLQueryType.TopCallStatsLogGroup_Operation:
        case XMLQueryType.TopCallStatsLogGroup_UserName:
        case XMLQueryType.TopCallStatsLogGroup_Machine:
        case XMLQueryType.TopCallStatsLogGroup_IPAddress:
        case XMLQueryType.TopCallStatsLogGroup_Client:
        case XMLQueryType.TopCallStatsLogGroup_Target:
        case XMLQueryType.TopCallStatsLogGroup_Element:
          return true;
        case XMLQueryType.Calculations:
        case XMLQueryType.Calculations_AGGREGATE:
          return true;
        // Only the layout object hierarchy is listed here; Step_Hierarchy and Predicate_Hierarchy
        // fall to the default branch.
        case XMLQueryType.LayoutObject_Hierarchy:
          return true;
        // Layout lists follow sortLayouts: with sortLayouts true this returns false and the list
        // is sorted; with it false the original order is kept.
        case XMLQueryType.Layouts_AGGREGATE:
        case XMLQueryType.LayoutsFlat_AGGREGATE:
        case XMLQueryType.Layouts:
        case XMLQueryType.LayoutsFlat:
          return !sortLayouts;
        // Script lists follow sortScripts the same way.
        case XMLQueryType.Scripts_AGGREGATE:
        case XMLQueryType.ScriptsFlat_AGGREGATE:
        case XMLQueryType.Scripts:
        case XMLQueryType.ScriptsFlat:
          return !sortScripts;
        // Everything else follows sortAlmostAll: Tables, ValueLists and Accounts, for example,
        // return true when that preference is off and false when it is on.
        default:
          return !sortAlmostAll;
      }
    }

    /// <summary>
    /// Maps an aggregate query type to its single-file equivalent.
    /// </summary>
    public static XMLQueryType remapAggregateToNonAggregate(XMLQueryType theCode) {
      // Maps each aggregate type that has a single-file counterpart. List and item types are both
      // covered where a pair exists, as with StandardFunction_AGGREGATE.
      switch (theCode) {
        case XMLQueryType.Tables_AGGREGATE:
          return XMLQueryType.Tables;
        case XMLQueryType.FieldsFlat_AGGREGATE:
          return XMLQueryType.FieldsFlat;
        case XMLQueryType.SerializedFields_AGGREGATE:
          return XMLQueryType.SerializedFields;
        case XMLQueryType.IndexedFields_AGGREGATE:
          return XMLQueryType.IndexedFields;
        case XMLQueryType.Layouts_AGGREGATE:
          return XMLQueryType.Layouts;
        case XMLQueryType.LayoutsFlat_AGGREGATE:
          return XMLQueryType.LayoutsFlat;
        case XMLQueryType.LayoutObjectsFlat_AGGREGATE:
          return XMLQueryType.LayoutObjectsFlat;
        case XMLQueryType.Scripts_AGGREGATE:
          return XMLQueryType.Scripts;
        case XMLQueryType.ScriptsFlat_AGGREGATE:
          return XMLQueryType.ScriptsFlat;
        case XMLQueryType.StepsFlat_AGGREGATE:
          return XMLQueryType.StepsFlat;
        case XMLQueryType.CustomFunctions_AGGREGATE:
          return XMLQueryType.CustomFunctions;
        case XMLQueryType.Relationships_AGGREGATE:
          return XMLQueryType.Relationships;
        case XMLQueryType.TableOccurrences_AGGREGATE:
          return XMLQueryType.TableOccurrences;
        case XMLQueryType.FileReferences_AGGREGATE:
          return XMLQueryType.FileReferences;
        case XMLQueryType.Accounts_AGGREGATE:
          return XMLQueryType.Accounts;
        case XMLQueryType.PrivilegeSets_AGGREGATE:
          return XMLQueryType.PrivilegeSets;
        case XMLQueryType.ExtendedPrivileges_AGGREGATE:
          return XMLQueryType.ExtendedPrivileges;
        case XMLQueryType.CustomMenuSets_AGGREGATE:
          return XMLQueryType.CustomMenuSets;
        case XMLQueryType.CustomMenus_AGGREGATE:
          return XMLQueryType.CustomMenus;
        case XMLQueryType.ValueLists_AGGREGATE:
          return XMLQueryType.ValueLists;
        case XMLQueryType.AuthorizedFileAccess_AGGREGATE:
          return XMLQueryType.AuthorizedFileAccess;
        case XMLQueryType.Themes_AGGREGATE:
          return XMLQueryType.Themes;
        case XMLQueryType.ExternalReferencesOUT_AGGREGATE:
          return XMLQueryType.ExternalReferencesOUT;
        case XMLQueryType.ExternalReferencesIN_AGGREGATE:
          return XMLQueryType.ExternalReferencesIN;
        case XMLQueryType.BrokenReferences_AGGREGATE:
          return XMLQueryType.BrokenReferences;
        case XMLQueryType.StandardSteps_AGGREGATE:
          return XMLQueryType.StandardSteps;
        case XMLQueryType.StandardFunctions_AGGREGATE:
          return XMLQueryType.StandardFunctions;
        case XMLQueryType.StandardFunction_AGGREGATE:
          return XMLQueryType.StandardFunction;
        case XMLQueryType.FreeformTextSearch_AGGREGATE:
          return XMLQueryType.FreeformTextSearch;
        case XMLQueryType.GlobalVariables_AGGREGATE:
          return XMLQueryType.GlobalVariables;
        case XMLQueryType.CustomMenuItems_AGGREGATE:
          return XMLQueryType.CustomMenuItems;

        // Each unreferenced-object kind maps to its single-file kind, pairing with the texts that
        // share commonUnreferencedFooter.
        case XMLQueryType.UnreferencedObjects_AGGREGATE:
          return XMLQueryType.UnreferencedObjects;
        case XMLQueryType.UnreferencedObjects_Fields_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_Fields;
        case XMLQueryType.UnreferencedObjects_Layouts_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_Layouts;
        case XMLQueryType.UnreferencedObjects_CustomFunctions_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_CustomFunctions;
        case XMLQueryType.UnreferencedObjects_Scripts_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_Scripts;
        case XMLQueryType.UnreferencedObjects_ValueLists_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_ValueLists;
        case XMLQueryType.UnreferencedObjects_TOs_AGGREGATE:
          return XMLQueryType.UnreferencedObjects_TOs;

        // ReportCard and TopCallStatsLog pairs; TopCallStatsLog's single-file text still shows the
        // whole log.
        case XMLQueryType.ReportCard_AGGREGATE:
          return XMLQueryType.ReportCard;
        case XMLQueryType.TopCallStatsLog_AGGREGATE:
          return XMLQueryType.TopCallStatsLog;

        case XMLQueryType.Calculations_AGGREGATE:
          return XMLQueryType.Calculations;
        case XMLQueryType.IndirectionSources_AGGREGATE:
          return XMLQueryType.IndirectionSources;

        // Predicates_AGGREGATE maps to Predicates; the item type Predicate_AGGREGATE has no entry
        // and is returned unchanged.
        case XMLQueryType.Predicates_AGGREGATE: return XMLQueryType.Predicates;


        // Anything else comes back as given: single-file types map to themselves, and aggregate
        // types without an entry here, such as PluginFunctions_AGGREGATE, pass through unchanged.
        default:
          return theCode;
      }
    }

    /// <summary>
    /// This receives the generic type and provides the FileMaker specific one for display purposes, only.
    /// </summary>
    public static string fileMakerMetaFieldType(this string dataType, string fieldType) {
      // Turns a DDR dataType and fieldType pair into a display type, called as an extension on the
      // dataType string. The strings produced are the ones tableFieldEnumerationForFieldType
      // recognises: plain type names, "Container", "Calculation" and the " (ESS)" suffix.
      switch (fieldType) {
        case "Normal":
          //Binary is always containers
          if (dataType == "Binary") {
            // A Normal field of dataType "Binary" gives "Container"; any other Normal dataType,
            // such as "Number", passes through as the display type.
            return "Container";
          } else {
            return dataType;
          }
        // A Global field returns "Global" itself, so its dataType is not shown;
        // tableFieldEnumerationForFieldType has no "Global" case and returns UNDEFINED for it.
        case "Global":
          //looks identical to the others
          return fieldType;
        // Calculated fields ignore dataType, so a calculation returning a date still reads
        // "Calculation".
        case "Calculated":
          return "Calculation";
        case "Invalid":
          //an invalid field is one that cannot be associated with its parent Base Table Occurrence
          //This could be because the data source (e.g. the base table) doesn't exist, or doesn't support the data type (e.g. not a valid one in FileMaker)
          return dataType + " (ESS)";
        // Any other fieldType, such as "Summary", is returned as it is.
        default:
          return fieldType;
      }
    }

    /// <summary>
    /// This receives the generic type and provides the base type for display purposes, A goal is to have all shadow types aggregated
    /// </summary>
    public static string fileMakerBaseFieldType(string fieldType, string shadowType) {
      // Groups Invalid (ESS) fields under three base labels chosen by shadowType, while other
      // fields keep their fieldType. Examples: ("Invalid", "Shadow") gives "ESS-Shadow",
      // ("Invalid", "") gives "ESS", ("Normal", "Shadow") gives "Normal".
      if (fieldType == "Invalid") {
        // shadowType is compared exactly and case-sensitively; any other value, including null,
        // leads to plain "ESS".
        if (shadowType == "Shadow") {
          return "ESS-Shadow";
        } else if(shadowType == "Supplemental") {
          return "ESS-Supplemental";
        } else {
          return "ESS";
        }
      } else {
        return fieldType;
      }
    }

    /// <summary>
    /// This is used to allow combinations of Text-(ESS) which are used for ESS items to render correctly
    /// </summary>
    public static XMLQueryType tableFieldEnumerationForFieldType(this string fieldType) {
      // Translates a display type into a field query type. Plain names map directly, and both
      // "TimeStamp" and "Timestamp" are accepted. fieldType must be non-null, because the default
      // branch calls Contains on it.
      switch (fieldType) {
        case "Text":
          return XMLQueryType.TableFieldText;
        case "Number":
          return XMLQueryType.TableFieldNumber;
        case "Date":
          return XMLQueryType.TableFieldDate;
        case "Time":
          return XMLQueryType.TableFieldTime;
        case "TimeStamp":
          return XMLQueryType.TableFieldTimeStamp;
        case "Timestamp":
          return XMLQueryType.TableFieldTimeStamp;
        case "Calculation":
          return XMLQueryType.TableFieldCalculation;
        case "Summary":
          return XMLQueryType.TableFieldSummary;
        case "Container":
          return XMLQueryType.TableFieldContainer;
        default:
          // The ESS form is recognised by "(ESS)" anywhere in the string, then the exact " (ESS)"
          // text with its leading space is removed: "Date (ESS)" becomes "Date" and maps to
          // TableFieldDateSHADOW.
          if (fieldType.Contains("(ESS)")) {
            var translatedType = fieldType.Replace(" (ESS)", "");
            switch (translatedType) {
              case "Text":
                return XMLQueryType.TableFieldTextSHADOW;
              case "Number":
                return XMLQueryType.TableFieldNumberSHADOW;
              case "Date":
                return XMLQueryType.TableFieldDateSHADOW;
              case "Time":
                return XMLQueryType.TableFieldTimeSHADOW;
              case "TimeStamp":
                return XMLQueryType.TableFieldTimeStampSHADOW;
              case "Timestamp":
                return XMLQueryType.TableFieldTimeStampSHADOW;
              case "Calculation":
                return XMLQueryType.TableFieldCalculationSHADOW;
              case "Summary":
                return XMLQueryType.TableFieldSummarySHADOW;
              case "Container":
                return XMLQueryType.TableFieldContainerSHADOW;
              // An ESS type with no SHADOW counterpart, such as "Binary (ESS)" from an Invalid
              // binary field, returns UNDEFINED.
              default:
                return XMLQueryType.UNDEFINED;
            }

          }
          // Non-ESS strings outside the list, such as "Global", also return UNDEFINED.
          return XMLQueryType.UNDEFINED;
      }
    }

    /// <summary>
    /// This is used to allow web viewers and charts to be recognized on layouts
    /// </summary>
    public static XMLQueryType layoutObjectEnumerationForExternalObjectType(this string objectType) {
      // Picks the web viewer or chart query type from the external object's secondary type code;
      // these are the same two codes that layoutObjectDescriptionForLayoutObjectType checks as
      // altType.
      switch (objectType) {
        case "WEBV":
          return XMLQueryType.LayoutObjectWebViewer;
        case "CHRT":
          return XMLQueryType.LayoutObjectChart;
        // Any other code maps to LayoutObjectOther, not to LayoutObjectExternalObject.
        default:
          return XMLQueryType.LayoutObjectOther;
      }
    }

    /// <summary>
    /// This lets us know which category to append a layout object to
    /// </summary>
    public static XMLQueryType layoutObjectEnumerationForLayoutObjectType(this string objectType) {
      // Maps the primary object type string, case-sensitively, to the per-kind query type handled
      // by documentationByXMLQueryType and suppressDefaultAlphabeticalSort. "ExternalObject" only
      // reaches the generic external type here; layoutObjectEnumerationForExternalObjectType
      // handles the web viewer and chart split.
      switch (objectType) {
        case "Field":
          return XMLQueryType.LayoutObjectField;
        case "GroupButton":
          return XMLQueryType.LayoutObjectGroupButton;
        case "Line":
          return XMLQueryType.LayoutObjectLine;
        case "Rect":
          return XMLQueryType.LayoutObjectRect;
        case "RRect":
          return XMLQueryType.LayoutObjectRRect;
        case "Oval":
          return XMLQueryType.LayoutObjectOval;
        case "Text":
          return XMLQueryType.LayoutObjectText;
        case "Portal":
          return XMLQueryType.LayoutObjectPortal;
        case "ExternalObject":
          return XMLQueryType.LayoutObjectExternalObject;

        case "TabControl":
          return XMLQueryType.LayoutObjectTabControl;
        case "TabPanel":
          return XMLQueryType.LayoutObjectTabPanel;

        case "SlideControl":
          return XMLQueryType.LayoutObjectSlideControl;
        case "SlidePanel":
          return XMLQueryType.LayoutObjectSlidePanel;

        // "Button" maps to LayoutObjectButtonObj, separate from the "GroupButton" case above.
        case "Button":
          return XMLQueryType.LayoutObjectButtonObj;

        case "Popover":
          return XMLQueryType.LayoutObjectPopover;
        case "PopoverButton":
          return XMLQueryType.LayoutObjectPopoverButton;
        case "ButtonBar":
          return XMLQueryType.LayoutObjectButtonBar;

        case "Graphic":
          return XMLQueryType.LayoutObjectGraphic;

        // Unlisted or differently cased type strings fall to LayoutObjectOther.
        default:
          return XMLQueryType.LayoutObjectOther;
      }
    }

    /// <summary>
    /// Given a layout type and alt layout type for a layout object, return the string descriptor for it.
    /// </summary>
    public static string layoutObjectDescriptionForLayoutObjectType(string objectType, string altType) {
      // Produces a readable label: compound type names get a space or a slash, ExternalObject is
      // resolved through altType, and other names pass through, so "Portal" stays "Portal".
      string retString = "";
      switch (objectType) {
        case "GroupButton":
          retString = "Group/Button";
          break;
        case "RRect":
          retString = "Round Rect";
          break;
        case "TabControl":
          retString = "Tab Control";
          break;
        case "TabPanel":
          retString = "Tab Panel";
          break;
        case "SlideControl":
          retString = "Slide Control";
          break;
        case "SlidePanel":
          retString = "Slide Panel";
          break;
        case "PopoverButton":
          retString = "Popover Button";
          break;
        case "ButtonBar":
          retString = "Button Bar";
          break;
        case "ExternalObject":
          // altType is consulted only in this branch: "WEBV" gives "Web Viewer", "CHRT" gives
          // "Chart", and any other value gives the fixed unknown marker.
          switch (altType) {
            case "WEBV":
              retString = "Web Viewer";
              break;
            case "CHRT":
              retString = "Chart";
              break;
            default:
              retString = "LAYOUT OBJECT UNKNOWN";
              break;
          }
          break;
        // Single-word types such as "Field", "Text" or "Oval" need no change and are returned as
        // they are.
        default:
          retString = objectType;
          break;
      }
      return retString;
    }

    /// <summary>
    /// Given the node for a menu item, this determines the best value to use for its name
    /// </summary>
    public static string nameOfMenuItemNode(XmlNode node) {
      //Priority Order
      //Separator item
      //Overridden name with calc (has priority over name field itself)
      //Overridden Name from Name field
      //Built-In Reference name
      string builtInName = node.xmlStringByXPath("./Command/@name");
      // The override comes from Name/Calculation, so a menu item renamed through a calculation
      // shows that text together with its built-in command name.
      string overrideName = node.xmlStringByXPath("./Name/Calculation");
      string menuName = node.xmlStringByXPath("./CustomMenu/@name");
      // isSeparatorItem is read as text and must be exactly "True"; "true" does not count.
      string isSeparator = node.xmlStringByXPath("./@isSeparatorItem");
      string realPrimaryName = "";
      if (isSeparator == "True") {
        // Separators get a fixed run of dashes, whatever name they may carry.
        realPrimaryName = "–––––––––";
      } else if (overrideName != "") {
        // Example: override "Save Invoice" on built-in command "Save Record" yields "Save Invoice
        // (from: Save Record)".
        realPrimaryName = overrideName + " (from: " + builtInName + ")";
      } else if (menuName != "") {
        // A submenu item is labelled with its CustomMenu name plus " (submenu)", for example
        // "Reports (submenu)".
        realPrimaryName = menuName + " (submenu)";
      } else {
        // Fallback to the built-in command name; if builtInName is "" as well, the result is
        // empty.
        realPrimaryName = builtInName;
      }
      return realPrimaryName;
    }

    /// <summary>
    /// Climbs from node towards the root and returns the first element the switch accepts. With
    /// includeSelf the node itself is tested too; otherwise only its ancestors. If nothing matches,
    /// the input node is returned, but a FieldList under FieldAccess ends the walk with null.
    /// </summary>
    public static XmlNode translateNodeToNavigableNode(XmlNode node, bool includeSelf) {
      List<XmlNode> nodeArray;
      if (includeSelf) {
        // ancestor-or-self::* includes the node when it is an element; ancestor::* never does.
        nodeArray = node.nodeArrayForPath("ancestor-or-self::*");
      } else {
        nodeArray = node.nodeArrayForPath("ancestor::*");
      }
      // Reverse flips the order returned by nodeArrayForPath. For a list in document order, root
      // first, the loop then tests the nearest element first, and since the switch returns on the
      // first hit, a Step under StepList wins over the Script that holds it.
      nodeArray.Reverse();
      foreach (XmlNode item in nodeArray) {
        switch (item.Name) {
          case "FieldList":
            //FieldList is also used to store information about SQL (ESS) direct query fieldsets such as "SELECT * FROM tableName", which would make the parsing inaccurate.  Those are not resolved.
            if (item.SYTERIAParent().Name == "FieldAccess") {
              return null;
            }
            // Any other FieldList is passed over and the walk continues upward.
            break;
          case "Object":
            // An Object counts unless its SYTERIAParent() is named ParameterValues; in that case
            // the walk continues to the elements above.
            if (item.SYTERIAParent().Name != "ParameterValues") {
              return item;
            }
            break;
          case "Relationship":
            //Predicate objects are not navigable (different kind of reference elsewhere)
            return item;
          // A Step counts only when its SYTERIAParent() is named StepList; other Step elements are
          // passed over.
          case "Step":
            if (item.SYTERIAParent().Name == "StepList") {
              return item;
            }
            break;
          case "Script":
            // Scripts count both under ScriptCatalog and inside a folder (Group); Layout below
            // accepts the same two kinds of parent with LayoutCatalog.
            if (item.SYTERIAParent().Name == "Group" || item.SYTERIAParent().Name == "ScriptCatalog") {
              return item;
            }
            break;
          case "Layout":
            if (item.SYTERIAParent().Name == "Group" || item.SYTERIAParent().Name == "LayoutCatalog") {
              return item;
            }
            break;
          // Field counts only under FieldCatalog and Table only under TableList; elements with
          // those names elsewhere are passed over.
          case "Field":
            if (item.SYTERIAParent().Name == "FieldCatalog") {
              return item;
            }
            break;
          case "Table":
            if (item.SYTERIAParent().Name == "TableList") {
              return item;
            }
            break;
          // CustomFunction, ValueList, PrivilegeSet and ExtendedPrivilege each need the matching
          // catalog name from SYTERIAParent().
          case "CustomFunction":
            if (item.SYTERIAParent().Name == "CustomFunctionCatalog") {
              return item;
            }
            break;
          case "ValueList":
            if (item.SYTERIAParent().Name == "ValueListCatalog") {
              return item;
            }
            break;
          case "PrivilegeSet":
            if (item.SYTERIAParent().Name == "PrivilegesCatalog") {
              return item;
            }
            break;
          case "ExtendedPrivilege":
            if (item.SYTERIAParent().Name == "ExtendedPrivilegeCatalog") {
              return item;
            }
            break;
          // The six window triggers count only under WindowTriggers; they match the six trigger
          // reference types that share one help text in documentationByXMLQueryType.
          case "OnWindowOpen":
          case "OnFirstWindowOpen":
          case "OnLastWindowClose":
          case "OnWindowClose":
          case "OnFileAVPlayerChange":
          case "OnWindowTransaction":
            if (item.SYTERIAParent().Name == "WindowTriggers") {
              return item;
            }
            break;
          // Trigger, MenuItem and CustomMenu are returned wherever they sit, with no parent check.
          // Because the nearest element is tested first, a MenuItem is returned rather than a
          // CustomMenu above it.
          case "Trigger":
            return item;
          case "MenuItem":
            return item;
          case "CustomMenu":
            return item;
          // Account counts only under AccountCatalog.
          case "Account":
            if (item.SYTERIAParent().Name == "AccountCatalog") {
              return item;
            }
            break;
          //External Data Source == FileReference (FileMaker) or OdbcDataSource
          case "OdbcDataSource":
          case "FileReference":
            if (item.SYTERIAParent().Name == "ExternalDataSourcesCatalog") {
              return item;
            }
            break;
          default:
            break;
        }
      }
      // No accepted element found: the input node comes back even when includeSelf was false, so
      // only the FieldAccess case yields null.
      return node;
    }
    

    /// <summary>
    /// Same walk as translateNodeToNavigableNode, but only Script, Layout, BaseTable and CustomMenu
    /// count, and the result is null when none is found, so a caller can tell a node outside every
    /// major section from a match.
    /// </summary>
    public static XmlNode translateNodeToNavigableNodeInMajorSection(XmlNode node, bool includeSelf) {
      List<XmlNode> nodeArray;
      if (includeSelf) {
        nodeArray = node.nodeArrayForPath("ancestor-or-self::*");
      } else {
        nodeArray = node.nodeArrayForPath("ancestor::*");
      }
      // Same reversal as in translateNodeToNavigableNode, so the nearest accepted element is
      // returned.
      nodeArray.Reverse();
      foreach (XmlNode item in nodeArray) {
        switch (item.Name) {
          case "Script":
            if (item.SYTERIAParent().Name == "Group" || item.SYTERIAParent().Name == "ScriptCatalog") {
              return item;
            }
            break;
          case "Layout":
            if (item.SYTERIAParent().Name == "Group" || item.SYTERIAParent().Name == "LayoutCatalog") {
              return item;
            }
            break;
          // BaseTable counts only under BaseTableCatalog; this walker uses BaseTable rather than
          // the Table/TableList pair accepted by the other one.
          case "BaseTable":
            if (item.SYTERIAParent().Name == "BaseTableCatalog") {
              return item;
            }
            break;
          // CustomMenu is accepted anywhere, with no parent check.
          case "CustomMenu":
            return item;
          default:
            break;
        }
      }
      // Null here means none of the four section elements was found on the path.
      return null;
    }

    /// <summary>
    /// Finds the file behind a table occurrence by its name. The paths start at the document root,
    /// so node only selects which document is searched.
    /// </summary>
    public static string getFileNameForTOName(XmlNode node, string toName) {
      string retString = "";
      // A null node yields "" before any XPath is run.
      if (node == null) {
        return retString;
      }
      XmlNode safeNode = node;
      string safeName = toName;

      // toName goes through sanitizedXPath and is placed after @name= with no quotes added, so
      // that helper must return a complete XPath literal; the id value in the next query is
      // wrapped in single quotes instead.
      string fileReferenceId = safeNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + safeName.sanitizedXPath() + "]/FileReference/@id");
      // The id then selects the FileReference in ExternalDataSourcesCatalog, and its link
      // attribute names the exported file.
      string fileReferenceLinkRaw = safeNode.xmlStringByXPath("/FMPReport/File/ExternalDataSourcesCatalog/FileReference[@id='" + fileReferenceId + "']/@link");
      // An id with no link produces the missing-file marker, which carries the name attribute of
      // the table occurrence's FileReference element.
      if (fileReferenceId != "" && fileReferenceLinkRaw == "") {
        retString = "[FILE MISSING FROM DDR - External Data Source: " + safeNode.xmlStringByXPath("/FMPReport/File/RelationshipGraph/TableList/Table[@name=" + safeName.sanitizedXPath() + "]/FileReference/@name") + "]";
      } else if (fileReferenceLinkRaw != "") {
        // A link such as "Invoices_fmp12.xml" becomes "Invoices.fmp12"; Replace changes every
        // occurrence of "_fmp12.xml", not only a trailing one.
        retString = fileReferenceLinkRaw.Replace("_fmp12.xml", ".fmp12");
      }


      // When the table occurrence has no FileReference id and no link is found, both branches are
      // skipped and the result is "".
      return retString;
    }


		/// <summary>
		/// Returns the array of function names that FileMaker 18 supports - minus the ones with user interface components (file/font/etc) since those obviously can't work with indirection
		/// </summary>
		public static List<string> fmpStandardCalculationFunctionsArray() {
			//";[What does it mean when a function is highlited in blue in the calculation dialog]" is never added
			//full list live at:
			//http://fmhelp.filemaker.com/cs/15/fmp/fmp_calculation_functions_and_steps.html?id=0#RepetitionFunctions
			//Also, Installed FileMaker Plugins is not a real environmental function even though it appears in the calc dialog
			//Area seems to be 'available', but has docs for a completely different function
			//Converted View As Chart to View As (18)
		  var fmpStandardCalculationFunctionsArray = new List<string> {
				"Get",
				"Hole",//de-DE
				"Obtenir",//fr-FR
				"AbfrageAusschlussStatus",
				"Abs",
				"Abschneiden",
				"AccèsEnreg",
				"AccèsModèle",
				"AccessoFormato",
				"AccessoRecord",
				"AccountExtendedPrivileges",
				"AccountNaam",
				"AccountName",
				"AccountPrivilegeSetName",
				"Acos",
				"ActiefLayoutObjectNaam",
				"ActiefPortaalrijnummer",
				"ActieveCombinatietoetsen",
				"ActieveSelectieGrootte",
				"ActiveFieldContents",
				"ActiveFieldName",
				"ActiveFieldTableName",
				"ActiveLayoutObjectName",
				"ActiveModifierKeys",
				"ActivePortalRowNumber",
				"ActiveRepetitionNumber",
				"ActiveringExternEvenement",
				"ActiveSelectionSize",
				"ActiveSelectionStart",
				"AdresseIPHôte",
				"AdresseIPSystème",
				"AdresseNICSystème",
				"AjoutStyleTexte",
				"AktiveAusschnittZeileNr",
				"AktivesFeldInhalt",
				"AktivesFeldName",
				"AktivesFeldTabellenName",
				"AktivesFeldWiederholungNr",
				"AktivesLayoutobjektName",
				"AktiveTextAuswahlGröße",
				"AktiveTextAuswahlStart",
				"AktivMarkeringStart",
				"AktivMarkeringStorlek",
				"AktivModifieringstangent",
				"AktivtFältinnehåll",
				"AktivtFältnamn",
				"AktivtFältTabellnamn",
				"AktivtLayoutobjektnamn",
				"AktivtPortalradnummer",
				"AktivtRepetitionsnummer",
				"AktuellBehörighetsuppsättning",
				"AktuelleBerechtigungenName",
				"AktuelleErweiterteZugriffsrechte",
				"AktuelltDatum",
				"AktuellTid",
				"AktuellTidsstämpel",
				"AktuellTidUTCMillisekunder",
				"AktuellUtökadBehörighet",
				"Alea",
				"AllowAbortState",
				"AllowFormattingBarState",
				"AltezzaContenutoFinestra",
				"AltezzaDesktopFinestra",
				"AltezzaFinestra",
				"AltezzaSchermo",
				"AltoFinestra",
				"ÄndradeFält",
				"AngepasstenMenüsetName",
				"Annee",
				"Anno",
				"AnslutningsAttribut",
				"AnslutningsStatus",
				"AntalAnvändare",
				"AntalÖppnaPoster",
				"AntalPoständringar",
				"AntalSökningar",
				"Användarnamn",
				"AnvändSysteminställningarStatus",
				"AnwenderAbbruchZulassenStatus",
				"AnwendungArchitektur",
				"Anzahl",
				"AnzahlAbfrageEinträge",
				"AnzahlAktiveBenutzer",
				"AnzahlDatensätzeGesamt",
				"AnzahlGefundeneDatensätze",
				"Apparaat",
				"Appareil",
				"ApplicatieTaal",
				"ApplicatieVersie",
				"ApplicationArchitecture",
				"ApplicationLanguage",
				"ApplicationVersion",
				"Arccos",
				"ArchitectureApplication",
				"ArchitetturaApplicazione",
				"Arcsin",
				"Arctan",
				"AreaStatoCorrente",
				"Arrondi",
				"Arrotonda",
				"Asin",
				"Assoluto",
				"Atan",
				"AttributiConnessione",
				"AttributsConnexion",
				"Austauschen",
				"Auswahl",
				"Average",
				"Base64Decode",
				"Base64Dekodieren",
				"Base64Encode",
				"Base64Kodieren",
				"BeräknatRepetitionsnummer",
				"Berechne",
				"BerechnungsFehler",
				"BeständigtID",
				"BestandsGrootte",
				"BestandsNaam",
				"BestandsPad",
				"BewegingsInfoActivering",
				"BeziehungsInfo",
				"Bildschirmbreite",
				"Bildschirmhöhe",
				"Bildschirmtiefe",
				"Bogenmaß",
				"BureaubladPad",
				"BW",
				"CalculationRepetitionNumber",
				"CampiModificati",
				"Caractere",
				"Carattere",
				"Cas",
				"Case",
				"Casi",
				"Casuale",
				"Ceiling",
				"CercaeSost",
				"Char",
				"CheminBureau",
				"CheminDocuments",
				"CheminFichier",
				"CheminFileMaker",
				"CheminPréférences",
				"CheminTemporaire",
				"ChiaviModificaTrigger",
				"ChiffreKanji",
				"Choisir",
				"Choose",
				"Citation",
				"Citazione",
				"Code",
				"CoderBase64",
				"CoderingsStatus",
				"Codice",
				"CodificaBase64",
				"ColoreAltoContrasto",
				"ColoreTesto",
				"Combinaison",
				"CombinatietoetsActivering",
				"Combination",
				"Combinazione",
				"CommentaireRubrique",
				"CommentoCampo",
				"ConnectionAttributes",
				"ConnectionState",
				"ConsentiStatoBarraFormattazione",
				"ConsentiStatoInterruzione",
				"ContainerPrüfen",
				"ContaParole",
				"ContaRicorrenze",
				"Conteggio",
				"ConteggioRecordAperti",
				"ConteggioValore",
				"Contenu",
				"ContenuRubriqueActive",
				"ContenutoCampoAttivo",
				"ContoFormati",
				"ContoModificaRecord",
				"ContoRecordTotale",
				"ContoRichieste",
				"ContoTrovati",
				"ContoUtenti",
				"Cos",
				"CouleurContrasteElevé",
				"CouleurTexte",
				"Count",
				"CurrentDate",
				"CurrentExtendedPrivileges",
				"CurrentHostTimestamp",
				"CurrentPrivilegeSetName",
				"CurrentTime",
				"CurrentTimestamp",
				"CurrentTimeUTCMilliseconds",
				"CustomMenuSetName",
				"Data",
				"DatabaseNames",
				"Databassökväg",
				"DataCorrente",
				"Date",
				"DateActuelle",
				"DateiGrößeBytes",
				"DateiLayoutanzahl",
				"DateiMehrbenutzerstatus",
				"DateiName",
				"DateiPfad",
				"DatenbankNamen",
				"DatensatzÄnderungenAnzahl",
				"DatensatzBerechtigungen",
				"DatensatzIDNr",
				"DatensatzOffenAnzahl",
				"DatensatzOffenStatus",
				"DatensatzPositionInErgebnismenge",
				"Datum",
				"Day",
				"DayName",
				"DayNameJ",
				"DayOfWeek",
				"DayOfYear",
				"Début",
				"DébutSélectionActive",
				"DecoderBase64",
				"DecodificaBase64",
				"DecompteValeurs",
				"Définir",
				"Degrees",
				"Degres",
				"DernierChoixMessage",
				"Derniere",
				"DernièreErreur",
				"DesktopPath",
				"DesktopPfad",
				"Destra",
				"DétailDernièreErreurExterne",
				"DétecterBeacons",
				"DettagliUltimoErroreEsterno",
				"Device",
				"DevSt",
				"DevStP",
				"Dichiara",
				"DimensioniFile",
				"DimensioniSelezioneAttiva",
				"DimensioniTesto",
				"DisplayAnzeigeFaktor",
				"Dispositivo",
				"DisqueSystème",
				"Div",
				"Divisore",
				"Documentpad",
				"DocumentsPath",
				"DocumentsPathListing",
				"DoelPaneelActivering",
				"DokumentenPfad",
				"DokumentePfadListe",
				"Dokumentsökväg",
				"Dokumentsökvägslista",
				"DriveSistema",
				"Druckername",
				"EcartType",
				"EcartTypePop",
				"EgenMenyuppsättningsnamn",
				"Egenvärde",
				"EinstellungenPfad",
				"ElementeAnzahl",
				"ElementeLinks",
				"ElementeMitte",
				"ElementeRechts",
				"ElementiListeValori",
				"ElementsListeDeValeurs",
				"ElencoPercorsoDocumenti",
				"Emplacement",
				"EncryptionState",
				"Enhet",
				"Ent",
				"ErreurEvaluation",
				"ErrorCaptureState",
				"ErroreValutazione",
				"Ersetzen",
				"ErweitereGenauigkeit",
				"Erweitern",
				"Esatto",
				"EseguiSQL",
				"Espanso",
				"Esponente",
				"EstCorrect",
				"EstEgal",
				"Esterno",
				"EstExpressionValide",
				"EstVide",
				"EtatAnimationScript",
				"EtatAutoriserAnnulation",
				"EtatAutoriserBarreTexte",
				"EtatClavierTactile",
				"EtatConnexion",
				"EtatContrasteElevé",
				"EtatCryptage",
				"EtatEnregOuvert",
				"EtatGestionErreurs",
				"EtatIgnorerRequête",
				"EtatMultiUtilisateur",
				"EtatTri",
				"EtatUtiliserFormatsSystème",
				"EtatVueModèle",
				"EtatZoneOutils",
				"EunEspressioneValida",
				"EValido",
				"Evaluate",
				"Evaluation",
				"EvaluationError",
				"Evalueren",
				"EvénementExterneDéclencheur",
				"EventoEsternoTrigger",
				"EVuoto",
				"Exact",
				"Exakt",
				"ExecuterSQL",
				"ExecuteSQL",
				"Exp",
				"Extend",
				"Extern",
				"External",
				"Externe",
				"Extrait",
				"FacteurEchelleEcran",
				"Factorial",
				"Factoriel",
				"Fakultät",
				"Falls",
				"FattoreScalaSchermo",
				"Fattoriale",
				"FehleraufzeichnungAktivStatus",
				"FeldIDs",
				"FeldKommentar",
				"FeldLayoutAnzahlWdh",
				"FeldLayoutPosition",
				"FeldLayoutStil",
				"FeldNamen",
				"FeldTyp",
				"Felhanteringsläge",
				"FenêtreGauche",
				"FenêtreVisible",
				"Fensterausrichtung",
				"Fensterbreite",
				"Fensterhöhe",
				"FensterInhaltBreite",
				"FensterInhaltHöhe",
				"FensterLinks",
				"Fenstermodus",
				"Fenstername",
				"Fensternamen",
				"FensterOben",
				"FensterSchreibtischBreite",
				"FensterSchreibtischHöhe",
				"FensterSichtbar",
				"Fensterstil",
				"FensterZoomStufe",
				"FieldBounds",
				"FieldComment",
				"FieldIDs",
				"FieldNames",
				"FieldRepetitions",
				"FieldStyle",
				"FieldType",
				"FileMaker パス",
				"FileMaker 路径",
				"FileMaker 경로",
				"FileMakerpad",
				"FileMakerPath",
				"FileMakerPfad",
				"FileMakersökväg",
				"FileName",
				"FilePath",
				"FileSize",
				"Filnamn",
				"Filstorlek",
				"Filter",
				"FilterElemente",
				"FilterValues",
				"FilterZeichen",
				"Filtre",
				"Filtro",
				"Fin",
				"FinestraVisibile",
				"Fleranvändarstatus",
				"Floor",
				"Fönsterbredd",
				"Fönsterhöjd",
				"FönsterinnehållBredd",
				"FönsterinnehållHöjd",
				"Fönsterläge",
				"Fönsternamn",
				"FönsterOrientering",
				"FönsterÖverkant",
				"FönsterSkrivbordsbredd",
				"FönsterSkrivbordshöjd",
				"Fönsterstil",
				"FönsterSynlighet",
				"FönsterVänsterkant",
				"Fönsterzoomnivå",
				"FontTesto",
				"FormatierungsleisteZulassenStatus",
				"FormelWiederholungNr",
				"FortlNrInTextÄndern",
				"FoundCount",
				"FrappeClavierDéclencheur",
				"Furigana",
				"FV",
				"Ganzzahl",
				"GeänderteFelder",
				"GebruikersNaam",
				"GeïnstalleerdeFMPlugins",
				"Gerät",
				"GetAltezza",
				"GetAsBoolean",
				"GetAsCSS",
				"GetAsDate",
				"GetAsNumber",
				"GetAsSVG",
				"GetAsText",
				"GetAsTime",
				"GetAsTimestamp",
				"GetAsURLEncoded",
				"GetAttributoOggettoFormato",
				"GetAVPlayerAttribute",
				"GetContainerAttribute",
				"GetField",
				"GetFieldName",
				"GetHeight",
				"GetLarghezza",
				"GetLayoutObjectAttribute",
				"GetMiniatura",
				"GetNextSerialValue",
				"GetNthRecord",
				"GetRepetition",
				"GetSummary",
				"GetThumbnail",
				"GetValue",
				"GetWidth",
				"GevondenTelling",
				"GewijzigdeVelden",
				"Giorno",
				"GiornodellAnno",
				"GiornodiSettimana",
				"Grad",
				"Gradi",
				"Großbuchstaben",
				"GroßKleinbuchstaben",
				"HauteurContenuFenêtre",
				"HauteurEcran",
				"HauteurFenêtre",
				"HauteurFenêtreBureau",
				"HautFenêtre",
				"Heure",
				"HeureActuelle",
				"HeureActuelleUTCMillisecondes",
				"Heures",
				"HighContrastColor",
				"HighContrastState",
				"Hiragana",
				"HittadePoster",
				"Högkontrastfärg",
				"Högkontrastläge",
				"HoherKontrastFarbe",
				"HoherKontrastStatus",
				"HoleAVPlayerAttribut",
				"HoleBreite",
				"HoleContainerAttribute",
				"HoleErgebniswert",
				"HoleFeldname",
				"HoleFeldwert",
				"HoleHöhe",
				"HoleNächsteFortlNr",
				"HoleNtenDatensatz",
				"HoleVorschaubild",
				"HoleWert",
				"HoleWiederholfeldwert",
				"Horodatage",
				"HorodatageActuel",
				"HorodatageHôteActif",
				"HostAnwendungVersion",
				"HostApplicationVersion",
				"HostIPAddress",
				"HostIPAdresse",
				"HostNaam",
				"HostName",
				"HostZeitstempel",
				"Hour",
				"HuidigeDatum",
				"HuidigeNaamPrivilegeset",
				"HuidigePaneelActivering",
				"HuidigeTijd",
				"HuidigeTijdstempel",
				"HuidigeTijdUTCMilliseconden",
				"HuidigeUitgebreidePrivileges",
				"IDCampo",
				"IDEnreg",
				"IDFormati",
				"IDListaValori",
				"IDListeDeValeurs",
				"IDModèle",
				"IDPersistante",
				"IDPersistente",
				"IDRecord",
				"IDsRubriques",
				"IDsScripts",
				"IDTabelle",
				"IDsTables",
				"IDUU",
				"If",
				"ImpostaPrecisione",
				"IncrementoSeriale",
				"IncrementSerie",
				"Indicatore data e ora",
				"IndicatoreDataOraCorrente",
				"IndicatoreDataOraHostCorrente",
				"IndirizzoIPHost",
				"IndirizzoIPSistema",
				"IndirizzoNICSistema",
				"InfoMouvementDéclencheur",
				"InfoRelazione",
				"InfosLien",
				"InhoudActiefVeld",
				"InizioSelezioneAttiva",
				"InstalledFMPlugins",
				"InstalleradeFMPlugin",
				"InstallierteFMPlugins",
				"Inställningssökväg",
				"Int",
				"Intero",
				"IPadresHost",
				"IsEmpty",
				"IstGültig",
				"IstGültigBerechnung",
				"IstLeer",
				"IsValid",
				"IsValidExpression",
				"JahresNameJap",
				"Jahreszahl",
				"Jour",
				"JourAnnee",
				"JourSemaine",
				"KalendertagZahl",
				"KalenderWoche",
				"KanaHankaku",
				"KanaZenkaku",
				"KanjiNumeral",
				"Katakana",
				"KeuzeLaatsteBericht",
				"Kleinbuchstaben",
				"KleurHoogContrast",
				"Kombinationen",
				"KontoBehörighetsuppsättning",
				"KontoBerechtigungenName",
				"KontoErweiterteZugriffsrechte",
				"Kontoname",
				"Kontonamn",
				"KontoUtökadBehörighet",
				"KR",
				"KrypteringsLäge",
				"LaatsteExterneFoutGegevens",
				"LaatsteFout",
				"LägeFörTillåtFormateringslist",
				"Länge",
				"LangueApplication",
				"LangueSystème",
				"LargeurContenuFenêtre",
				"LargeurEcran",
				"LargeurFenêtre",
				"LargeurFenêtreBureau",
				"LarghezzaContenutoFinestra",
				"LarghezzaDesktopFinestra",
				"LarghezzaFinestra",
				"LarghezzaSchermo",
				"Last",
				"LastError",
				"LastExternalErrorDetail",
				"LastMessageChoice",
				"LateinischZuHankaku",
				"LateinischZuZenkaku",
				"LayoutAccess",
				"Layoutantal",
				"LayoutAnzeigeAlsStatus",
				"Layoutbehörighet",
				"LayoutBerechtigungen",
				"LayoutCount",
				"LayoutIDs",
				"LayoutNaam",
				"LayoutName",
				"LayoutNamen",
				"LayoutNames",
				"Layoutnamn",
				"LayoutNumber",
				"LayoutNummer",
				"LayoutObjectNames",
				"LayoutobjektNamen",
				"LayoutTabellenname",
				"LayoutTabellnamn",
				"LayoutTabelNaam",
				"LayoutTableName",
				"LayoutToegang",
				"LayoutViewState",
				"Layoutvisningsläge",
				"Left",
				"LeftValues",
				"LeftWords",
				"Length",
				"Let",
				"LetzteExterneFehlerNrDetail",
				"LetzteFehlerNr",
				"LetzteMeldungswahl",
				"Letztes",
				"Lg",
				"LiesAlsBoolean",
				"LiesAlsCSS",
				"LiesAlsDatum",
				"LiesAlsSVG",
				"LiesAlsText",
				"LiesAlsURLVerschlüsselt",
				"LiesAlsZahl",
				"LiesAlsZeit",
				"LiesAlsZeitstempel",
				"LiesLayoutobjektAttribut",
				"LijstDocumentenpad",
				"LimitiCampo",
				"LinguaApplicazione",
				"LinguaSistema",
				"List",
				"Lista",
				"Liste",
				"ListingDocuments",
				"LivelloZoomFinestra",
				"Ln",
				"Localizzazione",
				"Location",
				"LocationValues",
				"Log",
				"Longueur",
				"Lookup",
				"LookupNext",
				"Lower",
				"Lunghezza",
				"Maiuscolo",
				"Majuscule",
				"Max",
				"Medio",
				"Menubalkstatus",
				"MenubarState",
				"MenüleisteStatus",
				"MenyradLäge",
				"Mese",
				"Mezzo",
				"Middle",
				"MiddleValues",
				"MiddleWords",
				"MillisecondiUTCOraCorrente",
				"Min",
				"Minuscolo",
				"Minuscule",
				"Minute",
				"Minuten",
				"Minutes",
				"Minuti",
				"Mittelwert",
				"Mod",
				"ModeFenêtre",
				"ModifiedFields",
				"ModoFinestra",
				"Modulo",
				"Mois",
				"MonatName",
				"MonatsNameJap",
				"MonatZahl",
				"Month",
				"MonthName",
				"MonthNameJ",
				"MotsDebut",
				"MotsExtraits",
				"MotsFin",
				"Moyenne",
				"MultiUserState",
				"Multivaluée",
				"MusterAnzahl",
				"NaamActiefVeld",
				"NaamEigenMenureeks",
				"NaamPrivilegesetAccount",
				"NächsteGrößereGanzzahl",
				"NächsteKleinereGanzzahl",
				"Nätverksprotokoll",
				"NätverksTyp",
				"NBW",
				"NetwerkProtocol",
				"NetworkProtocol",
				"NetworkType",
				"Netzwerkprotokoll",
				"Netzwerktyp",
				"NiveauZoomFenêtre",
				"NomAnnee",
				"Nombre",
				"NombreEnregOuverts",
				"NombreEnregTotal",
				"NombreEnregTrouvés",
				"NombreModèles",
				"NombreModificationsEnreg",
				"NombreMots",
				"NombreRépétitionsCalcul",
				"NombreRequêtes",
				"NombreUtilisateurs",
				"NombreVersTexteJ",
				"NomCompte",
				"NomeAccount",
				"NomeAnno",
				"NomeCampi",
				"NomeCampoAttivo",
				"NomeFile",
				"NomeFinestra",
				"NomeFinestre",
				"NomeFormati",
				"NomeFormato",
				"NomeGiorno",
				"NomeGiornoJ",
				"NomeGruppoMenuPersonalizzato",
				"NomeHost",
				"NomeListeValori",
				"NomeMese",
				"NomeMeseJ",
				"NomeOggettoFormatoAttivo",
				"NomeScript",
				"NomeSetPrivilegiAccount",
				"NomeSetPrivilegiCorrente",
				"NomeStampante",
				"NomeTabellaCampoAttivo",
				"NomeTabellaFormato",
				"NomeUtente",
				"NomFenêtre",
				"NomFichier",
				"NomHôte",
				"NomiDatabase",
				"NomImprimante",
				"NomiOggettoFormato",
				"NomiTabelle",
				"NomJeuMenuPersonnalisé",
				"NomJour",
				"NomJourJ",
				"NomModèle",
				"NomMois",
				"NomMoisJ",
				"NomObjetModèleActif",
				"NomPrivilègesActuels",
				"NomPrivilègesCompte",
				"NomPropre",
				"NomRubriqueActive",
				"NomsBases",
				"NomScript",
				"NomsFenetres",
				"NomsListesValeurs",
				"NomsModèles",
				"NomsObjetsModèles",
				"NomsRubriques",
				"NomsScripts",
				"NomsTables",
				"NomTableModèle",
				"NomTableRubriqueActive",
				"NomUtilisateur",
				"NPV",
				"NumeriKanji",
				"NumeroATestoJ",
				"NuméroEnreg",
				"NumeroFormato",
				"NuméroModèle",
				"NuméroPage",
				"NumeroPagina",
				"NuméroRangéeTableExterneActive",
				"NumeroRecord",
				"NuméroRépétitionActive",
				"NumeroRigaPortaleAttiva",
				"NumeroRipetizioneAttiva",
				"NumeroRipetizioneCalcolo",
				"NummerActieveHerhaling",
				"NummerBerekeningHerhaling",
				"NumToJText",
				"ObtenirAttributConteneur",
				"ObtenirAttributLecteurAV",
				"ObtenirAttributObjetModele",
				"ObtenirCommeBooleen",
				"ObtenirCSS",
				"ObtenirDate",
				"ObtenirEniemeEnreg",
				"ObtenirHauteur",
				"ObtenirHeure",
				"ObtenirHorodatage",
				"ObtenirLargeur",
				"ObtenirMiniature",
				"ObtenirNombre",
				"ObtenirNomRubrique",
				"ObtenirRepetition",
				"ObtenirSVG",
				"ObtenirTexte",
				"ObtenirURLCodee",
				"ObtenirValeur",
				"Occurrences",
				"ÖppenPoststatus",
				"Ora",
				"OraCorrente",
				"Ore",
				"OrientamentoFinestra",
				"OrientationFenêtre",
				"OttieniAttributoAVPlayer",
				"PAG",
				"PageNumber",
				"PaginaNummer",
				"PanneauActuelDéclencheur",
				"PanneauCibleDéclencheur",
				"ParamètreScript",
				"ParametroScript",
				"ParoleaDestra",
				"ParoleaSinistra",
				"ParoleinMezzo",
				"PatternCount",
				"PektangentbordLäge",
				"PercorsoDesktop",
				"PercorsoDocumenti",
				"PercorsoFile",
				"PercorsoFileMaker",
				"PercorsoPreferenze",
				"PercorsoTemporaneo",
				"PersistentID",
				"Pi",
				"Piano",
				"PiattaformaSistema",
				"Plafond",
				"Plancher",
				"PlateformeSystème",
				"PluginFMInstallati",
				"PluginsFMInstallés",
				"PMT",
				"PoliceTexte",
				"Position",
				"Posizione",
				"Postbehörighet",
				"PostID",
				"Postnummer",
				"Precision",
				"PreferencesPath",
				"PressionetastoTrigger",
				"PrinterNaam",
				"PrinterName",
				"PrivilègesEtendusActuels",
				"PrivilègesEtendusCompte",
				"PrivilegiEstesiAccount",
				"PrivilegiEstesiCorrenti",
				"ProfondeurEcran",
				"ProfonditàSchermo",
				"Programarkitektur",
				"Programma-architectuur",
				"ProgrammBenutzername",
				"ProgrammSprache",
				"ProgrammVersion",
				"Programversion",
				"Proper",
				"Proprio",
				"ProtocoleRéseau",
				"ProtocolloRete",
				"PV",
				"QuickFindText",
				"Quote",
				"Racine",
				"Radians",
				"Radianti",
				"RadiceQuad",
				"Random",
				"RangeBeacons",
				"Recapitulatif",
				"RecordAccess",
				"RecordID",
				"RecordModificationCount",
				"RecordNumber",
				"RecordNummer",
				"RecordOpenCount",
				"RecordOpenState",
				"RecordToegang",
				"ReferenceExterne",
				"ReferenceExterneSuivante",
				"ReferenzFeldwert",
				"ReferenzFeldwertNächster",
				"Refila",
				"RefilaTutto",
				"RégletteTexteVisible",
				"ReichweiteBeacons",
				"RelationInfo",
				"Remboursement",
				"Remplace",
				"Replace",
				"RequestCount",
				"RequestOmitState",
				"ResultatRubrique",
				"RésultatScript",
				"ResultatValeurSerieSuivante",
				"RGB",
				"RicavaAttributoContenitore",
				"RicavaCampo",
				"RicavaComeBooleano",
				"RicavaComeCodificaURL",
				"RicavaComeCSS",
				"RicavaComeData",
				"RicavaComeIndDataOra",
				"RicavaComeNumero",
				"RicavaComeOra",
				"RicavaComeSVG",
				"RicavaComeTesto",
				"RicavaEnnesimoRecord",
				"RicavaNomeCampo",
				"RicavaProssimoValoreSerie",
				"RicavaRiassunto",
				"RicavaRipetizioni",
				"RicavaValore",
				"Riferimento",
				"RiferimentoSucc",
				"RighelloTestoVisibile",
				"Right",
				"RightValues",
				"RightWords",
				"RilevaBeacon",
				"RimuoviColoreTesto",
				"RimuoviDimensioneTesto",
				"RimuoviFontTesto",
				"RimuoviFormatoTesto",
				"RipetizioniCampo",
				"RisultatoScript",
				"RomanHankaku",
				"RomanZenkaku",
				"Round",
				"RubriquesModifiées",
				"Runden",
				"RVB",
				"Scegliere",
				"SceltaUltimoMessaggio",
				"SchermBreedte",
				"SchermDiepte",
				"SchermHoogte",
				"Schermschaalfactor",
				"SchnellsucheText",
				"ScreenDepth",
				"ScreenHeight",
				"ScreenScaleFactor",
				"ScreenWidth",
				"ScriptAnimationState",
				"ScriptAnimationStatus",
				"ScriptAnimeringsLäge",
				"ScriptErgebnis",
				"ScriptIDs",
				"ScriptNaam",
				"ScriptName",
				"ScriptNamen",
				"ScriptNames",
				"Scriptnamn",
				"ScriptParameter",
				"ScriptResult",
				"ScriptResultaat",
				"Scriptresultat",
				"Secondes",
				"Secondi",
				"Seconds",
				"Segno",
				"Seitennummer",
				"Sekunden",
				"Selbst",
				"Self",
				"SemaineAnnee",
				"SemaineExercice",
				"SenasteExternaFelDetalj",
				"SenasteFel",
				"SenasteMeddelandeval",
				"SerialIncrement",
				"SetPrecision",
				"SettimanaAnno",
				"SettimaneAnnoFisc",
				"SetzeVar",
				"Si",
				"Sidnummer",
				"Sign",
				"Signe",
				"Signum",
				"Sin",
				"Sinistra",
				"SinistraFinestra",
				"Skärmbitdjup",
				"Skärmbredd",
				"Skärmhöjd",
				"Skärmskalningsfaktor",
				"Skrivarnamn",
				"Skrivbordssökväg",
				"Snabbsökningstext",
				"Soffitto",
				"SökpostUteslutstatus",
				"Somma",
				"Somme",
				"SonderTastenGedrückt",
				"Sorteringsläge",
				"Sortierstatus",
				"SortState",
				"Sost",
				"Språkinställning",
				"SQLAusführen",
				"Sqrt",
				"StAbw",
				"StAbwG",
				"Standaardbestandslocatie",
				"Standort",
				"Standortwerte",
				"StartActieveSelectie",
				"StatoAltoContrasto",
				"StatoAnimazioneScript",
				"StatoBarraMenu",
				"StatoCatturaErrori",
				"StatoConnessione",
				"StatoCrittografia",
				"StatoMultiUtente",
				"StatoOmettiRichiesta",
				"StatoOrdinamento",
				"StatoRecordAperti",
				"StatoTastieraTouch",
				"StatoUsaFormatiSistema",
				"StatoVistaFormato",
				"StatusAreaState",
				"StatusbereichSichtbarStatus",
				"StatusFoutafvanging",
				"StatusGevraagdeWeglaatopdracht",
				"StatusHoogContrast",
				"Statusområdesläge",
				"StatusOnderbrekenToestaan",
				"StatusOpenRecords",
				"StatusSamengebruik",
				"StatusSorteren",
				"StatusStatuspaneel",
				"StatusSysteeminstellingenGebruiken",
				"StatusWeergaveLayout",
				"StDev",
				"StDevP",
				"StileCampo",
				"StileFinestra",
				"StileTestoAgg",
				"StileTestoRim",
				"Stunden",
				"StyleFenêtre",
				"StyleRubrique",
				"Substituer",
				"Substitute",
				"Sum",
				"Summe",
				"SupprimerCouleurTexte",
				"SupprimerEspace",
				"SupprimerFormatTexte",
				"SupprimerPoliceTexte",
				"SupprimerStyleTexte",
				"SupprimerTailleTexte",
				"SupprimerTypeEspace",
				"SysteemIPadres",
				"SysteemNICadres",
				"SysteemPlatform",
				"SysteemStation",
				"SysteemTaal",
				"SysteemVersie",
				"SystemDatum",
				"SystemDrive",
				"Systemenhet",
				"SystemformateVerwendenStatus",
				"SystemIPAddress",
				"SystemIPadress",
				"SystemIPAdresse",
				"SystemLanguage",
				"SystemLaufwerk",
				"SystemNICAddress",
				"SystemNICadress",
				"SystemNICAdresse",
				"SystemPlatform",
				"SystemPlattform",
				"SystemSprache",
				"Systemspråk",
				"SystemUhrzeit",
				"SystemUhrzeitUTCMillisekunden",
				"SystemVersion",
				"SystemZeitstempel",
				"TabellenIDs",
				"TabellenNamen",
				"TabelnaamActiefVeld",
				"TableIDs",
				"TableNames",
				"TagDesJahres",
				"TailleFichier",
				"TailleRubrique",
				"TailleSélectionActive",
				"TailleTexte",
				"Tan",
				"TastiModificatoreAttivo",
				"TekstliniaalZichtbaar",
				"TekstSnelZoeken",
				"TellerOpenRecords",
				"TellingGebruikers",
				"TellingLayout",
				"TellingRecordwijzigingen",
				"TellingTotaalaantalRecords",
				"TellingVerzoeken",
				"TemporärerPfad",
				"TemporärSökväg",
				"TemporaryPath",
				"TestoRicercaRapida",
				"TextColor",
				"TextColorRemove",
				"TexteRechercheRapide",
				"TextFarbe",
				"TextFarbeEntfernen",
				"TextFont",
				"TextFontEntfernen",
				"TextFontRemove",
				"TextFormatEntfernen",
				"TextFormatRemove",
				"TextGröße",
				"TextGrößeEntfernen",
				"TextlinealSichtbar",
				"Textlinjalvisning",
				"TextRulerVisible",
				"TextSize",
				"TextSizeRemove",
				"TextStilEntfernen",
				"TextStilZufügen",
				"TextStyleAdd",
				"TextStyleRemove",
				"TidsstämpelAktuellVärd",
				"TijdelijkPad",
				"TijdstempelHuidigeHost",
				"TillåtAvbrottStatus",
				"Time",
				"Timestamp",
				"TipoCampo",
				"TipoRete",
				"ToestaanOpmaakbalkStatus",
				"ToestandScriptanimatie",
				"ToetsaanslagActivering",
				"TotalRecordCount",
				"TotaltAntalPoster",
				"Touch-toetsenbordstatus",
				"TouchesSpécialesActives",
				"TouchesSpécialesDéclencheur",
				"TouchKeyboardState",
				"TouchTastaturStatus",
				"TriggerAktuellerBereich",
				"TriggerAktuellPanel",
				"TriggerCurrentPanel",
				"TriggerExternalEvent",
				"TriggerExternesEreignis",
				"TriggerExternHändelse",
				"TriggerGestenInfo",
				"TriggerGesterInfo",
				"TriggerGestureInfo",
				"TriggerInfoGesto",
				"TriggerKeystroke",
				"TriggerKurztasten",
				"TriggerMålPanel",
				"TriggerModifieringsTangent",
				"TriggerModifierKeys",
				"TriggerPannelloCorrente",
				"TriggerPannelloDestinazione",
				"TriggerTangenttryckning",
				"TriggerTargetPanel",
				"TriggerTastendruck",
				"TriggerZielbereich",
				"Trim",
				"TrimAll",
				"Trimme",
				"TrimmeAlle",
				"Tronca",
				"Tronque",
				"Truncate",
				"TypeNetwerk",
				"TypeRéseau",
				"TypeRubrique",
				"UitgebreidePrivilegesAccount",
				"Ultimo",
				"UltimoErrore",
				"Upper",
				"UserCount",
				"UserName",
				"UseSystemFormatsState",
				"UUID",
				"Va",
				"Valeurs Rubrique",
				"ValeursDebut",
				"ValeursEmplacement",
				"ValeursExtraites",
				"ValeursFiltre",
				"ValeursFin",
				"ValoriaDestra",
				"ValoriaSinistra",
				"ValoriFiltro",
				"ValoriinMezzo",
				"ValoriLocalizzazione",
				"ValueCount",
				"ValueListIDs",
				"ValueListItems",
				"ValueListNames",
				"Valutazione",
				"VärdIPadress",
				"Värdnamn",
				"Värdprogramversion",
				"Variance",
				"VarianceP",
				"Varianz",
				"VarianzG",
				"Variazione",
				"VariazioneP",
				"Vc",
				"VensterBoven",
				"VensterBreedte",
				"VensterBureaubladBreedte",
				"VensterBureaubladHoogte",
				"VensterHoogte",
				"VensterinhoudBreedte",
				"VensterinhoudHoogte",
				"VensterLinks",
				"VensterModus",
				"VensterNaam",
				"VensterRichting",
				"VensterStijl",
				"VensterZichtbaar",
				"VerbindingsAttributen",
				"VerbindingsStatus",
				"VerbindungsAttribute",
				"Verbindungsstatus",
				"VerificaContenitore",
				"VerifierConteneur",
				"VerifyContainer",
				"Verschlüsselungsstatus",
				"VersieHosttoepassing",
				"VersionApplication",
				"VersionApplicationHôte",
				"VersioneApplicazione",
				"VersioneApplicazioneHost",
				"VersioneSistema",
				"VersionSystème",
				"VF",
				"VP",
				"VPN",
				"WeekOfYear",
				"WeekOfYearFiscal",
				"Wenn",
				"WertelisteEinträge",
				"WertelistenIDs",
				"WertelistenNamen",
				"WindowContentHeight",
				"WindowContentWidth",
				"WindowDesktopHeight",
				"WindowDesktopWidth",
				"WindowHeight",
				"WindowLeft",
				"WindowMode",
				"WindowName",
				"WindowNames",
				"WindowOrientation",
				"WindowStyle",
				"WindowTop",
				"WindowVisible",
				"WindowWidth",
				"WindowZoomLevel",
				"WocheImFiskaljahr",
				"WochentagName",
				"WochentagNameJap",
				"WochentagZahl",
				"WordCount",
				"WörterAnzahl",
				"WörterLinks",
				"WörterMitte",
				"WörterRechts",
				"Wurzel",
				"Year",
				"YearName",
				"ZahlZuTextJ",
				"ZeichenLinks",
				"ZeichenMitte",
				"ZeichenRechts",
				"Zeit",
				"ZeitStempel",
				"Zitat",
				"ZoomniveauVenster",
				"Zufall",
				"ZW",
				"アカウントアクセス権セット名",
				"アカウント名",
				"アカウント拡張アクセス権",
				"アクティブフィールドテーブル名",
				"アクティブフィールド内容",
				"アクティブフィールド名",
				"アクティブポータル行番号",
				"アクティブレイアウトオブジェクト名",
				"アクティブ修飾キー",
				"アクティブ繰り返し位置番号",
				"アクティブ選択サイズ",
				"アクティブ選択位置",
				"アプリケーションアーキテクチャ",
				"アプリケーションバージョン",
				"アプリケーション言語",
				"インストールされた FM プラグイン",
				"ウインドウスタイル",
				"ウインドウデスクトップ幅",
				"ウインドウデスクトップ高さ",
				"ウインドウのズームレベル",
				"ウインドウモード",
				"ウインドウ上位置",
				"ウインドウ内容幅",
				"ウインドウ内容高さ",
				"ウインドウ名",
				"ウインドウ左位置",
				"ウインドウ幅",
				"ウインドウ方向",
				"ウインドウ表示",
				"ウインドウ高さ",
				"エラー処理状態",
				"カスタムメニューセット名",
				"クイック検索テキスト",
				"システム IP アドレス",
				"システム NIC アドレス",
				"システムドライブ",
				"システムバージョン",
				"システムプラットフォーム",
				"システム書式使用状態",
				"システム言語",
				"スクリーン倍率",
				"スクリーン幅",
				"スクリーン深さ",
				"スクリーン高さ",
				"スクリプトアニメーション状態",
				"スクリプトの結果",
				"スクリプト名",
				"スクリプト引数",
				"ステータスエリア状態",
				"ソート状態",
				"タイムスタンプ",
				"タッチキーボード状態",
				"テキスト定規表示",
				"デスクトップパス",
				"デバイス",
				"テンポラリパス",
				"ドキュメントパス",
				"ドキュメントパス一覧",
				"トリガキー入力",
				"トリガジェスチャ情報",
				"トリガターゲットパネル",
				"トリガ修飾キー",
				"トリガ外部イベント",
				"トリガ現在のパネル",
				"ネットワークタイプ",
				"ネットワークプロトコル",
				"ハイコントラスト状態",
				"ハイコントラスト色",
				"ファイルサイズ",
				"ファイルパス",
				"ファイル共有状態",
				"ファイル名",
				"プリンタ名",
				"ページ番号",
				"ホスト IP アドレス",
				"ホストアプリケーションバージョン",
				"ホストのタイムスタンプ",
				"ホスト名",
				"メニューバー状態",
				"ユーザによる強制終了許可状態",
				"ユーザ名",
				"ユーザ数",
				"レイアウトアクセス",
				"レイアウトテーブル名",
				"レイアウト名",
				"レイアウト数",
				"レイアウト番号",
				"レイアウト表示状態",
				"レコード ID",
				"レコードアクセス",
				"レコードのオープン状態",
				"レコード番号",
				"レコード総数",
				"レコード編集回数",
				"上一个外部错误详情",
				"上一个错误",
				"上次选择信息",
				"临时路径",
				"主机 IP 地址",
				"主机名",
				"主机应用程序版本",
				"修改的字段",
				"允许格式栏状态",
				"允许终止状态",
				"加密状态",
				"参与计算的复合字段值序号",
				"参数路径",
				"固定 ID",
				"変更されたフィールド",
				"多用户状态",
				"安装的 FM 插件",
				"対象レコード数",
				"屏幕宽度",
				"屏幕缩放系数",
				"屏幕色度",
				"屏幕高度",
				"工作区宽度",
				"工作区高度",
				"布局个数",
				"布局名称",
				"布局浏览模式",
				"布局编号",
				"布局表名称",
				"布局访问权限",
				"帐户名",
				"帐户扩展权限",
				"帐户权限集名称",
				"应用程序架构",
				"应用程序版本",
				"应用程序语言",
				"当前主机时间戳",
				"当前扩展权限",
				"当前日期",
				"当前时间",
				"当前时间UTC毫秒",
				"当前权限集名称",
				"当前系统时间",
				"快速查找文本",
				"总记录数",
				"所选文本的开始字符位置",
				"打印机名称",
				"打开记录的个数",
				"打开记录的状态",
				"持続 ID",
				"排序状态",
				"接続属性",
				"接続状態",
				"文件名",
				"文件大小",
				"文件路径",
				"文档路径",
				"文档路径列表",
				"日付",
				"時刻",
				"暗号化状態",
				"書式設定バーの表示状態",
				"最終エラー",
				"最終メッセージ選択",
				"最終外部エラー詳細",
				"查找个数",
				"标尺可见状态",
				"桌面路径",
				"検索条件数",
				"検索条件除外状態",
				"活动入口行号",
				"活动字段内容",
				"活动字段名",
				"活动字段表名称",
				"活动布局对象名称",
				"活动的辅助键",
				"活动重复项编号",
				"状态区域状态",
				"現在のアクセス権セット名",
				"現在の拡張アクセス権",
				"現在の時刻 UTC ミリ秒",
				"環境設定パス",
				"用户个数",
				"用户名",
				"窗口上边距",
				"窗口名称",
				"窗口宽度",
				"窗口左边距",
				"窗口方向",
				"窗口是否可见",
				"窗口样式",
				"窗口桌面宽度",
				"窗口桌面高度",
				"窗口模式",
				"窗口缩放级别",
				"窗口高度",
				"系统 IP 地址",
				"系统平台",
				"系统格式状态",
				"系统版本",
				"系统网络硬件地址",
				"系统语言",
				"系统驱动器",
				"网络协议",
				"网络类型",
				"脚本动画状态",
				"脚本参数",
				"脚本名称",
				"脚本结果",
				"自定义菜单集名称",
				"菜单栏状态",
				"触发击键",
				"触发外部事件",
				"触发当前面板",
				"触发手势信息",
				"触发目标面板",
				"触发辅助键",
				"触控键盘状态",
				"計算式繰り返し位置番号",
				"记录修改次数",
				"记录标识",
				"记录编号",
				"记录访问权限",
				"设备",
				"请求个数",
				"请求忽略状态",
				"连接属性",
				"连接状态",
				"选择字符数目",
				"错误捕获状态",
				"開いているレコード数",
				"页码",
				"高对比度状态",
				"高对比度色彩模式",
				"계산 반복 숫자",
				"계정 권한 범위 이름",
				"계정 이름",
				"고대비 상태",
				"고대비 색상",
				"고정 ID",
				"네트워크 유형",
				"네트워크 프로토콜",
				"다중 사용자 상태",
				"대상 패널 트리거",
				"데스크탑 경로",
				"동작 정보 트리거",
				"레이아웃 개수",
				"레이아웃 번호",
				"레이아웃 보기 상태",
				"레이아웃 이름",
				"레이아웃 접근",
				"레이아웃 테이블 이름",
				"레코드 ID",
				"레코드 번호",
				"레코드 수정 수",
				"레코드 열기 상태",
				"레코드 열기 횟수",
				"레코드 접근",
				"마지막 메시지 선택",
				"마지막 오류",
				"마지막 외부 오류 세부 정보",
				"메뉴 막대 상태",
				"문서 경로",
				"문서 경로 목록",
				"빠른 찾기 텍스트",
				"사용자 설정 메뉴 세트 이름",
				"사용자 수",
				"사용자 이름",
				"상태 영역 상태",
				"상태 중단 허용",
				"설치된 FM 플러그인",
				"수정된 필드",
				"스크립트 결과",
				"스크립트 매개 변수",
				"스크립트 애니메이션 상태",
				"스크립트 이름",
				"시스템 IP 주소",
				"시스템 NIC 주소",
				"시스템 드라이브",
				"시스템 버전",
				"시스템 언어",
				"시스템 포맷 상태 사용",
				"시스템 플랫폼",
				"암호화 상태",
				"연결 상태",
				"연결 속성",
				"오류 캡처 상태",
				"외부 이벤트 트리거",
				"요청 개수",
				"요청 제외 상태",
				"윈도우 너비",
				"윈도우 높이",
				"윈도우 데스크탑 너비",
				"윈도우 데스크탑 높이",
				"윈도우 모드",
				"윈도우 방향",
				"윈도우 상단",
				"윈도우 스타일",
				"윈도우 왼쪽",
				"윈도우 이름",
				"윈도우 콘텐츠 너비",
				"윈도우 콘텐츠 높이",
				"윈도우 표시",
				"윈도우 확대/축소 수준",
				"응용 프로그램 버전",
				"응용 프로그램 아키텍처",
				"응용 프로그램 언어",
				"임시 경로",
				"장비",
				"정렬 상태",
				"조합 키 트리거",
				"찾은 개수",
				"총 레코드 개수",
				"키 입력 트리거",
				"터치 키보드 상태",
				"텍스트 눈금자 표시",
				"파일 경로",
				"파일 이름",
				"파일 크기",
				"페이지 번호",
				"포맷 도구 모음 상태 허용",
				"포털 행 번호 활성화",
				"프린터 이름",
				"해상도배율 인수",
				"현재 권한 범위 이름",
				"현재 날짜",
				"현재 시간",
				"현재 시간 UTC 밀리초",
				"현재 타임스탬프",
				"현재 패널 트리거",
				"현재 호스트 타임스탬프",
				"현재 확장된 권한",
				"호스트 IP 주소",
				"호스트 응용 프로그램 버전",
				"호스트 이름",
				"화면 너비",
				"화면 높이",
				"화면 색상 수",
				"확장된 권한 계정",
				"환경설정 경로",
				"활성화된 레이아웃 대상체 이름",
				"활성화된 반복 숫자",
				"활성화된 선택항목 시작",
				"활성화된 선택항목 크기",
				"활성화된 조합키",
				"활성화된 필드 이름",
				"활성화된 필드 콘텐츠",
				"활성화된 필드 테이블 이름",
			"CurrentTimeStamp",
			"CurrentHostTimeStamp",
			"GetAsTimeStamp",
			"TimeStamp",
			"LastODBCError",
			"最終ODBCエラー",
			"UltimoErroreODBC",
			"LaatsteODBCfout",
			"마지막 ODBC 오류",
			"SenasteODBCfel",
			"上一个 ODBC 错误",
			"CentralEurope",
			"Cyrillic",
			"DatabaseNames",
			"False",
			"Greek",
			"Higher",
			"Lower",
			"Lowercase",
			"OEM",
			"Other",
			"Pi",
			"Random",
			"Roman",
			"Self",
			"ShiftJIS",
			"SimplifiedChinese",
			"Symbol",
			"Titlecase",
			"TraditionalChinese",
			"True",
			"Plain",
			"Bold",
			"Italic",
			"Underline",
			"HighlightYellow",
			"Condense",
			"Extend",
			"Strikethrough",
			"SmallCaps",
			"Superscript",
			"Subscript",
			"Uppercase",
			"Lowercase",
			"Titlecase",
			"WordUnderline",
			"DoubleUnderline",
			"AllStyles",
			//de-De
			"Standard",
			"Fett",
			"Kursiv",
			"Unterstrichen",
			"GelbMarkieren",
			"Komprimiert",
			"Erweitert",
			"Durchgestrichen",
			"Kapitälchen",
			"Hochgestellt",
			"Tiefgestellt",
			"Großbuchstaben",
			"Kleinbuchstaben",
			"GroßKlein",
			"WortUnterstrichen",
			"DoppeltUnterstrichen",
			"AlleStile",
			"Multivaluée",
			"Majuscules",
			"Normale",
			"Grassetto",
			"Corsivo",
			"Sottolineato",
			"EvidenziaGiallo",
			"Condensato",
			"Espanso",
			"Barrato",
			"Maiuscoletto",
			"Apice",
			"Pedice",
			"Maiuscolo",
			"Minuscolo",
			"Titolo",
			"ParolaSottolineata",
			"DoppiaSottolineatura",
			"TuttiGliStili",
			//es-ES
			"Común",
			"Negrita",
			"Cursiva",
			"Subrayado",
			"Condensado",
			"Extendido",
			"Tachado",
			"Versalitas",
			"Superíndice",
			"Subíndice",
			"Mayúsculas",
			"Minúsculas",
			"Título",
			"SubrayarPalabra",
			"DobleSubrayado",
			"Todos los estilos",
			//ko_kr
			"일반",
			"굵게",
			"이탤릭체",
			"밑줄체",
			"노란색으로 강조 표시",
			"축소",
			"확대",
			"취소선",
			"작은 대문자",
			"위 첨자",
			"아래 첨자",
			"대문자",
			"소문자",
			"첫 글자를 대문자로",
			"단어 밑줄",
			"이중 밑줄",
			"모든 스타일",
			//pt-PT
			"Simples",
			"Negrito",
			"Itálico",
			"Sublinhado",
			"Sobrescrito",
			"Subscrito",
			//zh-CN
			"无格式",
			"粗体",
			"斜体",
			"下划线",
			"上标",
			"下标",
			"and",
			"or",
			"xor",
			"not",
			//de-De
			"UND",
			"ODER",
			"XODER",
			"NICHT",
			"E",
			"GE",
			"XOR",
			"NOT",
			"Falsch",
			"Wahr",

			"CryptDecrypt",
			"CryptDecryptBase64",
			"CryptEncrypt",
			"CryptEncryptBase64",
			"CryptDigest",
			"CryptAuthCode",
			"Base64EncodeRFC",
			"HexEncode",
			"HexDecode",
			"TextEncode",
			"TextDecode",
			"JSONDeleteElement",
			"JSONFormatElements",
			"JSONGetElement",
			"JSONListKeys",
			"JSONListValues",
			"JSONSetElement",
			"SortValues",
			"UniqueValues",
			"RegionMonitorEvents",
			"AccountGroupName",
			"AccountGroepsnaam",
			"DatabaseNamen",
			"DéclencherÉvénementExterne",
			"Decompte",
			"ElementsListeValeurs",
			"EvénementsSurveillanceZone",
			"EventiMonitoraggioRegione",
			"GebeurtenissenRegiobewaking",
			"HorodatageHôteActuel",
			"IDListesValeurs",
			"IDPersitant",
			"Kontogruppenname",
			"KontoGruppnamn",
			"NomeGruppoAccount",
			"NomGroupeCompte",
			"ObtenirAttributAVPlayer",
			"ProgrammaArchitectuur",
			"RegionsmonitorEvents",
			"TouchToetsenbordstatus",
			"ValeursRubrique",
			"ZonövervakningsHändelser",
			"アカウントグループ名",
			"区域监视事件",
			"帐户组名称",
			"領域監視イベント",
			"계정 그룹 이름",
			"메뉴바 상태",
			"영역 모니터 이벤트",
			"트리거 외부 이벤트",
			"포맷 설정바 상태 허용",
			"활성화된 포털 행 번호",
			"JSONNumber",
			"JSONString",
			"JSONNull",
			"JSONTrue",
			"JSONFalse",
			"JSONObject",
			"JSONArray",
			"JSONBoolean",
			"JSONRaw",
			"UUIDNumber",
			"GetSensor",
			"NumeroIDUU",
			"UUID 号",
			"UUIDNummer",
			"UUID 番号",
			"UUID-nummer",
			"UUID번호",
			"NombreUUID",
			"HoleSensor",
			"ObtenirCapteur",
			"RicavaSensore",
			"EstExpressionValide",
			"EunEspressioneValida",
			"IstGültigBerechnung",
			"IsValidExpression",
			"ActieveRecordNummer",
			"ActiveRecordNumber",
			"AktivtPostnummer",
			"NumeroRecordAttivo",
			"アクティブレコード番号",
			"活动记录数",
			"활성화된 레코드 번호",
			"CryptGenerateSignature",
			"CryptVerifySignature",
			"AccountType",
			"OpenDataFileInfo",
			"SetRecursion",
			"While",
			"アカウントタイプ",
			"オープンデータファイル情報",
			"KontoTyp",
			"OffeneDatenDateiInfo",
			"SetzeRekursion",
			"Solange",
			"DefinirRecursion",
			"InfoFichierDonnéesOuvert",
			"TypeCompte",
			"TantQue",
			"InfoFileDatiAperti",
			"TipoAccount",
			"ImpostaRicorsività",
			"GegevensBestandsInformatieOpenen",
			"계정 유형",
			"파일정보 데이터 열기",
			"ÖppnaDatafilinfo",
			"打开数据文件信息",
			"帐户类型",
			"ComputeModel",
			"ConvertFromFileMakerPath",
			"ConvertToFileMakerPath",
			"PosixPath",
			"URLPath",
			"WinPath",
			"SystemAppearance",
			"SystemDarstellung",
			"ApparenceSystème",
			"システムの外観",
			"운영 체제 모양",
			"SysteemUiterlijk",
			"Systemutseende",
			"系统外观",
			"GetModelAttributes",
			"GetAddonInfo",
			"HoleAddonInfo",
			"ObtenirInfoExtension",
			"GetInfoCompAgg",
			"GetLayoutObjectOwnerInfo",
			"HoleLayoutobjektEigentümerInfo",
			"ObtenirInfoProprietaireObjetModele",
			"GetInfoProprietàOggettoFormato",
			"SystemLocaleElements",
			"SystemGebietsschemaElemente",
			"ÉlementsLocaleSystème",
			"ImpostazioniLocaliSistema",
			"システムロケール要素",
			"시스템 로케일 요소",
			"ElementenSysteemlandinstelling",
			"SystemetsSpråkelement",
			"系统区域设置元素",
			"FileLocaleElements",
			"DateiGebietsschemaElemente",
			"ÉlementsLocaleFichier",
			"ImpostazioniLocaliFile",
			"ファイルロケール要素",
			"파일 로케일 요소",
			"ElementenBestandslandinstelling",
			"FilensSpråkelement",
			"文件区域设置元素",
			"InstalledFMPluginsAsJSON",
			"InstallierteFMPluginsAlsJSON",
			"FMPluginsInstallésAuFormatJSON",
			"PluginFMInstallatiComeJSON",
			"インストールされた FM プラグインの JSON",
			"JSON으로 설치된 FM 플러그인",
			"GeïnstalleerdeFMPluginsAlsJSON",
			"InstalleradeFMPluginSomJSON",
			"安装的 FM 插件为 JSON",
			"LayoutObjectUUID",
			"LayoutobjektUUID",
			"UUIDObjetModèle",
			"IDUUOggettoFormato",
			"레이아웃 대상체 UUID",
			"真",
			"假",
			"Media",
			"Multivaluee",
			"TextoComún",
			"標準",
			"太字",
			"Italique",
			"Cursief",
			"Souligné",
			"下線",
			"Onderstreept",
			"Understruken",
			"Condensé",
			"字間狭く",
			"Gecomprimeerd",
			"Condensar",
			"Ihoptryckt",
			"紧缩",
			"Gesperrt",
			"字間広く",
			"Uitgestrekt",
			"Estender",
			"Utdragen",
			"Barré",
			"字消し線",
			"Doorgehaald",
			"Riscado",
			"Överstruken",
			"删除线",
			"PetitesMajuscules",
			"スモールキャップ",
			"KleinKapitaal",
			"Versalete",
			"Kapitäler",
			"小型大写字母",
			"Exposant",
			"上付き",
			"Upphöjd",
			"Indice",
			"下付き",
			"Nedsänkt",
			"大文字",
			"Hoofdletters",
			"Maiúsculas",
			"大写",
			"Minuscules",
			"小文字",
			"kleineLetters",
			"Gemen",
			"小写",
			"タイトル",
			"Koppen",
			"Primeira letra de cada pal. maiúsc.",
			"Versalgemen",
			"首字母大写",
			"MotsSoulignés",
			"単語下線",
			"WoordOnderstreept",
			"SublinhadoPorPalavra",
			"OrdUnderstrukna",
			"文本下划线",
			"DoubleSouligné",
			"二重下線",
			"DubbelOnderstreept",
			"SublinhadoDuplo",
			"DubbeltUnderstruken",
			"双下划线",
			"TodosLosEstilos",
			"TousStyles",
			"すべてのスタイル",
			"AlleStijlen",
			"TodosOsEstilos",
			"AllaStilar",
			"所有风格",
			"Vorgänger",
			"Abajo",
			"Inférieur",
			"前方",
			"Hogere",
			"Inferior",
			"lägre",
			"向下",
			"Nachfolger",
			"Arriba",
			"Supérieur",
			"後方",
			"더 높음",
			"Lagere",
			"Mais alto",
			"högre",
			"向上",
			"Latin",
			"Romano",
			"英語",
			"로마체",
			"Romeins",
			"罗马文",
			"Griechisch",
			"ギリシャ語",
			"그리스어",
			"Grieks",
			"Grego",
			"Grekisk",
			"希腊文",
			"Kyrillisch",
			"Cyrillique",
			"Cirillico",
			"キリル語",
			"키릴어",
			"Cyrillisch",
			"Cirílico",
			"Kyrillisk",
			"西里尔文",
			"Mitteleuropa",
			"EuropeCentrale",
			"EuropaCentrale",
			"中欧",
			"중유럽",
			"CentraalEuropa",
			"Europa Central",
			"Centraleuropeisk",
			"MAJJIS",
			"シフト JIS",
			"SkiftJIS",
			"ChinesischLangzeichen",
			"ChinoisTraditionnel",
			"CineseTradizionale",
			"繁体字中国語",
			"중국어 번체",
			"TraditioneelChinees",
			"ChinêsTradicional",
			"TraditionellKinesisk",
			"繁体中文",
			"ChinesischKurzzeichen",
			"ChinoisSimplifié",
			"CineseSemplificato",
			"簡体字中国語",
			"중국어 간체",
			"VereenvoudigdChinees",
			"ChinêsSimplificado",
			"FörenkladKinesisk",
			"简体中文",
			"SYMBOLE",
			"Simbolo",
			"記号",
			"기호",
			"Symbool",
			"符号",
			"Sonstiges",
			"Autre",
			"Altro",
			"その他",
			"기타",
			"Overige",
			"Outro",
			"Övrig",
			"其他",
			"Resaltado en amarillo",
			"MiseEnSurbrillanceJaune",
			"強調表示",
			"GeelMarkeren",
			"Realçar em amarelo",
			"Gulmarkerad",
			"黄色高亮显示",
			"LunarDate",
			"MondDatum",
			"DataLunare",
			"SolarDate",
			"SonneDatum",
			"DataSolare",
			"SetPersistentData",
			"GetPersistentData",
			"记录 ID",
			"LastErrorDetail",
			"LetzteFehlerNrDetail",
			"最終エラー詳細",
			"마지막 오류 세부 정보",
			"LaatsteFoutGegevens",
			"SenasteFelDetalj",
			"上一个错误详情",
			"AspettoSistema",
			"系统 NIC 地址",
			"主机 IP 地址 ",
			"윈도우 확대 또는 축소 수준",
			"DBEngineVersion",
			"VersioneDBEngine",
			"当前时间 UTC 毫秒",
			"EtatBarreMenus",
			"AktiveDatensatznummer",
			"NuméroEnregActif",
			"活动记录编号",
			"UUIDnombre",
			"열린 데이터 파일정보",
			"PageCount",
			"Seitenanzahl",
			"NombrePages",
			"NumeroPagine",
			"ページ数",
			"페이지 총수",
			"PaginaAantal",
			"AntalSidor",
			"页数",
			"SessionIdentifier",
			"SitzungsID",
			"IdentifiantDeSession",
			"IdentificativoSessione",
			"セッション識別子",
			"세션 식별자",
			"SessieID",
			"Sessionsidentifierare",
			"会话标识",
			"TransactionOpenState",
			"TransaktionsOffenStatus",
			"EtatOuvertTransaction",
			"StatoAperturaTransazione",
			"トランザクションオープン状態",
			"처리 열기 상태",
			"StatusTransactieOpen",
			"TransaktionÖppenStatus",
			"事务打开状态",
			"CurrentTimeUTCMicroseconds",
			"SystemUhrzeitUTCMikrosekunden",
			"HeureActuelleUTCMicrosecondes",
			"MicrosecondiUTCOraCorrente",
			"現在の時刻 UTC マイクロ秒",
			"현재 시간 UTC 마이크로초",
			"HuidigeTijdUTCMicroseconden",
			"AktuellTidUTCMikrosekunder",
			"当前时间 UTC 微秒",
			"LastErrorLocation",
			"LetzteFehlerNrPosition",
			"EmplacementDernièreErreur",
			"PosizioneUltimoErrore",
			"最終エラー位置",
			"마지막 오류 위치",
			"LaatsteFoutLocatie",
			"SenasteFelPlats",
			"上一个错误位置",
			"RicavaLarghezza",
			"RicavaAltezza",
			"RicavaAttributiModello",
			"FindPersistentData",
			"ReadQRCode",
			"LeseQRCode",
			"LireCodeQR",
			"LeggiCodiceQR",
			"RicavaMiniatura",
			"JSONGetElementType",
			"GetLiveText",
			"HoleLiveText",
			"ObtenirTexteDynamique",
			"RicavaTestoAttivo",
			"UUIDObjetModele",
			"Símbolo",
			"GetBaseTableName",
			"HoleBasistabellennamen",
			"ObtenirNomTableBase",
			"RicavaNomeTabellaBase",
			"BaseTableNames",
			"BaseTableIDs",
			"CacheFileName",
			"CacheDateiname",
			"NomFichierCache",
			"NomeFileCache",
			"キャッシュファイル名",
			"캐시 파일 이름",
			"BestandsnaamCache",
			"CachefilNamn",
			"缓存文件名",
			"CacheFilePath",
			"CacheDateipfad",
			"CheminFichierCache",
			"PercorsoFileCache",
			"キャッシュファイルパス",
			"캐시 파일 경로",
			"BestandspadCache",
			"CachefilSökväg",
			"缓存文件路径",
			"LastStepTokensUsed",
			"LetzterSchrittVerwendeteToken",
			"JetonsUtilisésDernièreAction",
			"TokenUtilizzatiUltimaIstruzione",
			"最終ステップ使用トークン",
			"사용된 마지막 단계 토큰",
			"TokensGebruiktLaatsteStap )",
			"TokensGebruiktLaatsteStap",
			"SenasteStegAnvändaTokens",
			"GetEmbeddingAsText",
			"GetTokenCount",
			"JSONMakeArray",
			"GetEmbedding",
			"CosineSimilarity",
			"GetLiveTextAsJSON",
			"ObtenirTexteDynamiqueEnJSON",
			"RicavaTestoAttivoComeJSON",
			"GetTableDDL",
			"GetEmbeddingAsFile",
			"ExecuteSQLe",
			"SQLeAusführen",
			"ExecuterSQLe",
			"ExeguiSQLe",
			"RevertTransactionOnErrorState",
			"TransaktionZurücksetzenBeiFehlerStatus",
			"EtatAnnulerTransactionSurErreur",
			"AnnullaTransazioneSuStatoErrore",
			"エラー時のトランザクション復帰状態",
			"오류 발견 시 처리 작업 복귀 상태",
			"TransactieTerugdraaienBijFoutstatus",
			"ÅterställTransaktionVidFelstatus",
			"发生错误时的还原事务处理状态",
			"SystemStorageAvailable",
			"SystemSpeicherVerfügbar",
			"StockageSystèmeDisponible",
			"MemoriaSistemaDisponibile",
			"使用可能システムストレージ",
			"사용 가능한 시스템 저장 공간",
			"SysteemopslagBeschikbaar",
			"TillgängligSystemlagring",
			"可用系统存储",
			"AddEmbeddings",
			"CacheFileName",
			"CacheDateiname",
			"NomFichierCache",
			"NomeFileCache",
			"キャッシュファイル名",
			"캐시 파일 이름",
			"BestandsnaamCache",
			"CachefilNamn",
			"缓存文件名",
			"CacheFilePath",
			"CacheDateipfad",
			"CheminFichierCache",
			"PercorsoFileCache",
			"キャッシュファイルパス",
			"캐시 파일 경로",
			"BestandspadCache",
			"CachefilSökväg",
			"缓存文件路径",
			"ExecuteSQLe",
			"SQLeAusführen",
			"ExecuterSQLe",
			"EseguiSQLe",
			"GetFieldsOnLayout",
			"RicavaCampiSuFormato",
			"GetRAGSpaceInfo",
			"GetRecordIDsFromFoundSet",
			"HoleDatensatzIDsAusErgebnismenge",
			"ObtenirIDEnregistrementDansJeuTrouvé",
			"GetIDRecordDaGruppoTrovato",
			"GetTextFromPDF",
			"HoleTextAusPDF",
			"ObtenirTexteDepuisPDF",
			"RicavaTestoDaPDF",
			"GetTokenCount",
			"JSONAnyValuesExist",
			"JSONParse",
			"JSONParsedState",
			"JSONRemoveValues",
			"JSONStringRanges",
			"JSONStringBereiche",
			"RangosCadenasJSON",
			"plagesDeChaîneJSON",
			"IntervalliJSONString",
			"JSON 文字列の範囲",
			"JSON 문자열 범위",
			"JSONSträngintervall",
			"JSON 字符串范围",
			"JSONUniqueValues",
			"JSONValueCount",
			"JSONValueExists",
			"NormalizeEmbedding",
			"PredictFromModel",
			"RevertTransactionOnErrorState",
			"TransaktionZurücksetzenBeiFehlerStatus",
			"EtatAnnulerTransactionSurErreur",
			"AnnullaTransazioneSuStatoErrore",
			"エラー時のトランザクション復帰状態",
			"오류 발견 시 처리 작업 복귀 상태",
			"TransactieTerugdraaienBijFoutstatus",
			"ÅterställTransaktionVidFelstatus",
			"发生错误时的还原事务处理状态",
			"StudioDatasource",
			"SubtractEmbeddings",
			"SystemStorageAvailable",
			"SystemSpeicherVerfügbar",
			"StockageSystèmeDisponible",
			"MemoriaSistemaDisponibile",
			"使用可能システムストレージ",
			"사용 가능한 시스템 저장 공간",
			"SysteemopslagBeschikbaar",
			"TillgängligSystemlagring",
			"可用系统存储",
			"ÉvénementExterneDéclencheur",
			"ActiveringExternGebeurtenis",
			"ValueNumber",
			"WertZahl",
			"NúmeroValor",
			"nombreDeValeurs",
			"NumeroValore",
			"値番号",
			"값 번호",
			"VärdeTal",
			"ValueNumberRanges",
			"WertZahlBereiche",
			"RangosNúmerosValores",
			"plagesDeNombreDeValeurs",
			"IntervalliNumeroValore",
			"値番号の範囲",
			"값 번호 범위",
			"VärdeTalintervall",
			"值序号范围",
			"BaseTableComment",
			"FieldAnnotation",
			"FieldDisplayNames",
			"ListPersistentDataIDs",
			"AccountPasswordDaysRemaining",
			"GuidedAccessState",
			"WindowUUID"
		};
			// A new list is built on each call, so callers may add to or sort it freely. The
			// entries mix calculation function names in several localized spellings with keyword
			// and constant names, such as text styles, character sets, booleans and logical
			// operators. List<string>.Contains compares ordinally and case-sensitively, so
			// "getastext" does not match "GetAsText".
			return fmpStandardCalculationFunctionsArray;

		}

		/// <summary>
		/// Returns the array of localized sub-function names that are never valid
		/// </summary>
		public static List<string> fmpStandardSubFunctionsFrench() {
			//";[What does it mean when a function is highlited in blue in the calculation dialog]" is never added
			//full list live at:
			//http://fmhelp.filemaker.com/cs/14/fmp/fmp_calculation_functions_and_steps.html?id=0#RepetitionFunctions
			//Also, Installed FileMaker Plugins is not a real environmental function even though it appears in the calc dialog
			//Area seems to be 'available', but has docs for a completely different function
			var fmpStandardSubFunctionsFrench = new List<string>
			{
				"AccèsEnreg",
				"AccèsModèle",
				"AdresseIPHôte",
				"AdresseIPSystème",
				"AdresseNICSystème",
				"Appareil",
				"ArchitectureApplication",
				"AttributsConnexion",
				"CheminBureau",
				"CheminDocuments",
				"CheminFichier",
				"CheminFileMaker",
				"CheminPréférences",
				"CheminTemporaire",
				"ContenuRubriqueActive",
				"CouleurContrasteElevé",
				"DateActuelle",
				"DébutSélectionActive",
				"DernierChoixMessage",
				"DernièreErreur",
				"DétailDernièreErreurExterne",
				"DisqueSystème",
				"EtatAnimationScript",
				"EtatAutoriserAnnulation",
				"EtatAutoriserBarreTexte",
				"EtatClavierTactile",
				"EtatConnexion",
				"EtatContrasteElevé",
				"EtatCryptage",
				"EtatEnregOuvert",
				"EtatGestionErreurs",
				"EtatIgnorerRequête",
				"EtatMultiUtilisateur",
				"EtatTri",
				"EtatUtiliserFormatsSystème",
				"EtatVueModèle",
				"EtatZoneOutils",
				"EvénementExterneDéclencheur",
				"FacteurEchelleEcran",
				"FenêtreGauche",
				"FenêtreVisible",
				"FrappeClavierDéclencheur",
				"HauteurContenuFenêtre",
				"HauteurEcran",
				"HauteurFenêtre",
				"HauteurFenêtreBureau",
				"HautFenêtre",
				"HeureActuelle",
				"HeureActuelleUTCMillisecondes",
				"HorodatageActuel",
				"HorodatageHôteActif",
				"IDEnreg",
				"IDPersistante",
				"InfoMouvementDéclencheur",
				"LangueApplication",
				"LangueSystème",
				"LargeurContenuFenêtre",
				"LargeurEcran",
				"LargeurFenêtre",
				"LargeurFenêtreBureau",
				"ListingDocuments",
				"ModeFenêtre",
				"NiveauZoomFenêtre",
				"NombreEnregOuverts",
				"NombreEnregTotal",
				"NombreEnregTrouvés",
				"NombreModèles",
				"NombreModificationsEnreg",
				"NombreRépétitionsCalcul",
				"NombreRequêtes",
				"NombreUtilisateurs",
				"NomCompte",
				"NomFenêtre",
				"NomFichier",
				"NomHôte",
				"NomImprimante",
				"NomJeuMenuPersonnalisé",
				"NomModèle",
				"NomObjetModèleActif",
				"NomPrivilègesActuels",
				"NomPrivilègesCompte",
				"NomRubriqueActive",
				"NomScript",
				"NomTableModèle",
				"NomTableRubriqueActive",
				"NomUtilisateur",
				"NuméroEnreg",
				"NuméroModèle",
				"NuméroPage",
				"NuméroRangéeTableExterneActive",
				"NuméroRépétitionActive",
				"OrientationFenêtre",
				"PanneauActuelDéclencheur",
				"PanneauCibleDéclencheur",
				"ParamètreScript",
				"PlateformeSystème",
				"PluginsFMInstallés",
				"PrivilègesEtendusActuels",
				"PrivilègesEtendusCompte",
				"ProfondeurEcran",
				"ProtocoleRéseau",
				"RégletteTexteVisible",
				"RésultatScript",
				"RubriquesModifiées",
				"StyleFenêtre",
				"TailleFichier",
				"TailleSélectionActive",
				"TexteRechercheRapide",
				"TouchesSpécialesActives",
				"TouchesSpécialesDéclencheur",
				"TypeRéseau",
				"UUID",
				"VersionApplication",
				"VersionApplicationHôte",
				"VersionSystème",
				"DernièreErreurOdbc",
				"DéclencherÉvénementExterne",
				"EvénementsSurveillanceZone",
				"HorodatageHôteActuel",
				"IDPersitant",
				"NomGroupeCompte",
				"NombreUUID",
				"NuméroEnregActif",
				"InfoFichierDonnéesOuvert",
				"TypeCompte",
				"ApparenceSystème",
				"ÉlementsLocaleSystème",
				"ÉlementsLocaleFichier",
				"FMPluginsInstallésAuFormatJSON",
				"UUIDObjetModèle",
				"NomFichierCache",
				"CheminFichierCache",
				"JetonsUtilisésDernièreAction",

				"IDsTablesBase",
				"NomsTablesBase",

				"IDsModeles",

				"ÉvénementExterneDéclencheur",
				"EtatClavierTactile",
				"EvénementsSurveillanceZone",
				"NomFichierCache",
				"CheminFichierCache",
				"StockageSystèmeDisponible",

				"UUIDFenêtre",
				"ÉtatAccèsGuidé",
				"JoursRestantsMotDePasse"
			};
			// French names only, rebuilt on each call like the other lists; later additions are
			// grouped in blocks at the end, separated by blank lines, which has no effect on
			// membership.
			return fmpStandardSubFunctionsFrench;

		}

		/// <summary>
		/// Returns the array of localized sub-function names that are never valid
		/// </summary>
		public static List<string> fmpStandardSubFunctionsGerman() {
			//";[Was bedeutet es, wenn eine Funktion im „Berechnungs-Dialog“ blau hervorgehoben markiert wird?]" is never added
			//full list live at:
			//http://help.filemaker.com/app/answers/detail/a_id/14262/~/calculation-functions---german
			//Also, Installierte FileMaker-Plugins is not a real environmental function even though it appears in the calc dialog
			//Area seems to be 'available', but has docs for a completely different function
			//Converted Ansicht Als Diagramm to Ansicht (18)
			var fmpStandardSubFunctionsGerman = new List<string>
			{
				"AbfrageAusschlussStatus",
				"AktiveAusschnittZeileNr",
				"AktivesFeldInhalt",
				"AktivesFeldName",
				"AktivesFeldTabellenName",
				"AktivesFeldWiederholungNr",
				"AktivesLayoutobjektName",
				"AktiveTextAuswahlGröße",
				"AktiveTextAuswahlStart",
				"AktuelleBerechtigungenName",
				"AktuelleErweiterteZugriffsrechte",
				"AngepasstenMenüsetName",
				"AnwenderAbbruchZulassenStatus",
				"AnwendungArchitektur",
				"AnzahlAbfrageEinträge",
				"AnzahlAktiveBenutzer",
				"AnzahlDatensätzeGesamt",
				"AnzahlGefundeneDatensätze",
				"Bildschirmbreite",
				"Bildschirmhöhe",
				"Bildschirmtiefe",
				"DateiGrößeBytes",
				"DateiLayoutanzahl",
				"DateiMehrbenutzerstatus",
				"DateiName",
				"DateiPfad",
				"DatensatzÄnderungenAnzahl",
				"DatensatzBerechtigungen",
				"DatensatzIDNr",
				"DatensatzOffenAnzahl",
				"DatensatzOffenStatus",
				"DatensatzPositionInErgebnismenge",
				"DesktopPfad",
				"DisplayAnzeigeFaktor",
				"DokumentenPfad",
				"DokumentePfadListe",
				"Druckername",
				"EinstellungenPfad",
				"FehleraufzeichnungAktivStatus",
				"Fensterausrichtung",
				"Fensterbreite",
				"Fensterhöhe",
				"FensterInhaltBreite",
				"FensterInhaltHöhe",
				"FensterLinks",
				"Fenstermodus",
				"Fenstername",
				"FensterOben",
				"FensterSchreibtischBreite",
				"FensterSchreibtischHöhe",
				"FensterSichtbar",
				"Fensterstil",
				"FensterZoomStufe",
				"FileMakerPfad",
				"FormatierungsleisteZulassenStatus",
				"FormelWiederholungNr",
				"GeänderteFelder",
				"Gerät",
				"HoherKontrastFarbe",
				"HoherKontrastStatus",
				"HostAnwendungVersion",
				"HostIPAdresse",
				"HostName",
				"HostZeitstempel",
				"InstallierteFMPlugins",
				"KontoBerechtigungenName",
				"KontoErweiterteZugriffsrechte",
				"Kontoname",
				"LayoutAnzeigeAlsStatus",
				"LayoutBerechtigungen",
				"LayoutName",
				"LayoutNummer",
				"LayoutTabellenname",
				"LetzteExterneFehlerNrDetail",
				"LetzteFehlerNr",
				"LetzteMeldungswahl",
				"MenüleisteStatus",
				"Netzwerkprotokoll",
				"Netzwerktyp",
				"PersistentID",
				"ProgrammBenutzername",
				"ProgrammSprache",
				"ProgrammVersion",
				"SchnellsucheText",
				"ScriptAnimationStatus",
				"ScriptErgebnis",
				"ScriptName",
				"ScriptParameter",
				"Seitennummer",
				"SonderTastenGedrückt",
				"Sortierstatus",
				"StatusbereichSichtbarStatus",
				"SystemDatum",
				"SystemformateVerwendenStatus",
				"SystemIPAdresse",
				"SystemLaufwerk",
				"SystemNICAdresse",
				"SystemPlattform",
				"SystemSprache",
				"SystemUhrzeit",
				"SystemUhrzeitUTCMillisekunden",
				"SystemVersion",
				"SystemZeitstempel",
				"TemporärerPfad",
				"TextlinealSichtbar",
				"TouchTastaturStatus",
				"TriggerAktuellerBereich",
				"TriggerExternesEreignis",
				"TriggerGestenInfo",
				"TriggerKurztasten",
				"TriggerTastendruck",
				"TriggerZielbereich",
				"UUID",
				"VerbindungsAttribute",
				"Verbindungsstatus",
				"Verschlüsselungsstatus",

				"LetztenODBCFehler",
				"Kontogruppenname",
				"RegionsmonitorEvents",
				"UUIDNummer",
				"AktiveDatensatznummer",
				"KontoTyp",
				"OffeneDatenDateiInfo",
				"SystemDarstellung",
				"SystemGebietsschemaElemente",
				"DateiGebietsschemaElemente",
				"InstallierteFMPluginsAlsJSON",
				"LayoutobjektUUID",
				"CacheDateiname",
				"CacheDateipfad",
				"LetzterSchrittVerwendeteToken",

				"TriggerExternesEreignis",
				"TouchTastaturStatus",
				"RegionsmonitorEvents",
				"CacheDateiname",
				"CacheDateipfad",
				"SystemSpeicherVerfügbar",
				"KontoPasswortTageVerbleibend",
				"GesteuerterZugriffStatus",
				"FensterUUID"
			};
  
			// German names only, rebuilt on each call; matching against the list is exact, so
			// spelling and case must agree with the entries.
			return fmpStandardSubFunctionsGerman;

		}

		/// <summary>
		/// Returns the array of localized sub-function names that are never valid
		/// </summary>
		public static List<string> fmpStandardSubFunctionsOther() {
			//";[What does it mean when a function is highlited in blue in the calculation dialog]" is never added
			//full list live at:
			//http://fmhelp.filemaker.com/cs/14/fmp/fmp_calculation_functions_and_steps.html?id=0#RepetitionFunctions
			//Also, Installed FileMaker Plugins is not a real environmental function even though it appears in the calc dialog
			//Area seems to be 'available', but has docs for a completely different function
			var fmpStandardSubFunctionsOther = new List<string>
			{
				"AccessoFormato",
				"AccessoRecord",
				"AccountExtendedPrivileges",
				"AccountNaam",
				"AccountName",
				"AccountPrivilegeSetName",
				"ActiefLayoutObjectNaam",
				"ActiefPortaalrijnummer",
				"ActieveCombinatietoetsen",
				"ActieveSelectieGrootte",
				"ActiveFieldContents",
				"ActiveFieldName",
				"ActiveFieldTableName",
				"ActiveLayoutObjectName",
				"ActiveModifierKeys",
				"ActivePortalRowNumber",
				"ActiveRepetitionNumber",
				"ActiveringExternEvenement",
				"ActiveSelectionSize",
				"ActiveSelectionStart",
				"AktivMarkeringStart",
				"AktivMarkeringStorlek",
				"AktivModifieringstangent",
				"AktivtFältinnehåll",
				"AktivtFältnamn",
				"AktivtFältTabellnamn",
				"AktivtLayoutobjektnamn",
				"AktivtPortalradnummer",
				"AktivtRepetitionsnummer",
				"AktuellBehörighetsuppsättning",
				"AktuelltDatum",
				"AktuellTid",
				"AktuellTidsstämpel",
				"AktuellTidUTCMillisekunder",
				"AktuellUtökadBehörighet",
				"AllowAbortState",
				"AllowFormattingBarState",
				"AltezzaContenutoFinestra",
				"AltezzaDesktopFinestra",
				"AltezzaFinestra",
				"AltezzaSchermo",
				"AltoFinestra",
				"ÄndradeFält",
				"AnslutningsAttribut",
				"AnslutningsStatus",
				"AntalAnvändare",
				"AntalÖppnaPoster",
				"AntalPoständringar",
				"AntalSökningar",
				"Användarnamn",
				"AnvändSysteminställningarStatus",
				"Apparaat",
				"ApplicatieTaal",
				"ApplicatieVersie",
				"ApplicationArchitecture",
				"ApplicationLanguage",
				"ApplicationVersion",
				"ArchitetturaApplicazione",
				"AreaStatoCorrente",
				"AttributiConnessione",
				"BeräknatRepetitionsnummer",
				"BeständigtID",
				"BestandsGrootte",
				"BestandsNaam",
				"BestandsPad",
				"BewegingsInfoActivering",
				"BureaubladPad",
				"CalculationRepetitionNumber",
				"CampiModificati",
				"ChiaviModificaTrigger",
				"CoderingsStatus",
				"ColoreAltoContrasto",
				"CombinatietoetsActivering",
				"ConnectionAttributes",
				"ConnectionState",
				"ConsentiStatoBarraFormattazione",
				"ConsentiStatoInterruzione",
				"ConteggioRecordAperti",
				"ContenutoCampoAttivo",
				"ContoFormati",
				"ContoModificaRecord",
				"ContoRecordTotale",
				"ContoRichieste",
				"ContoTrovati",
				"ContoUtenti",
				"CurrentDate",
				"CurrentExtendedPrivileges",
				"CurrentHostTimestamp",
				"CurrentPrivilegeSetName",
				"CurrentTime",
				"CurrentTimestamp",
				"CurrentTimeUTCMilliseconds",
				"CustomMenuSetName",
				"Databassökväg",
				"DataCorrente",
				"DesktopPath",
				"DettagliUltimoErroreEsterno",
				"Device",
				"DimensioniFile",
				"DimensioniSelezioneAttiva",
				"Dispositivo",
				"Documentpad",
				"DocumentsPath",
				"DocumentsPathListing",
				"DoelPaneelActivering",
				"Dokumentsökväg",
				"Dokumentsökvägslista",
				"DriveSistema",
				"EgenMenyuppsättningsnamn",
				"ElencoPercorsoDocumenti",
				"EncryptionState",
				"Enhet",
				"ErrorCaptureState",
				"EventoEsternoTrigger",
				"FattoreScalaSchermo",
				"Felhanteringsläge",
				"FileMaker パス",
				"FileMaker 路径",
				"FileMaker 경로",
				"FileMakerpad",
				"FileMakerPath",
				"FileMakersökväg",
				"FileName",
				"FilePath",
				"FileSize",
				"Filnamn",
				"Filstorlek",
				"FinestraVisibile",
				"Fleranvändarstatus",
				"Fönsterbredd",
				"Fönsterhöjd",
				"FönsterinnehållBredd",
				"FönsterinnehållHöjd",
				"Fönsterläge",
				"Fönsternamn",
				"FönsterOrientering",
				"FönsterÖverkant",
				"FönsterSkrivbordsbredd",
				"FönsterSkrivbordshöjd",
				"Fönsterstil",
				"FönsterSynlighet",
				"FönsterVänsterkant",
				"Fönsterzoomnivå",
				"FoundCount",
				"GebruikersNaam",
				"GeïnstalleerdeFMPlugins",
				"GevondenTelling",
				"GewijzigdeVelden",
				"HighContrastColor",
				"HighContrastState",
				"HittadePoster",
				"Högkontrastfärg",
				"Högkontrastläge",
				"HostApplicationVersion",
				"HostIPAddress",
				"HostNaam",
				"HostName",
				"HuidigeDatum",
				"HuidigeNaamPrivilegeset",
				"HuidigePaneelActivering",
				"HuidigeTijd",
				"HuidigeTijdstempel",
				"HuidigeTijdUTCMilliseconden",
				"HuidigeUitgebreidePrivileges",
				"IDPersistente",
				"IDRecord",
				"IDUU",
				"IndicatoreDataOraCorrente",
				"IndicatoreDataOraHostCorrente",
				"IndirizzoIPHost",
				"IndirizzoIPSistema",
				"IndirizzoNICSistema",
				"InhoudActiefVeld",
				"InizioSelezioneAttiva",
				"InstalledFMPlugins",
				"InstalleradeFMPlugin",
				"Inställningssökväg",
				"IPadresHost",
				"KeuzeLaatsteBericht",
				"KleurHoogContrast",
				"KontoBehörighetsuppsättning",
				"Kontonamn",
				"KontoUtökadBehörighet",
				"KrypteringsLäge",
				"LaatsteExterneFoutGegevens",
				"LaatsteFout",
				"LägeFörTillåtFormateringslist",
				"LarghezzaContenutoFinestra",
				"LarghezzaDesktopFinestra",
				"LarghezzaFinestra",
				"LarghezzaSchermo",
				"LastError",
				"LastExternalErrorDetail",
				"LastMessageChoice",
				"LayoutAccess",
				"Layoutantal",
				"Layoutbehörighet",
				"LayoutCount",
				"LayoutNaam",
				"LayoutName",
				"Layoutnamn",
				"LayoutNumber",
				"LayoutNummer",
				"LayoutTabellnamn",
				"LayoutTabelNaam",
				"LayoutTableName",
				"LayoutToegang",
				"LayoutViewState",
				"Layoutvisningsläge",
				"LijstDocumentenpad",
				"LinguaApplicazione",
				"LinguaSistema",
				"LivelloZoomFinestra",
				"Menubalkstatus",
				"MenubarState",
				"MenyradLäge",
				"MillisecondiUTCOraCorrente",
				"ModifiedFields",
				"ModoFinestra",
				"MultiUserState",
				"NaamActiefVeld",
				"NaamEigenMenureeks",
				"NaamPrivilegesetAccount",
				"Nätverksprotokoll",
				"NätverksTyp",
				"NetwerkProtocol",
				"NetworkProtocol",
				"NetworkType",
				"NomeAccount",
				"NomeCampoAttivo",
				"NomeFile",
				"NomeFinestra",
				"NomeFormato",
				"NomeGruppoMenuPersonalizzato",
				"NomeHost",
				"NomeOggettoFormatoAttivo",
				"NomeScript",
				"NomeSetPrivilegiAccount",
				"NomeSetPrivilegiCorrente",
				"NomeStampante",
				"NomeTabellaCampoAttivo",
				"NomeTabellaFormato",
				"NomeUtente",
				"NumeroFormato",
				"NumeroPagina",
				"NumeroRecord",
				"NumeroRigaPortaleAttiva",
				"NumeroRipetizioneAttiva",
				"NumeroRipetizioneCalcolo",
				"NummerActieveHerhaling",
				"NummerBerekeningHerhaling",
				"ÖppenPoststatus",
				"OraCorrente",
				"OrientamentoFinestra",
				"PageNumber",
				"PaginaNummer",
				"ParametroScript",
				"PektangentbordLäge",
				"PercorsoDesktop",
				"PercorsoDocumenti",
				"PercorsoFile",
				"PercorsoFileMaker",
				"PercorsoPreferenze",
				"PercorsoTemporaneo",
				"PersistentID",
				"PiattaformaSistema",
				"PluginFMInstallati",
				"Postbehörighet",
				"PostID",
				"Postnummer",
				"PreferencesPath",
				"PressionetastoTrigger",
				"PrinterNaam",
				"PrinterName",
				"PrivilegiEstesiAccount",
				"PrivilegiEstesiCorrenti",
				"ProfonditàSchermo",
				"Programarkitektur",
				"Programma-architectuur",
				"Programversion",
				"ProtocolloRete",
				"QuickFindText",
				"RecordAccess",
				"RecordID",
				"RecordModificationCount",
				"RecordNumber",
				"RecordNummer",
				"RecordOpenCount",
				"RecordOpenState",
				"RecordToegang",
				"RequestCount",
				"RequestOmitState",
				"RighelloTestoVisibile",
				"RisultatoScript",
				"SceltaUltimoMessaggio",
				"SchermBreedte",
				"SchermDiepte",
				"SchermHoogte",
				"Schermschaalfactor",
				"ScreenDepth",
				"ScreenHeight",
				"ScreenScaleFactor",
				"ScreenWidth",
				"ScriptAnimationState",
				"ScriptAnimeringsLäge",
				"ScriptNaam",
				"ScriptName",
				"Scriptnamn",
				"ScriptParameter",
				"ScriptResult",
				"ScriptResultaat",
				"Scriptresultat",
				"SenasteExternaFelDetalj",
				"SenasteFel",
				"SenasteMeddelandeval",
				"Sidnummer",
				"SinistraFinestra",
				"Skärmbitdjup",
				"Skärmbredd",
				"Skärmhöjd",
				"Skärmskalningsfaktor",
				"Skrivarnamn",
				"Skrivbordssökväg",
				"Snabbsökningstext",
				"SökpostUteslutstatus",
				"Sorteringsläge",
				"SortState",
				"Språkinställning",
				"Standaardbestandslocatie",
				"StartActieveSelectie",
				"StatoAltoContrasto",
				"StatoAnimazioneScript",
				"StatoBarraMenu",
				"StatoCatturaErrori",
				"StatoConnessione",
				"StatoCrittografia",
				"StatoMultiUtente",
				"StatoOmettiRichiesta",
				"StatoOrdinamento",
				"StatoRecordAperti",
				"StatoTastieraTouch",
				"StatoUsaFormatiSistema",
				"StatoVistaFormato",
				"StatusAreaState",
				"StatusFoutafvanging",
				"StatusGevraagdeWeglaatopdracht",
				"StatusHoogContrast",
				"Statusområdesläge",
				"StatusOnderbrekenToestaan",
				"StatusOpenRecords",
				"StatusSamengebruik",
				"StatusSorteren",
				"StatusStatuspaneel",
				"StatusSysteeminstellingenGebruiken",
				"StatusWeergaveLayout",
				"StileFinestra",
				"SysteemIPadres",
				"SysteemNICadres",
				"SysteemPlatform",
				"SysteemStation",
				"SysteemTaal",
				"SysteemVersie",
				"SystemDrive",
				"Systemenhet",
				"SystemIPAddress",
				"SystemIPadress",
				"SystemLanguage",
				"SystemNICAddress",
				"SystemNICadress",
				"SystemPlatform",
				"Systemplattform",
				"Systemspråk",
				"SystemVersion",
				"TabelnaamActiefVeld",
				"TastiModificatoreAttivo",
				"TekstliniaalZichtbaar",
				"TekstSnelZoeken",
				"TellerOpenRecords",
				"TellingGebruikers",
				"TellingLayout",
				"TellingRecordwijzigingen",
				"TellingTotaalaantalRecords",
				"TellingVerzoeken",
				"TemporärSökväg",
				"TemporaryPath",
				"TestoRicercaRapida",
				"Textlinjalvisning",
				"TextRulerVisible",
				"TidsstämpelAktuellVärd",
				"TijdelijkPad",
				"TijdstempelHuidigeHost",
				"TillåtAvbrottStatus",
				"TipoRete",
				"ToestaanOpmaakbalkStatus",
				"ToestandScriptanimatie",
				"ToetsaanslagActivering",
				"TotalRecordCount",
				"TotaltAntalPoster",
				"Touch-toetsenbordstatus",
				"TouchKeyboardState",
				"TriggerAktuellPanel",
				"TriggerCurrentPanel",
				"TriggerExternalEvent",
				"TriggerExternHändelse",
				"TriggerGesterInfo",
				"TriggerGestureInfo",
				"TriggerInfoGesto",
				"TriggerKeystroke",
				"TriggerMålPanel",
				"TriggerModifieringsTangent",
				"TriggerModifierKeys",
				"TriggerPannelloCorrente",
				"TriggerPannelloDestinazione",
				"TriggerTangenttryckning",
				"TriggerTargetPanel",
				"TypeNetwerk",
				"UitgebreidePrivilegesAccount",
				"UltimoErrore",
				"UserCount",
				"UserName",
				"UseSystemFormatsState",
				"UUID",
				"VärdIPadress",
				"Värdnamn",
				"Värdprogramversion",
				"VensterBoven",
				"VensterBreedte",
				"VensterBureaubladBreedte",
				"VensterBureaubladHoogte",
				"VensterHoogte",
				"VensterinhoudBreedte",
				"VensterinhoudHoogte",
				"VensterLinks",
				"VensterModus",
				"VensterNaam",
				"VensterRichting",
				"VensterStijl",
				"VensterZichtbaar",
				"VerbindingsAttributen",
				"VerbindingsStatus",
				"VersieHosttoepassing",
				"VersioneApplicazione",
				"VersioneApplicazioneHost",
				"VersioneSistema",
				"WindowContentHeight",
				"WindowContentWidth",
				"WindowDesktopHeight",
				"WindowDesktopWidth",
				"WindowHeight",
				"WindowLeft",
				"WindowMode",
				"WindowName",
				"WindowOrientation",
				"WindowStyle",
				"WindowTop",
				"WindowVisible",
				"WindowWidth",
				"WindowZoomLevel",
				"ZoomniveauVenster",

				"アカウントアクセス権セット名",
				"アカウント名",
				"アカウント拡張アクセス権",
				"アクティブフィールドテーブル名",
				"アクティブフィールド内容",
				"アクティブフィールド名",
				"アクティブポータル行番号",
				"アクティブレイアウトオブジェクト名",
				"アクティブ修飾キー",
				"アクティブ繰り返し位置番号",
				"アクティブ選択サイズ",
				"アクティブ選択位置",
				"アプリケーションアーキテクチャ",
				"アプリケーションバージョン",
				"アプリケーション言語",
				"インストールされた FM プラグイン",
				"ウインドウスタイル",
				"ウインドウデスクトップ幅",
				"ウインドウデスクトップ高さ",
				"ウインドウのズームレベル",
				"ウインドウモード",
				"ウインドウ上位置",
				"ウインドウ内容幅",
				"ウインドウ内容高さ",
				"ウインドウ名",
				"ウインドウ左位置",
				"ウインドウ幅",
				"ウインドウ方向",
				"ウインドウ表示",
				"ウインドウ高さ",
				"エラー処理状態",
				"カスタムメニューセット名",
				"クイック検索テキスト",
				"システム IP アドレス",
				"システム NIC アドレス",
				"システムドライブ",
				"システムバージョン",
				"システムプラットフォーム",
				"システム書式使用状態",
				"システム言語",
				"スクリーン倍率",
				"スクリーン幅",
				"スクリーン深さ",
				"スクリーン高さ",
				"スクリプトアニメーション状態",
				"スクリプトの結果",
				"スクリプト名",
				"スクリプト引数",
				"ステータスエリア状態",
				"ソート状態",
				"タイムスタンプ",
				"タッチキーボード状態",
				"テキスト定規表示",
				"デスクトップパス",
				"デバイス",
				"テンポラリパス",
				"ドキュメントパス",
				"ドキュメントパス一覧",
				"トリガキー入力",
				"トリガジェスチャ情報",
				"トリガターゲットパネル",
				"トリガ修飾キー",
				"トリガ外部イベント",
				"トリガ現在のパネル",
				"ネットワークタイプ",
				"ネットワークプロトコル",
				"ハイコントラスト状態",
				"ハイコントラスト色",
				"ファイルサイズ",
				"ファイルパス",
				"ファイル共有状態",
				"ファイル名",
				"プリンタ名",
				"ページ番号",
				"ホスト IP アドレス",
				"ホストアプリケーションバージョン",
				"ホストのタイムスタンプ",
				"ホスト名",
				"メニューバー状態",
				"ユーザによる強制終了許可状態",
				"ユーザ名",
				"ユーザ数",
				"レイアウトアクセス",
				"レイアウトテーブル名",
				"レイアウト名",
				"レイアウト数",
				"レイアウト番号",
				"レイアウト表示状態",
				"レコード ID",
				"レコードアクセス",
				"レコードのオープン状態",
				"レコード番号",
				"レコード総数",
				"レコード編集回数",
				"上一个外部错误详情",
				"上一个错误",
				"上次选择信息",
				"临时路径",
				"主机 IP 地址",
				"主机名",
				"主机应用程序版本",
				"修改的字段",
				"允许格式栏状态",
				"允许终止状态",
				"加密状态",
				"参与计算的复合字段值序号",
				"参数路径",
				"固定 ID",
				"変更されたフィールド",
				"多用户状态",
				"安装的 FM 插件",
				"対象レコード数",
				"屏幕宽度",
				"屏幕缩放系数",
				"屏幕色度",
				"屏幕高度",
				"工作区宽度",
				"工作区高度",
				"布局个数",
				"布局名称",
				"布局浏览模式",
				"布局编号",
				"布局表名称",
				"布局访问权限",
				"帐户名",
				"帐户扩展权限",
				"帐户权限集名称",
				"应用程序架构",
				"应用程序版本",
				"应用程序语言",
				"当前主机时间戳",
				"当前扩展权限",
				"当前日期",
				"当前时间",
				"当前时间UTC毫秒",
				"当前权限集名称",
				"当前系统时间",
				"快速查找文本",
				"总记录数",
				"所选文本的开始字符位置",
				"打印机名称",
				"打开记录的个数",
				"打开记录的状态",
				"持続 ID",
				"排序状态",
				"接続属性",
				"接続状態",
				"文件名",
				"文件大小",
				"文件路径",
				"文档路径",
				"文档路径列表",
				"日付",
				"時刻",
				"暗号化状態",
				"書式設定バーの表示状態",
				"最終エラー",
				"最終メッセージ選択",
				"最終外部エラー詳細",
				"查找个数",
				"标尺可见状态",
				"桌面路径",
				"検索条件数",
				"検索条件除外状態",
				"活动入口行号",
				"活动字段内容",
				"活动字段名",
				"活动字段表名称",
				"活动布局对象名称",
				"活动的辅助键",
				"活动重复项编号",
				"状态区域状态",
				"現在のアクセス権セット名",
				"現在の拡張アクセス権",
				"現在の時刻 UTC ミリ秒",
				"環境設定パス",
				"用户个数",
				"用户名",
				"窗口上边距",
				"窗口名称",
				"窗口宽度",
				"窗口左边距",
				"窗口方向",
				"窗口是否可见",
				"窗口样式",
				"窗口桌面宽度",
				"窗口桌面高度",
				"窗口模式",
				"窗口缩放级别",
				"窗口高度",
				"系统 IP 地址",
				"系统平台",
				"系统格式状态",
				"系统版本",
				"系统网络硬件地址",
				"系统语言",
				"系统驱动器",
				"网络协议",
				"网络类型",
				"脚本动画状态",
				"脚本参数",
				"脚本名称",
				"脚本结果",
				"自定义菜单集名称",
				"菜单栏状态",
				"触发击键",
				"触发外部事件",
				"触发当前面板",
				"触发手势信息",
				"触发目标面板",
				"触发辅助键",
				"触控键盘状态",
				"計算式繰り返し位置番号",
				"记录修改次数",
				"记录标识",
				"记录编号",
				"记录访问权限",
				"设备",
				"请求个数",
				"请求忽略状态",
				"连接属性",
				"连接状态",
				"选择字符数目",
				"错误捕获状态",
				"開いているレコード数",
				"页码",
				"高对比度状态",
				"高对比度色彩模式",
				"계산 반복 숫자",
				"계정 권한 범위 이름",
				"계정 이름",
				"고대비 상태",
				"고대비 색상",
				"고정 ID",
				"네트워크 유형",
				"네트워크 프로토콜",
				"다중 사용자 상태",
				"대상 패널 트리거",
				"데스크탑 경로",
				"동작 정보 트리거",
				"레이아웃 개수",
				"레이아웃 번호",
				"레이아웃 보기 상태",
				"레이아웃 이름",
				"레이아웃 접근",
				"레이아웃 테이블 이름",
				"레코드 ID",
				"레코드 번호",
				"레코드 수정 수",
				"레코드 열기 상태",
				"레코드 열기 횟수",
				"레코드 접근",
				"마지막 메시지 선택",
				"마지막 오류",
				"마지막 외부 오류 세부 정보",
				"메뉴 막대 상태",
				"문서 경로",
				"문서 경로 목록",
				"빠른 찾기 텍스트",
				"사용자 설정 메뉴 세트 이름",
				"사용자 수",
				"사용자 이름",
				"상태 영역 상태",
				"상태 중단 허용",
				"설치된 FM 플러그인",
				"수정된 필드",
				"스크립트 결과",
				"스크립트 매개 변수",
				"스크립트 애니메이션 상태",
				"스크립트 이름",
				"시스템 IP 주소",
				"시스템 NIC 주소",
				"시스템 드라이브",
				"시스템 버전",
				"시스템 언어",
				"시스템 포맷 상태 사용",
				"시스템 플랫폼",
				"암호화 상태",
				"연결 상태",
				"연결 속성",
				"오류 캡처 상태",
				"외부 이벤트 트리거",
				"요청 개수",
				"요청 제외 상태",
				"윈도우 너비",
				"윈도우 높이",
				"윈도우 데스크탑 너비",
				"윈도우 데스크탑 높이",
				"윈도우 모드",
				"윈도우 방향",
				"윈도우 상단",
				"윈도우 스타일",
				"윈도우 왼쪽",
				"윈도우 이름",
				"윈도우 콘텐츠 너비",
				"윈도우 콘텐츠 높이",
				"윈도우 표시",
				"윈도우 확대/축소 수준",
				"응용 프로그램 버전",
				"응용 프로그램 아키텍처",
				"응용 프로그램 언어",
				"임시 경로",
				"장비",
				"정렬 상태",
				"조합 키 트리거",
				"찾은 개수",
				"총 레코드 개수",
				"키 입력 트리거",
				"터치 키보드 상태",
				"텍스트 눈금자 표시",
				"파일 경로",
				"파일 이름",
				"파일 크기",
				"페이지 번호",
				"포맷 도구 모음 상태 허용",
				"포털 행 번호 활성화",
				"프린터 이름",
				"해상도배율 인수",
				"현재 권한 범위 이름",
				"현재 날짜",
				"현재 시간",
				"현재 시간 UTC 밀리초",
				"현재 타임스탬프",
				"현재 패널 트리거",
				"현재 호스트 타임스탬프",
				"현재 확장된 권한",
				"호스트 IP 주소",
				"호스트 응용 프로그램 버전",
				"호스트 이름",
				"화면 너비",
				"화면 높이",
				"화면 색상 수",
				"확장된 권한 계정",
				"환경설정 경로",
				"활성화된 레이아웃 대상체 이름",
				"활성화된 반복 숫자",
				"활성화된 선택항목 시작",
				"활성화된 선택항목 크기",
				"활성화된 조합키",
				"활성화된 필드 이름",
				"활성화된 필드 콘텐츠",
				"활성화된 필드 테이블 이름",

			    "CurrentTimeStamp",
			    "CurrentHostTimeStamp",
			    "LastODBCError",
					"最終ODBCエラー",
					"UltimoErroreODBC",
					"LaatsteODBCfout",
					"마지막 ODBC 오류",
					"SenasteODBCfel",
					"上一个 ODBC 错误",
					"RegionMonitorEvents",
					"AccountGroupName",
					"AccountGroepsnaam",

					"EventiMonitoraggioRegione",
					"GebeurtenissenRegiobewaking",
					"KontoGruppnamn",
					"NomeGruppoAccount",
					"ProgrammaArchitectuur",
					"TouchToetsenbordstatus",
					"ZonövervakningsHändelser",

					"アカウントグループ名",
					"区域监视事件",
					"帐户组名称",
					"領域監視イベント",
					"계정 그룹 이름",
					"메뉴바 상태",
					"영역 모니터 이벤트",
					"트리거 외부 이벤트",
					"포맷 설정바 상태 허용",
					"활성화된 포털 행 번호",

					"NumeroIDUU",
					"UUID 号",
					"UUID 番号",
					"UUID-nummer",
					"UUIDNumber",
					"UUIDNummer",
					"UUID번호",

					"ActieveRecordNummer",
					"ActiveRecordNumber",
					"AktivtPostnummer",
					"NumeroRecordAttivo",
					"アクティブレコード番号",
					"活动记录数",
					"활성화된 레코드 번호",

					"AccountType",
					"OpenDataFileInfo",
					"アカウントタイプ",
					"オープンデータファイル情報",
					"InfoFileDatiAperti",
					"TipoAccount",
					"GegevensBestandsInformatieOpenen",
					"계정 유형",
					"파일정보 데이터 열기",
					"Kontotyp",
					"ÖppnaDatafilinfo",
					"打开数据文件信息",
					"帐户类型",

					"SystemAppearance",
					"システムの外観",
					"운영 체제 모양",
					"SysteemUiterlijk",
					"Systemutseende",
					"系统外观",

					"SystemLocaleElements",
					"ImpostazioniLocaliSistema",
					"システムロケール要素",
					"시스템 로케일 요소",
					"ElementenSysteemlandinstelling",
					"SystemetsSpråkelement",
					"系统区域设置元素",

					"FileLocaleElements",
					"ImpostazioniLocaliFile",
					"ファイルロケール要素",
					"파일 로케일 요소",
					"ElementenBestandslandinstelling",
					"FilensSpråkelement",
					"文件区域设置元素",

					"InstalledFMPluginsAsJSON",
					"PluginFMInstallatiComeJSON",
					"インストールされた FM プラグインの JSON",
					"JSON으로 설치된 FM 플러그인",
					"GeïnstalleerdeFMPluginsAlsJSON",
					"InstalleradeFMPluginSomJSON",
					"安装的 FM 插件为 JSON",

					"LayoutObjectUUID",
					"IDUUOggettoFormato",
					"레이아웃 대상체 UUID",

					"记录 ID",

					"LastErrorDetail",
					"LetzteFehlerNrDetail",
					"最終エラー詳細",
					"마지막 오류 세부 정보",
					"LaatsteFoutGegevens",
					"SenasteFelDetalj",
					"上一个错误详情",

					"AspettoSistema",

					"系统 NIC 地址",
					"主机 IP 地址 ",

					"윈도우 확대 또는 축소 수준",

					"DBEngineVersion",
					"VersioneDBEngine",

					"当前时间 UTC 毫秒",

			"EtatBarreMenus",

					"活动记录编号",
					"UUIDnombre",
					"열린 데이터 파일정보",

			"PageCount",
			"Seitenanzahl",
			"NombrePages",
			"NumeroPagine",
			"ページ数",
			"페이지 총수",
			"PaginaAantal",
			"AntalSidor",
			"页数",

			"SessionIdentifier",
			"SitzungsID",
			"IdentifiantDeSession",
			"IdentificativoSessione",
			"セッション識別子",
			"세션 식별자",
			"SessieID",
			"Sessionsidentifierare",
			"会话标识",

			"TransactionOpenState",
			"TransaktionsOffenStatus",
			"EtatOuvertTransaction",
			"StatoAperturaTransazione",
			"トランザクションオープン状態",
			"처리 열기 상태",
			"StatusTransactieOpen",
			"TransaktionÖppenStatus",
			"事务打开状态",

			"CurrentTimeUTCMicroseconds",
			"SystemUhrzeitUTCMikrosekunden",
			"HeureActuelleUTCMicrosecondes",
			"MicrosecondiUTCOraCorrente",
			"現在の時刻 UTC マイクロ秒",
			"현재 시간 UTC 마이크로초",
			"HuidigeTijdUTCMicroseconden",
			"AktuellTidUTCMikrosekunder",
			"当前时间 UTC 微秒",

			"LastErrorLocation",
			"LetzteFehlerNrPosition",
			"EmplacementDernièreErreur",
			"PosizioneUltimoErrore",
			"最終エラー位置",
			"마지막 오류 위치",
			"LaatsteFoutLocatie",
			"SenasteFelPlats",
			"上一个错误位置",

			//These are compared for equality, not with contains(), so the list can't be shorter
			"UUIDObjetModele",
			"CacheFileName",
			"NomeFileCache",
			"キャッシュファイル名",
			"캐시 파일 이름",
			"BestandsnaamCache",
			"CachefilNamn",
			"缓存文件名",

			"CacheFilePath",
			"PercorsoFileCache",
			"キャッシュファイルパス",
			"캐시 파일 경로",
			"BestandspadCache",
			"CachefilSökväg",
			"缓存文件路径",


			"LastStepTokensUsed",
			"TokenUtilizzatiUltimaIstruzione",
			"最終ステップ使用トークン",
			"사용된 마지막 단계 토큰",
			"TokensGebruiktLaatsteStap )",
			"TokensGebruiktLaatsteStap",
			"SenasteStegAnvändaTokens",

			"RevertTransactionOnErrorState",
			"TransaktionZurücksetzenBeiFehlerStatus",
			"EtatAnnulerTransactionSurErreur",
			"AnnullaTransazioneSuStatoErrore",
			"エラー時のトランザクション復帰状態",
			"오류 발견 시 처리 작업 복귀 상태",
			"TransactieTerugdraaienBijFoutstatus",
			"ÅterställTransaktionVidFelstatus",
			"发生错误时的还原事务处理状态",


			"SystemStorageAvailable",
			"SystemSpeicherVerfügbar",
			"StockageSystèmeDisponible",
			"MemoriaSistemaDisponibile",
			"使用可能システムストレージ",
			"사용 가능한 시스템 저장 공간",
			"SysteemopslagBeschikbaar",
			"TillgängligSystemlagring",
			"可用系统存储",

			"ÉvénementExterneDéclencheur",
			"ActiveringExternGebeurtenis",

			"CacheFileName",
			"CacheDateiname",
			"NomFichierCache",
			"NomeFileCache",
			"キャッシュファイル名",
			"캐시 파일 이름",
			"BestandsnaamCache",
			"CachefilNamn",
			"缓存文件名",

			"CacheFilePath",
			"CacheDateipfad",
			"CheminFichierCache",
			"PercorsoFileCache",
			"キャッシュファイルパス",
			"캐시 파일 경로",
			"BestandspadCache",
			"CachefilSökväg",
			"缓存文件路径",

			"SystemStorageAvailable",
			"SystemSpeicherVerfügbar",
			"StockageSystèmeDisponible",
			"MemoriaSistemaDisponibile",
			"使用可能システムストレージ",
			"사용 가능한 시스템 저장 공간",
			"SysteemopslagBeschikbaar",
			"TillgängligSystemlagring",
			"可用系统存储",

			"AccountPasswordDaysRemaining",
			"GiorniResiduiPasswordAccount",
			"KontotsLösenordDagarKvar",
			"アカウントパスワードの残り日数",
			"账户密码剩余天数",
			"계정암호남은일수",

			"GuidedAccessState",
			"StatoAccessoGuidato",
			"GuidadÅtkomstStatus",
			"アクセスガイド状態",
			"引导访问状态",
			"사용법유도상태",

			"WindowUUID",
			"IDUUFinestra",
			"FönsterUUID",
			"ウインドウUUID",
			"窗口UUID",
			"윈도우UUID"

			};
			// Holds the English names together with spellings from the other localizations; a few
			// French and German names appear here as well. Rebuilt on each call, and blank lines
			// between blocks have no effect on membership.
			return fmpStandardSubFunctionsOther;

		}

		/// <summary>
		/// Returns an array of script step names that are invalid when encountered.
		/// </summary>
		public static List<string> fmpStandardScriptStepNamesArray() {
			//Translated from https://help.claris.com/en/pro-help/content/script-steps-general.html
			//WE DON'T OFFICIALLY SUPPORT OTHER LANGUAGES FOR SCRIPT STEPS
			var fmpStandardScriptStepNamesArray = new List<string>
			{

				"Perform Script",
				"Perform Script On Server",
				"Pause/Resume Script",
				"Exit Script",
				"Halt Script",
				"If",
				"Else If",
				"Else",
				"End If",
				"Loop",
				"Exit Loop If",
				"End Loop",
				"Allow User Abort",
				"Set Error Capture",
				"Set Variable",
				"Set Layout Object Animation",
				"Install OnTimer Script",

				"Go to Layout",
				"Go to Record/Request/Page",
				"Go to Related Record",
				"Go to Portal Row",
				"Go to Object",
				"Go to Field",
				"Go to Next Field",
				"Go to Previous Field",
				"Close Popover",
				"Enter Browse Mode",
				"Enter Find Mode",
				"Enter Preview Mode",
				"Undo/Redo",
				"Cut",
				"Copy",
				"Paste",
				"Clear",
				"Set Selection",
				"Select All",
				"Perform Find/Replace",
				"Set Field",
				"Set Field By Name",
				"Set Next Serial Value",
				"Insert Text",
				"Insert Calculated Result",
				"Insert From Device",
				"Insert From Index",
				"Insert From Last Visited",
				"Insert From URL",
				"Insert Current Date",
				"Insert Current Time",
				"Insert Current User Name",
				"Insert Picture",
				"Insert Audio/Video",
				"Insert PDF",
				"Insert File",
				"Replace Field Contents",
				"Relookup Field Contents",
				"Export Field Contents",
				"New Record/Request",
				"Duplicate Record/Request",
				"Delete Record/Request",
				"Delete Portal Row",
				"Delete All Records",
				"Open Record/Request",
				"Revert Record/Request",
				"Commit Records/Requests",
				"Copy Record/Request",
				"Copy All Records/Requests",
				"Import Records",
				"Export Records",
				"Save Records As Excel",
				"Save Records As PDF",
				"Save Records As Snapshot Link",
				"Truncate Table",

				"Perform Find",
				"Perform Quick Find",
				"Constrain Found Set",
				"Extend Found Set",
				"Modify Last Find",
				"Show All Records",
				"Show Omitted Only",
				"Omit Record",
				"Omit Multiple Records",
				"Sort Records",
				"Sort Records by Field",
				"Unsort Records",
				"Find Matching Records",

				"New Window",
				"Select Window",
				"Close Window",
				"Adjust Window",
				"Move/Resize Window",
				"Arrange All Windows",
				"Freeze Window",
				"Refresh Window",
				"Scroll Window",
				"Show/Hide Menubar",
				"Show/Hide Toolbars",
				"Show/Hide Text Ruler",
				"Set Allowed Orientations",
				"Set Window Title",
				"Set Zoom Level",
				"View As",

				"New File",
				"Open File",
				"Close File",
				"Convert File",
				"Set Multi-User",
				"Set Use System Formats",
				"Save a Copy as",
				"Recover File",
				"Print Setup",
				"Print",

				"Add Account",
				"Delete Account",
				"Reset Account Password",
				"Change Password",
				"Enable Account",
				"Re-Login",

				"Check Selection",
				"Check Record",
				"Check Found Set",
				"Correct Word",
				"Spelling Options",
				"Select Dictionaries",
				"Edit User Dictionary",

				"Open Edit Saved Finds",
				"Open Preferences",
				"Open File Options",
				"Open Manage Containers",
				"Open Manage Database",
				"Open Manage Data Sources",
				"Open Manage Layouts",
				"Open Script Workspace",
				"Open Manage Themes",
				"Open Manage Value Lists",
				"Open Find/Replace",
				"Open Help",
				"Open Remote",
				"Open Sharing",

				"Upload To FileMaker Server",
				"Get Directory",
				"Show Custom Dialog",
				"Allow Formatting Bar",
				"Refresh Object",
				"Beep",
				"Speak (OS X)",
				"Dial Phone",
				"Install Plug-In File",
				"Install Menu Set",
				"Set Web Viewer",
				"Open URL",
				"Send Mail",
				"AVPlayer Play",
				"AVPlayer Set Playback State",
				"AVPlayer Set Options",

				"Refresh Portal",
				"Send DDE Execute (Windows)",
				"Perform AppleScript (OS X)",
				"Execute SQL",
				"Send Event",

				"Comment",
				"Flush Cache to Disk",
				"Exit Application",
				"Enable Touch Keyboard",
			};

			// English step names only, in blocks separated by blank lines; order does not matter
			// for membership. A name must match exactly, so "Go To Layout" with a capital T does
			// not equal "Go to Layout".
			return fmpStandardScriptStepNamesArray;
		}

		#endregion

	}
}
