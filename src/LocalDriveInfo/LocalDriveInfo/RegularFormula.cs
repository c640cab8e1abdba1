/*
 * Declares an empty class with no members inside this namespace.
 */
namespace Assets.Scripts.windowsTest
{
    class RegularFormula
    {

    }
}
