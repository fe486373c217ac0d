/*
 * Holds plain data for a per-file summary and for cached query results. SummaryRow collects a
 * source XmlNode, a set of double counters, tooltip text, detail rows and browser items, and
 * toJSON turns them into a string-keyed dictionary for serialization. The formatter used for every
 * counter depends on kind. QueryMemoryNode pairs a file name and query with the collection of
 * results found for them. Callers fill the public fields first and read toJSON afterwards; neither
 * class checks its inputs.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media.Effects;
using System.Xml;
using System.Windows.Documents.Serialization;
using System.Printing;
using System.IO.Packaging;
using System.Windows.Xps.Packaging;
using System.Runtime.CompilerServices;
using System.Web.UI.WebControls;
using Newtonsoft.Json;
using System.Security.Policy;
using System.Windows.Input.Manipulations;

namespace PelriTia
{
		/// <summary>
		/// The counters are doubles so the same fields can hold whole counts and rows whose kind is
		/// "Average".
		/// </summary>
		public class SummaryRow
		{
            /// <summary>
            /// Set by the constructor and left out of toJSON.
            /// </summary>
            public XmlNode node;
			public string fileName = "";
			public double tableCount = 0;
			public double fieldCount = 0;
			public double scriptsCount = 0;
			public double scriptStepCount = 0;
			public double layoutCount = 0;
			public double layoutObjectsCount = 0;
			public double themeCount = 0;
			public double customFunctionCount = 0;
			public double pluginFunctionCount = 0;
			public double pluginScriptStepCount = 0;
			public double privilegeSetCount = 0;
			public double accountCount = 0;
			public double extendedPrivilegeCount = 0;
			public double customMenuSetCount = 0;
			public double customMenuCount = 0;
			public double menuItemCount = 0;
			public double valueListCount = 0;
			public double tableOccurrenceCount = 0;
			public double relationshipCount = 0;
			public double serializedFieldCount = 0;
			public double fileReferenceCount = 0;
			public double authorizedFileAccessCount = 0;
			public double globalVariableCount = 0;
			public double brokenReferencesCount = 0;
			public double unreferencedObjectsCount = 0;
			public double indirectionSourcesCount = 0;
			public string tooltipHelpText="";
			/// <summary>
			/// Private and starts empty; toJSON emits it as a list holding each DetailRow's own
			/// toJSON dictionary, in list order.
			/// </summary>
			List<DetailRow> tooltipRows = new List<DetailRow>();
			/// <summary>
			/// Only the exact string "Average" selects the basicNumberFormatter2 branch in toJSON,
			/// because == on strings is an ordinal, case-sensitive compare. "average", "Integer" or
			/// null all take the basicNumberFormatter0 branch.
			/// </summary>
			public string kind = "Integer";
			/// <summary>
			/// Not part of toJSON output.
			/// </summary>
			public ObservableCollection<BrowserItem> browserItems = new ObservableCollection<BrowserItem>();
			/// <summary>
			/// Emitted unchanged by toJSON.
			/// </summary>
			public string idSuffix = "";

			public SummaryRow(XmlNode node)
			{
				this.node = node;
			}

			/// <summary>
			/// Both branches build the same 30 keys: fileName, the 26 counters, tooltipHelpText,
			/// idSuffix and tooltipRows. They differ only in the formatter applied to the counters.
			/// node, kind and browserItems are never emitted. Each key is typed as a literal, so
			/// renaming a field does not change the JSON key.
			/// </summary>
			public Dictionary<string, object> toJSON()
            {
                // For example, with kind "Average" and tableCount 2.5 the value comes from
                // basicNumberFormatter2(). With the default kind "Integer" the same value goes
                // through basicNumberFormatter0().
                if (this.kind == "Average")
                {
					Dictionary<string, object> dict = new Dictionary<string, object>
					{
						{ "fileName", fileName },
					{"tableCount", tableCount.basicNumberFormatter2()},
					{"fieldCount", fieldCount.basicNumberFormatter2() },
					{"scriptsCount", scriptsCount.basicNumberFormatter2() },
					{"scriptStepCount", scriptStepCount.basicNumberFormatter2() },
					{"layoutCount", layoutCount.basicNumberFormatter2() },
					{"layoutObjectsCount", layoutObjectsCount.basicNumberFormatter2() },
					{"themeCount", themeCount.basicNumberFormatter2() },
					{"customFunctionCount", customFunctionCount.basicNumberFormatter2() },
					{"pluginFunctionCount", pluginFunctionCount.basicNumberFormatter2() },
					{"pluginScriptStepCount", pluginScriptStepCount.basicNumberFormatter2() },
					{"privilegeSetCount", privilegeSetCount.basicNumberFormatter2() },
					{"accountCount", accountCount.basicNumberFormatter2() },
					{"extendedPrivilegeCount", extendedPrivilegeCount.basicNumberFormatter2() },
					{"customMenuSetCount", customMenuSetCount.basicNumberFormatter2() },
					{"customMenuCount", customMenuCount.basicNumberFormatter2() },
					{"menuItemCount", menuItemCount.basicNumberFormatter2() },
					{"valueListCount", valueListCount.basicNumberFormatter2() },
					{"tableOccurrenceCount", tableOccurrenceCount.basicNumberFormatter2() },
					{"relationshipCount", relationshipCount.basicNumberFormatter2() },
					{"serializedFieldCount", serializedFieldCount.basicNumberFormatter2() },
					{"fileReferenceCount", fileReferenceCount.basicNumberFormatter2() },
					{"authorizedFileAccessCount", authorizedFileAccessCount.basicNumberFormatter2() },
					{"globalVariableCount", globalVariableCount.basicNumberFormatter2() },
					{"brokenReferencesCount", brokenReferencesCount.basicNumberFormatter2() },
					{"unreferencedObjectsCount", unreferencedObjectsCount.basicNumberFormatter2() },
					{"indirectionSourcesCount", indirectionSourcesCount.basicNumberFormatter2() },
					{"tooltipHelpText", tooltipHelpText },
					{"idSuffix", idSuffix },
					{ "tooltipRows", tooltipRows.ConvertAll(obj => obj.toJSON()) }

					};
                    return dict;
				}
                else
                {
					// A counter added to the class must be listed in both dictionaries. If it is
					// missing from one, the JSON keys will differ between average rows and other
					// rows.
					Dictionary<string, object> dict = new Dictionary<string, object>
					{
						{ "fileName", fileName },
					{"tableCount", tableCount.basicNumberFormatter0()},
					{"fieldCount", fieldCount.basicNumberFormatter0() },
					{"scriptsCount", scriptsCount.basicNumberFormatter0() },
					{"scriptStepCount", scriptStepCount.basicNumberFormatter0() },
					{"layoutCount", layoutCount.basicNumberFormatter0() },
					{"layoutObjectsCount", layoutObjectsCount.basicNumberFormatter0() },
					{"themeCount", themeCount.basicNumberFormatter0() },
					{"customFunctionCount", customFunctionCount.basicNumberFormatter0() },
					{"pluginFunctionCount", pluginFunctionCount.basicNumberFormatter0() },
					{"pluginScriptStepCount", pluginScriptStepCount.basicNumberFormatter0() },
					{"privilegeSetCount", privilegeSetCount.basicNumberFormatter0() },
					{"accountCount", accountCount.basicNumberFormatter0() },
					{"extendedPrivilegeCount", extendedPrivilegeCount.basicNumberFormatter0() },
					{"customMenuSetCount", customMenuSetCount.basicNumberFormatter0() },
					{"customMenuCount", customMenuCount.basicNumberFormatter0() },
					{"menuItemCount", menuItemCount.basicNumberFormatter0() },
					{"valueListCount", valueListCount.basicNumberFormatter0() },
					{"tableOccurrenceCount", tableOccurrenceCount.basicNumberFormatter0() },
					{"relationshipCount", relationshipCount.basicNumberFormatter0() },
					{"serializedFieldCount", serializedFieldCount.basicNumberFormatter0() },
					{"fileReferenceCount", fileReferenceCount.basicNumberFormatter0() },
					{"authorizedFileAccessCount", authorizedFileAccessCount.basicNumberFormatter0() },
					{"globalVariableCount", globalVariableCount.basicNumberFormatter0() },
					{"brokenReferencesCount", brokenReferencesCount.basicNumberFormatter0() },
					{"unreferencedObjectsCount", unreferencedObjectsCount.basicNumberFormatter0() },
					{"indirectionSourcesCount", indirectionSourcesCount.basicNumberFormatter0() },
					{"tooltipHelpText", tooltipHelpText },
					{"idSuffix", idSuffix },
					{ "tooltipRows", tooltipRows.ConvertAll(obj => obj.toJSON()) }
					};
					return dict;
				}

			}


		}

		/// <summary>
		/// Groups one query with its results for one file, so the results can be kept and looked up
		/// later by file name and query.
		/// </summary>
		public class QueryMemoryNode
        {
			public string fileName;
			public XMLQueryType query;
			/// <summary>
			/// The constructor always assigns the results argument, so this initial collection is
			/// replaced every time. The field holds the caller's own collection reference, so
			/// changes made through either reference show up in both.
			/// </summary>
			public ObservableCollection<BrowserItem> results = new ObservableCollection<BrowserItem>();

			public QueryMemoryNode(string fileName, XMLQueryType query, ObservableCollection<BrowserItem> results)
            {
				this.fileName = fileName;
				this.query = query;
                this.results = results;
			}
		}


}
