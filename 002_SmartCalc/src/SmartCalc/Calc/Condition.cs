/*
 * Models one rule of a calculation: named variables, each with a scope of allowed values, plus an
 * operation to run with collected arguments. A child condition starts from its parent's variables.
 * IsEffective and IsPossible check candidate values against the scopes, and Execute passes the ID
 * and arguments to the operation.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SmartCalc.Calc
{
    public class Condition
    {
        private Dictionary<string, Variable> vars;
        private Condition parent;
        private List<object> executionArgs;

        public int ID { get; set; }

        public ExecuteOperation Operation { get; set; }

        /// <summary>
        /// Returns a new array on each read, so the operation receives a snapshot of the arguments
        /// added so far.
        /// </summary>
        public object[] ExecuteArgs { get { return executionArgs.ToArray(); } }

        public Condition(int id)
        {
            ID = id;
            vars = new Dictionary<string, Variable>();
            executionArgs = new List<object>();
        }

        public Condition(int id, Condition parent) : this(id)
        {
            // Copies the parent's entries into this condition's own dictionary, so later
            // SetVariable or AddVariable calls here replace entries without touching the parent's
            // dictionary.
            foreach (var var in parent.vars.Values)
            {
                vars.Add(var.Name, var);
            }
            this.parent = parent;
        }

        public void AddExecutionArgs(object arg0)
        {
            executionArgs.Add(arg0);
        }

        public void SetVariable(Variable var)
        {
            if(vars.ContainsKey(var.Name))
                vars[var.Name] = var;
            else
            vars.Add(var.Name, var);
        }

        public void AddVariable(string name, object arg0)
        {        
            if (!vars.ContainsKey(name))
                vars.Add(name, new Variable(name, arg0));
            else
                vars[name] = new Variable(name, arg0);
        }

        public void AddVariable(string name, params object[] args)
        {        
            if (!vars.ContainsKey(name))
                vars.Add(name, new Variable(name, args));
            else
                vars[name] = new Variable(name, args);
        }

        public bool HasScope(string name)
        {
            return vars.ContainsKey(name);
        }

        public List<object> GetScope(string name)
        {
            if (vars.ContainsKey(name))
                return vars[name].Scope;
            return null;
        }

        /// <summary>
        /// True only if every variable of this condition appears in the list with a value inside
        /// its scope; list entries this condition does not define are ignored, and duplicate names
        /// in the list make the Add throw.
        /// </summary>
        public bool IsEffective(List<Variable> vars)
        {
            Dictionary<string, Variable> tmp = new Dictionary<string, Variable>();
            foreach (Variable var in vars)
                tmp.Add(var.Name, var);

            foreach (Variable localVar in this.vars.Values)
            {
                if (!tmp.ContainsKey(localVar.Name))
                    return false;

                object value = tmp[localVar.Name].Value;

                if (!localVar.Scope.Contains(value))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Weaker than IsEffective: only entries that have a value, are marked UseForScope, are
        /// known here and are not named ignoreVar get checked, so unset variables never rule the
        /// condition out.
        /// </summary>
        public bool IsPossible(List<Variable> vars, string ignoreVar)
        {
            foreach (Variable var in vars)
            {
                if (var.Value != null && var.UseForScope)
                    if (this.vars.ContainsKey(var.Name))
                        if (var.Name != ignoreVar)
                            if (!this.vars[var.Name].Scope.Contains(var.Value))
                                return false;
            }

            return true;
        }

        public void Execute()
        {
            if (Operation != null)
                Operation(ID, ExecuteArgs);
        }
    }
}
