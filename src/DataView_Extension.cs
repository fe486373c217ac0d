/*
 * Two plain data holders: a flag paired with a function string, and an id with filter and
 * free-form search text, all defaulting to empty strings.
 */
namespace PelriTia
{
    class FlaggedFunction
    {
        public string flag = "";
        public string function = "";

        public FlaggedFunction(string theFlag, string theFunction)
        {
            flag = theFlag; function = theFunction;
        }
    }
    public class RestorationMemoryNode
    {
        public string id = "";
        public string filterText = "";
        public string filterSetting = "";
        public string freeformSearchText = "";
    }
}
