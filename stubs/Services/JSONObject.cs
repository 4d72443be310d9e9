// Stand-in for the JSONObject library: only an object of string fields, written out as JSON text.
using System.Collections.Generic;
using System.Text;
using System.Text.Json;

public class JSONObject
{
    public enum Type
    {
        NULL,
        STRING,
        NUMBER,
        OBJECT,
        ARRAY,
        BOOL,
        BAKED
    }

    private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

    public Type type;

    public JSONObject(Type t)
    {
        type = t;
    }

    public void AddField(string name, string val)
    {
        type = Type.OBJECT;
        fields.Add(new KeyValuePair<string, string>(name, val));
    }

    public override string ToString()
    {
        // Every other type prints null here; the real library writes out strings, numbers,
        // booleans and arrays.
        if (type != Type.OBJECT)
        {
            return "null";
        }
        StringBuilder sb = new StringBuilder("{");
        for (int i = 0; i < fields.Count; i++)
        {
            if (i > 0)
            {
                sb.Append(',');
            }
            sb.Append(JsonSerializer.Serialize(fields[i].Key)).Append(':').Append(JsonSerializer.Serialize(fields[i].Value));
        }
        return sb.Append('}').ToString();
    }
}
