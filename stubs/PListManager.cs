// Stand-in for the PListManager plug-in: hands the parsing on to the NuGet package plist-cil. Nested
// dicts become Hashtables that enumerate in the file's order; strings, integers, reals and bools
// become their values.
using System.Collections;
using System.Collections.Specialized;
using Claunia.PropertyList;

public static class PListManager
{
    public static bool ParsePListFile(string path, ref Hashtable result)
    {
        try
        {
            result = (Hashtable)ToValue(PropertyListParser.Parse(path));
            return true;
        }
        catch (System.Exception)
        {
            return false;
        }
    }

    static object ToValue(NSObject value)
    {
        switch (value)
        {
            case NSDictionary dict:
                var table = new OrderedHashtable();
                foreach (var entry in dict) table.Add(entry.Key, ToValue(entry.Value));
                return table;
            case NSNumber number when number.GetNSNumberType() == NSNumber.INTEGER: return (int)number.ToLong();
            case NSNumber number when number.GetNSNumberType() == NSNumber.REAL: return number.ToDouble();
            case NSNumber number: return number.ToBool();
            default: return value.ToString();
        }
    }

    /// <summary>A Hashtable that enumerates its entries in the order they were added.</summary>
    class OrderedHashtable : Hashtable
    {
        readonly OrderedDictionary order = new OrderedDictionary();
        public override void Add(object key, object value) { base.Add(key, value); order.Add(key, value); }
        public override IDictionaryEnumerator GetEnumerator() => order.GetEnumerator();
        public override ICollection Keys => order.Keys;
    }
}
