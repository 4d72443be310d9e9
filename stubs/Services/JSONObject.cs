// Stand-in for the JSONObject library: only an object of string fields, written out as JSON text.
using System.Collections.Generic;
using System.Text;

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
            AppendString(sb, fields[i].Key);
            sb.Append(':');
            if (fields[i].Value == null)
            {
                sb.Append("null");
            }
            else
            {
                AppendString(sb, fields[i].Value);
            }
        }
        return sb.Append('}').ToString();
    }

    private static void AppendString(StringBuilder sb, string s)
    {
        sb.Append('"');
        foreach (char c in s)
        {
            switch (c)
            {
                case '"': sb.Append("\\\""); break;
                case '\\': sb.Append("\\\\"); break;
                case '\b': sb.Append("\\b"); break;
                case '\f': sb.Append("\\f"); break;
                case '\n': sb.Append("\\n"); break;
                case '\r': sb.Append("\\r"); break;
                case '\t': sb.Append("\\t"); break;
                default:
                    if (c < ' ')
                    {
                        sb.Append("\\u").Append(((int)c).ToString("x4"));
                    }
                    else
                    {
                        sb.Append(c);
                    }
                    break;
            }
        }
        sb.Append('"');
    }
}
