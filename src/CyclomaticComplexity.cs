/*
 * Computes a cyclomatic-complexity figure from a script node's enabled steps, skipping steps with
 * id 89. First, nested steps are removed by tracking If (68) and Loop (71) depth. The remaining
 * top-level list is then searched from the end for a step with id 90 or 103. If one is found, the
 * step list is cut after it. If none is found, one extra n and e are counted instead. Each kept
 * step then adds to c, n and e by its id, and the result is c - n + e, with e raised to at least
 * 2.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using static PelriTia.ListExtension;
using static PelriTia.XmlNodeExtension;

namespace PelriTia
{
    class CyclomaticComplexity
    {
        // this function returns cyclomatic complexity
        public static int calculateCyclomaticComplexity(XmlNode scriptNode)
        {
            int c = 1;
            int n = 1;
            int e = 0;
            List<XmlNode> stepNodes = scriptNode.nodeArrayForPath("./StepList/Step[@enable='True' and @id!='89']");

            // CONFIRM THAT WE ARE IN THE EXECUTABLE PORTION... IF AN EXIT STEP EXISTS
            XmlNode exitStep = identifyLastExecutedScriptStep(removeIndentedScriptSteps(stepNodes));
            // With a top-level id 90 or 103 step, every step after it is dropped from counting.
            // Without one, n and e each start one higher instead.
            if (exitStep != null)
            {
                // REMOVE EVERYTHING AFTER, AND COUNT UP TO AND INCLUDING IT
                int indexOfExitStep = stepNodes.IndexOf(exitStep);
                // The found step comes from a filtered copy of this same list, and IndexOf
                // compares by reference, so the index is found whenever exitStep is set.
                if (indexOfExitStep != -1)
                {
                    // The range keeps the found step itself, so its own case below still adds to n
                    // and e.
                    stepNodes = stepNodes.GetRange(0, indexOfExitStep + 1);
                }
            }
            else
            {
                n++;
                e++;
            }

            foreach (XmlNode currentStep in stepNodes)
            {
                switch (currentStep.attributeStringForName("id"))
                {
                    case "68": // If
                        n += 2;
                        c += 2;
                        break;
                    case "69": // Else
                    case "125": // Else If
                        n++;
                        c++;
                        break;
                    case "70": // End If
                        c++;
                        break;
                    case "71": // Loop
                        n += 2;
                        c++;
                        break;
                    case "72": // Exit Loop If
                        n += 2;
                        c += 3;
                        break;
                    case "99":
                    case "16":
                        // Ids 99 and 16 count like Exit Loop If only when their Exit child's state
                        // attribute is exactly "True". Otherwise they add nothing.
                        if (currentStep.xmlStringByXPath("./Exit/@state") == "True")
                        {
                            n += 2;
                            c += 3;
                        }
                        break;
                    case "73": // End Loop
                        c++;
                        break;
                    // Ids not matched by any case, including 89 and disabled steps (already
                    // filtered out), change no counter.
                    case "90":
                    case "103":
                        n++;
                        e++;
                        break;
                }
            }

            // Example: If then End If, with no id 90/103 step. The else branch gives n=2 and e=1.
            // If makes n=4 and c=3. End If makes c=4. e is raised to 2, so the result is 4 - 4 + 2
            // = 2.
            e = Math.Max(2, e);

            return c - n + e;
        }

        /// <summary>
        /// Keeps only steps at depth zero. The depth is raised before an opening 68/71 step is
        /// tested and lowered after a closing 70/73 step is tested. So openers, closers and
        /// everything between them are all dropped.
        /// </summary>
        private static List<XmlNode> removeIndentedScriptSteps(List<XmlNode> stepNodes)
        {
            List<XmlNode> intermediateNodes = new List<XmlNode>();
            int ifCount = 0;
            foreach (XmlNode step in stepNodes)
            {
                string stepType = step.attributeStringForName("id");
                if (stepType == "68" || stepType == "71")
                {
                    ifCount++;
                }
                if (ifCount == 0)
                {
                    intermediateNodes.Add(step);
                }
                if (stepType == "70" || stepType == "73")
                {
                    ifCount--;
                }
            }
            return intermediateNodes;
        }

        private static XmlNode identifyLastExecutedScriptStep(List<XmlNode> simpleStepArray)
        {
            // Scanning from the end means the last top-level 90 or 103 step is returned. Null
            // means none exists.
            foreach (XmlNode step in simpleStepArray.FastReverse())
            {
                string stepType = step.attributeStringForName("id");
                if (stepType == "90" || stepType == "103")
                {
                    return step;
                }
            }
            return null;
        }
    }

}
