/*
 * Holds named on/off switches whose names are matched case-insensitively: the indexer lower-cases
 * each name, reading an unknown name gives false, and writing one adds it.
 */
using System;
using System.Collections.Generic;

namespace Debugging
{
    public class Options
    {
        private Dictionary<string, bool> variables;
        
        public Options()
        {
            variables = new Dictionary<string, bool>();
        }

        public bool this[string name]
        {
            get
            {
                name = name.ToLower();
                if (!variables.ContainsKey(name))
                    return false;
                else
                    return variables[name];
            }
            set
            {
                name = name.ToLower();
                if (!variables.ContainsKey(name))
                    variables.Add(name, value);
                else
                    variables[name] = value;
            }
        }

        /// <summary>
        /// Does not lower-case its argument, so a name is found only in its lower-case form.
        /// </summary>
        public bool IsDefined(string optionName)
        {
            return variables.ContainsKey(optionName);
        }

        /// <summary>
        /// Returns a new array of the stored lower-case names in the dictionary's order.
        /// </summary>
        public string[] GetOptionNames()
        {
            string[] names = new string[variables.Keys.Count];
            variables.Keys.CopyTo(names, 0);
            return names;
        }
    }
}
