/*
 * Builds compact JSON in a StringBuilder that ToString reads out. A stack holds one flag per open
 * object telling whether its next member is the first, which is how BeforeValue decides on a
 * comma; afterName marks that a property name was just written, so the value after it gets no
 * comma. Callers must keep the order name, value, name, value and match each object start with an
 * end.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace MIVEFEN.LitJson
{
    /// <summary>
    /// Writes compact JSON text: objects, property names and plain values.
    /// </summary>
    public class JsonWriter
    {
        private readonly StringBuilder text = new StringBuilder();
        private readonly Stack<bool> firstInObject = new Stack<bool>();
        private bool afterName;

        private void BeforeValue()
        {
            // The value right after its name only clears the flag, since any comma was written
            // before the name.
            if (afterName)
            {
                afterName = false;
                return;
            }
            if (firstInObject.Count > 0)
            {
                // Example: in {"a":1,"b":2}, name a pops true and pushes false, so name b pops
                // false and appends the comma first.
                if (!firstInObject.Pop())
                    text.Append(',');
                firstInObject.Push(false);
            }
        }

        public void WriteObjectStart()
        {
            BeforeValue();
            text.Append('{');
            firstInObject.Push(true);
        }

        public void WriteObjectEnd()
        {
            // A WriteObjectEnd with no open object throws, as popping an empty Stack does.
            firstInObject.Pop();
            text.Append('}');
        }

        public void WritePropertyName(string name)
        {
            BeforeValue();
            WriteString(name);
            text.Append(':');
            afterName = true;
        }

        public void Write(string value)
        {
            BeforeValue();
            if (value == null)
                text.Append("null");
            else
                WriteString(value);
        }

        public void Write(bool value)
        {
            BeforeValue();
            text.Append(value ? "true" : "false");
        }

        public void Write(long value)
        {
            BeforeValue();
            text.Append(value.ToString(CultureInfo.InvariantCulture));
        }

        /// <summary>A whole number still shows as a real: 1 is written 1.0.</summary>
        public void Write(double value)
        {
            BeforeValue();
            // R gives a string that parses back to the same double; one with a dot or an exponent,
            // such as 1E+20, is left as it is.
            string number = value.ToString("R", CultureInfo.InvariantCulture);
            text.Append(number);
            if (number.IndexOf('.') < 0 && number.IndexOf('E') < 0)
                text.Append(".0");
        }

        private void WriteString(string value)
        {
            text.Append('"');
            foreach (char c in value)
            {
                if (c == '"' || c == '\\')
                    text.Append('\\').Append(c);
                else if (c < ' ')
                    text.Append("\\u").Append(((int)c).ToString("x4"));
                else
                    text.Append(c);
            }
            text.Append('"');
        }

        public override string ToString()
        {
            return text.ToString();
        }
    }
}
