/*
 * A class with no members, so it carries no data or behavior.
 */
namespace SmartCalc.Calc.EntityFramework
{
    public class Album
    {
    }
}
