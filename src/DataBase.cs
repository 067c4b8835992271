using UnityEngine;
using System.Collections;

/// <summary>
/// The item table from Resources/database.csv: a header line of field names, then a record a line,
/// its first field the id.
/// </summary>
public class DataBase : Singleton<DataBase> {

    Hashtable records;

    /// <summary>
    /// The record as field name to value, or null for an unknown id.
    /// </summary>
    public Hashtable getRecord(string id) {
        if (records == null) {
            records = new Hashtable();
            string[] lines = Resources.Load<TextAsset>("database").text.Split('\n');
            string[] fields = lines[0].Trim().Split(',');
            for (int i = 1; i < lines.Length; i++) {
                string[] values = lines[i].Trim().Split(',');
                if (values.Length != fields.Length)
                    continue;
                Hashtable record = new Hashtable();
                for (int j = 0; j < fields.Length; j++) {
                    record[fields[j]] = values[j];
                }
                records[values[0]] = record;
            }
        }
        return (Hashtable)records[id];
    }
}
