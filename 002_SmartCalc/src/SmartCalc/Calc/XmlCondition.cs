/*
 * Serializable condition entry holding an Operation string, ExecutionArgs and named Variables,
 * plus integer ID and ParentID values. The constructor creates both lists, so AddVariable and
 * AddExecutionArgs can append without null checks, and each AddVariable call builds a Variable
 * whose Scope holds the given arguments.
 */
using System;
using System.Collections.Generic;

namespace SmartCalc.Calc
{
    [Serializable]
    public class XmlCondition
    {
        public string Operation;
        public List<object> ExecutionArgs;

        public int ID { get; set; }

        public int ParentID { get; set; }

        public List<Variable> Variables { get; set; }
        
        public XmlCondition()
        {
            Variables = new List<Variable>();
            ExecutionArgs = new List<object>();
        }

        public void AddVariable(string name, object arg0)
        {
            Variables.Add(new Variable(name, arg0));
        }

        public void AddVariable(string name, params object[] args)
        {
            Variables.Add(new Variable(name, args));
        }

        public void AddExecutionArgs(object arg0)
        {
            ExecutionArgs.Add(arg0);
        }
    }
}
