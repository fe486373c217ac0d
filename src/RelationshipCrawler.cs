/*
 * Searches one file's table-occurrence relationship map depth-first for a route between two
 * occurrences. It reports hops taken, summed predicate counts, sort flags met, and the occurrence
 * names passed. relationalStepsBetween answers the same-name case directly, picks the first
 * XMLFileData whose fileName matches, and memoizes answers in resultCache under "file__from__to"
 * keys. recursiveFollowRelationships first checks the current occurrence's direct relationships
 * for the target. It then recurses into each neighbour with visited names omitted, returning the
 * first success in item order, which is not necessarily the shortest route. Failures use -999
 * depths with success false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Windows.Forms;
using System.Xml.Serialization;
using Microsoft.Win32;
using System.Xml.Schema;


using System.Windows.Documents;
using System.Windows.Controls;
using System.Windows;
using static PelriTia.XmlNodeExtension;


namespace PelriTia
{
    class RelationshipCrawler
    {

        // PUBLIC MODELS
        public List<XMLFileData> xmlFileDataArray;

        // PRIVATE MODELS
        Dictionary<string, RelationalStepsTuple> resultCache = new Dictionary<string, RelationalStepsTuple>();
        /// <summary>
        /// Guards every read and write of resultCache, including the writes made inside the
        /// recursion. It is held only around each access, so two threads may compute the same key
        /// and the later write wins.
        /// </summary>
        readonly object resultCacheLock = new object();

        public RelationalStepsTuple relationalStepsBetween(string fileName, string tableOccurrence1, string tableOccurrence2)
        {

            // Identical names succeed with zero depth and zero sorts, are not cached, and need no
            // file lookup.
            if (tableOccurrence1 == tableOccurrence2)
            {
                RelationalStepsTuple result0 = new RelationalStepsTuple();
                result0.stepDepth = 0;
                result0.predicateDepth = 0;
                result0.sortCount = 0;
                result0.toNames = new List<string>() { tableOccurrence1 };
                result0.success = true;
                return result0;
            }

            // Argument order matters: A→B and B→A are cached separately.
            string cacheKey = fileName + "__" + tableOccurrence1 + "__" + tableOccurrence2;

            lock (resultCacheLock) { if (resultCache.ContainsKey(cacheKey)) { return resultCache[cacheKey]; } }

            // FILTER HERE - does the filename value match

            List<XMLFileData> filterArray = xmlFileDataArray.FindAll(obj => obj.fileName == fileName);

            // Only the first file with a matching name is searched. A missing file is cached as a
            // failure too, so later calls skip the lookup.
            if (filterArray.Count > 0)
            { // there has to be something to continue

                // CALL THE RELATIONSHIP MAP

                TableOccurrenceRelationshipMap theMap = filterArray[0].tableOccurrenceRelationshipMap;

                // LAUNCH THE RECURSION

                RelationalStepsTuple result = recursiveFollowRelationships(fileName, theMap, tableOccurrence1, new List<string>(), tableOccurrence2, 0, 0, 0);

                // SAVE THE RESULT FOR LATER MEMOIZING
                lock (resultCacheLock) { resultCache[cacheKey] = result; }

                return result;

            }
            else
            { // no matching file was found, so the result is marked with -999
                RelationalStepsTuple result = new RelationalStepsTuple
                {
                    stepDepth = -999,
                    predicateDepth = -999,
                    sortCount = 0,
                    toNames = new List<string>() { tableOccurrence1, tableOccurrence2 },
                    success = false
                };
                lock (resultCacheLock) { resultCache[cacheKey] = result; }
                return result;
            }
        }
        /// <summary>
        /// toNamesToOmit holds the occurrences already on the current route, in order, starting
        /// with the original start. The prior counters carry the totals accumulated along that
        /// route.
        /// </summary>
        public RelationalStepsTuple recursiveFollowRelationships(string fileName, TableOccurrenceRelationshipMap theMap, string toNameToStart, List<string> toNamesToOmit, string toTargetName, int priorStepDepth, int priorPredicateDepth, int priorSortCount)
        {
            // THIS SHOULD BE A LIST BECAUSE IT NEEDS TO BE ITERATED A FEW TIMES
            List<RelationshipMapItem> itemsOfMap = theMap.relationshipMapItemsOfTOsConnectedToTOName(toNameToStart).FindAll(obj =>
                      !toNamesToOmit.Contains(obj.rightTOName) && !toNamesToOmit.Contains(obj.leftTOName)
                  );

            // First pass: a direct relationship to the target from the current occurrence ends the
            // search at this level without recursing.
            foreach (RelationshipMapItem item in itemsOfMap)
            {
                int columnSortingBetweenLeftAndRightConsidered = 0;

                // One sort point is added when the target's own side of the relationship has its
                // sort flag set.
                if (item.leftTOName == toTargetName && item.leftSort)
                {
                    columnSortingBetweenLeftAndRightConsidered = 1;
                }
                else if (item.rightTOName == toTargetName && item.rightSort)
                {
                    columnSortingBetweenLeftAndRightConsidered = 1;
                }
                if (item.leftTOName == toTargetName || item.rightTOName == toTargetName)
                {
                    // THIS IS THE TARGET RESULT!!!
                    List<string> toNamesToReturn = new List<string>(toNamesToOmit);
                    toNamesToReturn.Add(toNameToStart);
                    toNamesToReturn.Add(toTargetName);
                    // Example: start A, nothing omitted, target B, relationship A–B with
                    // predicateCount 2 and rightSort true. The result is stepDepth 1,
                    // predicateDepth 2, sortCount 1, names [A, B].
                    RelationalStepsTuple target = new RelationalStepsTuple()
                    {
                        stepDepth = priorStepDepth + 1,
                        predicateDepth = priorPredicateDepth + item.predicateCount,
                        sortCount = priorSortCount + columnSortingBetweenLeftAndRightConsidered,
                        toNames = toNamesToReturn,
                        success = true
                    };
                    return target;
                }
                else if (toNamesToOmit.Count() > 0)
                {
                var firstInOmit = toNamesToOmit.First(); 
                    // Caches, under the key from the route's first occurrence to the current one,
                    // the route so far marked as success. relationalStepsBetween later returns
                    // this entry for that pair without searching. The same entry is rewritten for
                    // each non-target relationship here.
                    string key = fileName + "__" + firstInOmit + "__" + toNameToStart;
                    List<string> toNamesToReturn = new List<string>(toNamesToOmit);
                    toNamesToReturn.Add(toNameToStart);
                    RelationalStepsTuple recursionCacheDeadEnd = new RelationalStepsTuple()
                    {
                        stepDepth = priorStepDepth,
                        predicateDepth = priorPredicateDepth,
                        sortCount = priorSortCount,
                        toNames = toNamesToReturn,
                        success = true
                    };
                    lock (resultCacheLock){ resultCache[key] = recursionCacheDeadEnd; }
                }
            }

            // TARGET SEARCHING BEFORE RECURSION COMPLETE

            // list clone
            var toNamesToOmitForChecking3 = new List<string>(toNamesToOmit);
            // The current occurrence joins a copied omit list, so deeper calls cannot walk back
            // through it or loop on a cycle. Sibling branches still share this one copy.
            toNamesToOmitForChecking3.Add(toNameToStart);

            foreach (RelationshipMapItem item in itemsOfMap)
            {
                // Each relationship links the current occurrence on one side; the other side is
                // the next hop.
                string nextTOName = item.leftTOName == toNameToStart ? item.rightTOName : item.leftTOName;
                int columnSortingBetweenLeftAndRightConsidered2 = 0;

                // The sort point for a hop is taken from the side of the occurrence being entered.
                if (item.leftTOName == nextTOName && item.leftSort)
                {
                    columnSortingBetweenLeftAndRightConsidered2 = 1;
                }
                else if (item.rightTOName == nextTOName && item.rightSort)
                {
                    columnSortingBetweenLeftAndRightConsidered2 = 1;
                }

                RelationalStepsTuple nextChoice = recursiveFollowRelationships(fileName, theMap, nextTOName, toNamesToOmitForChecking3, toTargetName, priorStepDepth + 1, priorPredicateDepth + item.predicateCount, priorSortCount + columnSortingBetweenLeftAndRightConsidered2);

                // The first successful branch is returned at once, so later neighbours are never
                // explored.
                if (nextChoice.success)
                {
                    return nextChoice;
                }
            }

            // TARGET NOT FOUND AFTER SEARCH

            return new RelationalStepsTuple()
            {
                stepDepth = -999,
                predicateDepth = -999,

                sortCount = 0,
                toNames = new List<string>() { toNameToStart, toTargetName },
                success = false
            };

        } // function

    } // class
}
