// Stand-in for the game's metrics server: one request it received, with its fields as the client sent them.
using System.Collections.Generic;

public class MetricsRequest
{
    public string Action { get; private set; }

    /// <summary>The form fields, or the fields of the sealed payload once opened.</summary>
    public Dictionary<string, string> Fields { get; private set; }

    /// <summary>True when the fields came sealed with the session key.</summary>
    public bool Sealed { get; private set; }

    public MetricsRequest(string action, Dictionary<string, string> fields, bool isSealed)
    {
        Action = action;
        Fields = fields;
        Sealed = isSealed;
    }

    public string this[string field]
    {
        get
        {
            string value;
            return Fields.TryGetValue(field, out value) ? value : null;
        }
    }
}
