// Stand-in for the NCMB mobile-backend SDK and its server, which can't be had here: a query of a backend class
// answers from the plain data file ClassName.json (an array of objects) in the folder NCMBSettings.DataPath names.
// A class with no data answers with an NCMBException, as a failed request would.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace NCMB
{
    public static class NCMBSettings
    {
        // the NCMB_DATA environment variable, else the data shipped beside the game
        public static string DataPath = Environment.GetEnvironmentVariable("NCMB_DATA") ?? Path.Combine(AppContext.BaseDirectory, "ncmb");
    }

    public class NCMBException : Exception
    {
        public NCMBException(string message) : base(message) { }
    }

    public class NCMBObject : Dictionary<string, object> { }

    public delegate void NCMBQueryCallback<T>(List<T> objects, NCMBException error);

    public class NCMBQuery<T> where T : NCMBObject
    {
        readonly string className;
        string orderKey;

        public NCMBQuery(string className) { this.className = className; }

        public NCMBQuery<T> OrderByAscending(string key)
        {
            orderKey = key;
            return this;
        }

        public void FindAsync(NCMBQueryCallback<T> callback)
        {
            string file = Path.Combine(NCMBSettings.DataPath, className + ".json");
            if (!File.Exists(file))
            {
                callback(null, new NCMBException("No data for class " + className));
                return;
            }
            List<T> objects = new List<T>();
            foreach (JsonElement element in JsonDocument.Parse(File.ReadAllText(file)).RootElement.EnumerateArray())
            {
                NCMBObject obj = new NCMBObject();
                foreach (JsonProperty field in element.EnumerateObject())
                    obj[field.Name] = field.Value.ValueKind != JsonValueKind.Number ? field.Value.ToString()
                        : field.Value.TryGetInt64(out long number) ? number : (object)field.Value.GetDouble();
                objects.Add((T)obj);
            }
            if (orderKey != null) objects.Sort((a, b) => Convert.ToDouble(a[orderKey]).CompareTo(Convert.ToDouble(b[orderKey])));
            callback(objects, null);
        }
    }
}
