// Stand-in for the game's metrics server: one request it received, with its fields as the client sent them.
using System.Collections.Generic;

public class MetricsRequest
{
    public string Action { get; private set; }

    // The form fields, or the fields of the sealed payload once opened.
    private readonly Dictionary<string, string> fields;

    /// <summary>True when the fields came sealed with the session key.</summary>
    public bool Sealed { get; private set; }

    public MetricsRequest(string action, Dictionary<string, string> fields, bool isSealed)
    {
        Action = action;
        this.fields = fields;
        Sealed = isSealed;
    }

    public string this[string field]
    {
        get
        {
            string value;
            return fields.TryGetValue(field, out value) ? value : null;
        }
    }
}
