/*
 * Named variable limited to the allowed values listed in Scope; SetValue stores only null or a
 * member of Scope, and GetKeyValue wraps the current name and value in an Input.
 */
using System.Collections.Generic;

namespace SmartCalc.Calc
{
    [System.Serializable]
    public class Variable
    {
        public Variable()
        {
            UseForScope = true;
        }

        public Variable(string name, object arg0) : this()
        {
            Name = name;
            Scope = new List<object>();
            Scope.Add(arg0);
        }

        public Variable(string name, params object[] args) : this()
        {
            Name = name;
            Scope = new List<object>(args);
        }

        public string Name { get; set; }

        public object Value { get; set; }

        public List<object> Scope { get; set; }

        public bool UseForScope { get; set; }

        /// <summary>
        /// Matching uses List.Contains and so Equals: a boxed 3 matches a scope entry of 3, but "3"
        /// does not. A rejected value leaves Value unchanged; with the parameterless constructor
        /// Scope is null, so any non-null value throws.
        /// </summary>
        public bool SetValue(object value)
        {
            if (value == null || Scope.Contains(value))
            {
                Value = value;
                return true;
            }
            else
                return false;
        }

        public Input GetKeyValue()
        {
            return new Input { Key = Name, Value = Value };
        }
    }
}
