/*
 * Indexes dictionaries that carry a "$id" key by that id, converted to int. The first dictionary
 * seen for an id is kept and later duplicates are ignored.
 */
using System.Collections.Generic;

public class AzureWebApiJsonRefMapper
{

    public Dictionary<int,Dictionary<string,object>> references = new Dictionary<int, Dictionary<string, object>>();

    public AzureWebApiJsonRefMapper()
    {
    }

    public void Add(Dictionary<string,object> v)
    {
        if (v.ContainsKey("$id"))
        {
            int id = System.Convert.ToInt32(v["$id"]);
            if (!references.ContainsKey(id)){
                references.Add(id,v);
            }
        }
    }
}
