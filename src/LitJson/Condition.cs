/*
 * Defines five named conditions for LitJson code, visible only inside this assembly.
 */
namespace LitJson
{
    internal enum Condition
    {
        InArray,
        InObject,
        NotAProperty,
        Property,
        Value
    }
}
