/*
 * Keeps the last entered district number and bank branch between runs as key/value pairs in
 * claimstate.txt under the client output folder, read and written through ClientOptionManager. A
 * missing key or text that is not an integer loads as null.
 */
using System.Collections.Generic;
using System.IO;
using IS.DaldeNia.UI.Common;

namespace IS.DaldeNia.UI.NSI.ViewModels.ClaimStateManager
{
    /// <summary>Хранит ClaimState между запусками в claimstate.txt папки вывода.</summary>
    public class ClaimStateProvider
    {
        private static string FilePath => Path.Combine(ClientOptionManager.OutputFolder, "claimstate.txt");

        public ClaimState GetState()
        {
            var values = ClientOptionManager.ReadFile(FilePath);
            return new ClaimState { RayonNumber = Parse(values, "RayonNumber"), PO_Bank = Parse(values, "PO_Bank") };
        }

        public void SaveState(ClaimState state)
        {
            ClientOptionManager.WriteFile(FilePath, new Dictionary<string, string>
            {
                { "RayonNumber", state.RayonNumber?.ToString() },
                { "PO_Bank", state.PO_Bank?.ToString() }
            });
        }

        /// <summary>
        /// Returns null when the key is absent or its text is not an integer, e.g. "12" gives 12
        /// while "" or "abc" gives null.
        /// </summary>
        private static int? Parse(Dictionary<string, string> values, string key)
        {
            string text;
            int value;
            return values.TryGetValue(key, out text) && int.TryParse(text, out value) ? value : (int?)null;
        }
    }
}
