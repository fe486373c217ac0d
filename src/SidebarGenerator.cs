/*
 * Declares one part of a partial class that holds a public controller reference.
 */
using PelriTia;
using Newtonsoft.Json;

namespace PelriTia
{
    internal partial class SidebarGenerator
    {
        /// <summary>
        /// Not initialized here, so it stays null until something assigns it.
        /// </summary>
        public QueryController myQueryController;
    }
}
