// Stand-in for the native conferencing library ("TeamWork"): the state of a macro (one recorded
// operation that keeps every attendee's view in step) and of a macros manager (the send and receive
// queues of one user). Macros are plain data: a kind, an operation, a description, a parameters text,
// named texts and named numeric fields; what is set is read back and travels with every copy.
using System;
using System.Collections.Generic;
using System.Web.Script.Serialization;

namespace TeamWork
{
    internal sealed unsafe class MacroState : INativeState
    {
        internal MacroType Type;
        internal readonly NativeText Operation = new NativeText();
        internal readonly NativeText Description = new NativeText();
        internal readonly NativeText Parameters = new NativeText();
        internal readonly Dictionary<string, NativeText> Texts = new Dictionary<string, NativeText>();
        internal readonly Dictionary<string, object> Fields = new Dictionary<string, object>();
        /// <summary>The macro this one was copied from when it was recorded, or null.</summary>
        internal IntPtr Source;
        /// <summary>Name of the member who recorded it.</summary>
        internal string Sender = "";

        internal MacroState(MacroType type)
        {
            Type = type;
        }

        internal MacroState(MacroType type, string operation) : this(type)
        {
            Operation.Set(operation);
        }

        internal static MacroState Of(void* p)
        {
            return NativeHeap.Get<MacroState>(p);
        }

        /// <summary>A new macro block holding this state.</summary>
        internal CMacro* Allocate()
        {
            return (CMacro*)NativeHeap.Allocate(64, this);
        }

        /// <summary>A new macro block holding a copy of this state.</summary>
        internal CMacro* AllocateCopy()
        {
            MacroState copy = new MacroState(Type);
            copy.CopyFrom(this);
            return copy.Allocate();
        }

        internal void CopyFrom(MacroState other)
        {
            Type = other.Type;
            Operation.Set(other.Operation.Value);
            Description.Set(other.Description.Value);
            Parameters.Set(other.Parameters.Value);
            FreeTexts();
            foreach (KeyValuePair<string, NativeText> text in other.Texts)
            {
                Texts[text.Key] = new NativeText(text.Value.Value);
            }
            Fields.Clear();
            foreach (KeyValuePair<string, object> field in other.Fields)
            {
                Fields[field.Key] = field.Value;
            }
            Source = other.Source;
            Sender = other.Sender;
        }

        /// <summary>Empties the macro's content; its kind stays.</summary>
        internal void Clear()
        {
            Operation.Set("");
            Description.Set("");
            Parameters.Set("");
            FreeTexts();
            Fields.Clear();
        }

        internal NativeText Text(string name)
        {
            NativeText text;
            if (!Texts.TryGetValue(name, out text))
            {
                text = new NativeText();
                Texts[name] = text;
            }
            return text;
        }

        internal bool Has(string name)
        {
            return Fields.ContainsKey(name);
        }

        internal bool Flag(string name)
        {
            object value;
            return Fields.TryGetValue(name, out value) && (bool)value;
        }

        internal int Integer(string name)
        {
            object value;
            return Fields.TryGetValue(name, out value) ? (int)value : 0;
        }

        internal float Real(string name)
        {
            object value;
            return Fields.TryGetValue(name, out value) ? (float)value : 0f;
        }

        /// <summary>Writes the parameters text from the named fields and texts, as a JSON object.</summary>
        internal void WriteParameters()
        {
            Dictionary<string, object> values = new Dictionary<string, object>();
            foreach (KeyValuePair<string, object> field in Fields)
            {
                values[field.Key] = field.Value;
            }
            foreach (KeyValuePair<string, NativeText> text in Texts)
            {
                values[text.Key] = text.Value.Value;
            }
            Parameters.Set(new JavaScriptSerializer().Serialize(values));
        }

        /// <summary>The text under key in the parameters text (a JSON object); empty when absent or not JSON.</summary>
        internal string ParameterText(string key)
        {
            try
            {
                Dictionary<string, object> values = new JavaScriptSerializer().DeserializeObject(Parameters.Value) as Dictionary<string, object>;
                object value;
                if (values != null && values.TryGetValue(key, out value) && value != null)
                {
                    return Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture);
                }
            }
            catch (ArgumentException)
            {
            }
            catch (InvalidOperationException)
            {
            }
            return "";
        }

        private void FreeTexts()
        {
            foreach (NativeText text in Texts.Values)
            {
                text.Free();
            }
            Texts.Clear();
        }

        public void ReleaseNative()
        {
            Operation.Free();
            Description.Free();
            Parameters.Free();
            FreeTexts();
        }
    }

    /// <summary>The send and receive queues of one user; each queued macro is a copy the manager owns.</summary>
    internal sealed unsafe class MacrosManagerState : INativeState
    {
        internal readonly List<IntPtr> Send = new List<IntPtr>();
        internal readonly List<IntPtr> Receive = new List<IntPtr>();
        internal bool Enabled;
        internal bool Visible = true;
        internal bool Dirty;
        internal ApiState Api;

        internal static MacrosManagerState Of(void* p)
        {
            return NativeHeap.Get<MacrosManagerState>(p);
        }

        internal static void Free(List<IntPtr> macros)
        {
            foreach (IntPtr macro in macros)
            {
                NativeHeap.Release((void*)macro);
            }
            macros.Clear();
        }

        public void ReleaseNative()
        {
            lock (Library.Sync)
            {
                Free(Send);
                Free(Receive);
            }
        }
    }
}
