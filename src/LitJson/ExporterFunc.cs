/*
 * Declares converter signatures: exporters write an object to a JsonWriter, and importers turn an
 * input into another value, each in an internal untyped and a public generic form.
 */
namespace LitJson
{
    internal delegate void ExporterFunc (object obj, JsonWriter writer);
    public delegate void ExporterFunc<T> (T obj, JsonWriter writer);

    internal delegate object ImporterFunc (object input);
    public delegate TValue ImporterFunc<TJson,TValue> (TJson input);
}
