// Stand-in for the Parse SDK and the game's Parse server, which are not on this machine: not the SDK.
// Rows live in this process's memory, shared by every ParseObject and query; only the members the scripts call.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace Parse
{
    public class ParseObject
    {
        // The server's rows: class name -> object id -> row. Every access holds this lock.
        internal static readonly Dictionary<string, Dictionary<string, ParseObject>> Rows = new Dictionary<string, Dictionary<string, ParseObject>>();
        private const string IdChars = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";

        private readonly Dictionary<string, object> fields = new Dictionary<string, object>();

        public ParseObject(string className)
        {
            ClassName = className;
        }

        public string ClassName { get; private set; }

        public string ObjectId { get; private set; }

        public object this[string key]
        {
            get { lock (Rows) { return fields[key]; } }
            set { lock (Rows) { fields[key] = value; } }
        }

        /// <summary>
        /// Get&lt;T&gt; only unboxes or casts the stored value here, so the type must match
        /// exactly; the Parse SDK converts, for example turning a stored long into an int.
        /// </summary>
        public T Get<T>(string key)
        {
            return (T)this[key];
        }

        public bool TryGetValue<T>(string key, out T result)
        {
            lock (Rows)
            {
                bool found = fields.TryGetValue(key, out object value) && value is T;
                result = found ? (T)value : default(T);
                return found;
            }
        }

        public static ParseObject CreateWithoutData(string className, string objectId)
        {
            return new ParseObject(className) { ObjectId = objectId };
        }

        public static ParseQuery<ParseObject> GetQuery(string className)
        {
            return new ParseQuery<ParseObject>(className);
        }

        // Stores the fields under the class and id, merged into the row there; a ParseObject is stored as a pointer.
        public Task SaveAsync()
        {
            // The returned task is already complete, so the row is stored before SaveAsync
            // returns; the SDK's task completes only after the server answers.
            lock (Rows)
            {
                if (ObjectId == null)
                {
                    ObjectId = new string(Enumerable.Range(0, 10).Select(i => IdChars[Random.Shared.Next(IdChars.Length)]).ToArray());
                }
                if (!Rows.TryGetValue(ClassName, out Dictionary<string, ParseObject> table))
                {
                    Rows[ClassName] = table = new Dictionary<string, ParseObject>();
                }
                if (!table.TryGetValue(ObjectId, out ParseObject row))
                {
                    table[ObjectId] = row = CreateWithoutData(ClassName, ObjectId);
                }
                foreach (KeyValuePair<string, object> field in fields)
                {
                    row.fields[field.Key] = field.Value is ParseObject pointed ? CreateWithoutData(pointed.ClassName, pointed.ObjectId) : field.Value;
                }
            }
            return Task.CompletedTask;
        }

        internal static IEnumerable<ParseObject> Table(string className)
        {
            return Rows.TryGetValue(className, out Dictionary<string, ParseObject> table) ? table.Values : Enumerable.Empty<ParseObject>();
        }

        internal static ParseObject Find(string className, string objectId)
        {
            return Rows.TryGetValue(className, out Dictionary<string, ParseObject> table) && table.TryGetValue(objectId, out ParseObject row) ? row : null;
        }

        // A copy of a stored row; the pointers under the included keys come with the pointed-to row's fields.
        internal ParseObject Copy(ICollection<string> include)
        {
            ParseObject copy = CreateWithoutData(ClassName, ObjectId);
            foreach (KeyValuePair<string, object> field in fields)
            {
                object value = field.Value;
                if (value is ParseObject pointer)
                {
                    ParseObject pointed = include.Contains(field.Key) ? Find(pointer.ClassName, pointer.ObjectId) : null;
                    value = (pointed ?? pointer).Copy(Array.Empty<string>());
                }
                copy.fields[field.Key] = value;
            }
            return copy;
        }
    }

    public class ParseQuery<T> where T : ParseObject
    {
        private readonly string className;
        private readonly Dictionary<string, object> equalTo = new Dictionary<string, object>();
        private readonly List<KeyValuePair<string, bool>> orders = new List<KeyValuePair<string, bool>>();
        private readonly List<string> include = new List<string>();
        private int limit = 100;

        internal ParseQuery(string className)
        {
            this.className = className;
        }

        /// <summary>
        /// Values are matched with Equals, which compares ParseObject references, so a ParseObject
        /// value matches no stored pointer here; Parse matches pointers by class and id.
        /// </summary>
        public ParseQuery<T> WhereEqualTo(string key, object value)
        {
            equalTo[key] = value;
            return this;
        }

        public ParseQuery<T> OrderBy(string key)
        {
            orders.Clear();
            return ThenBy(key);
        }

        public ParseQuery<T> OrderByDescending(string key)
        {
            orders.Clear();
            orders.Add(new KeyValuePair<string, bool>(key, true));
            return this;
        }

        public ParseQuery<T> ThenBy(string key)
        {
            orders.Add(new KeyValuePair<string, bool>(key, false));
            return this;
        }

        public ParseQuery<T> Limit(int count)
        {
            limit = count;
            return this;
        }

        public ParseQuery<T> Include(string key)
        {
            include.Add(key);
            return this;
        }

        public Task<IEnumerable<T>> FindAsync()
        {
            lock (ParseObject.Rows)
            {
                List<ParseObject> found = ParseObject.Table(className)
                    .Where(row => equalTo.All(e => row.TryGetValue(e.Key, out object value) && Equals(value, e.Value)))
                    .ToList();
                found.Sort(Compare);
                return Task.FromResult<IEnumerable<T>>(found.Take(limit).Select(row => (T)row.Copy(include)).ToList());
            }
        }

        public Task<T> GetAsync(string objectId)
        {
            lock (ParseObject.Rows)
            {
                ParseObject row = ParseObject.Find(className, objectId);
                if (row == null)
                {
                    // A missing id fails with KeyNotFoundException here; the Parse SDK fails with
                    // a ParseException.
                    return Task.FromException<T>(new KeyNotFoundException("No " + className + " object " + objectId + "."));
                }
                return Task.FromResult((T)row.Copy(include));
            }
        }

        private int Compare(ParseObject x, ParseObject y)
        {
            foreach (KeyValuePair<string, bool> order in orders)
            {
                x.TryGetValue(order.Key, out object xValue);
                y.TryGetValue(order.Key, out object yValue);
                int result = Comparer.Default.Compare(xValue, yValue);
                if (result != 0) { return order.Value ? -result : result; }
            }
            return 0;
        }
    }
}
