/*
 * Declares a callback taking a condition ID and variable arguments.
 */
namespace SmartCalc.Calc {
    public delegate void ExecuteOperation(int condID, params object[] args);

}
