// Stand-in for the maker's AbCommons library: command-line parsing and the licence type enum.
// Written from how the program calls it.
using System.Collections.Generic;

namespace AbCommons.Collections
{
    public static class DictionaryHelper
    {
        // Turns arguments like key=value or key="some value" into a dictionary; an argument without '='
        // becomes a key with an empty value. The expected keys are not required to be present.
        public static Dictionary<string, string> CommandLineArgsToDictionary(string[] args, List<string> expectedKeys)
        {
            var result = new Dictionary<string, string>();
            foreach (string arg in args)
            {
                int equals = arg.IndexOf('=');
                if (equals < 0)
                    result[arg] = "";
                else
                    result[arg.Substring(0, equals)] = arg.Substring(equals + 1).Trim('"');
            }
            return result;
        }
    }
}

namespace AbCommons.Enums
{
    public enum LicenseTypeEnum
    {
        MP_3_Cutter
    }
}
