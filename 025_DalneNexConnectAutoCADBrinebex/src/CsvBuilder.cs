/*
 * Builds semicolon-separated text. Each Column call appends a value followed by ';', and NextRow
 * replaces that trailing ';' with a line break, so at least one Column call must come before every
 * NextRow call.
 */
using System;
using System.Text;

namespace DalneNex.Connect.AutoCAD.Brinebex
{
    public class CsvBuilder
    {
        private readonly StringBuilder stringBuilder;

        public CsvBuilder()
        {
            this.stringBuilder = new StringBuilder();
        }

        public string Result => this.stringBuilder.ToString();

        public void Column(string value)
        {
            this.stringBuilder.Append($"{value};");
        }

        public void NextRow()
        {
            // Removes the last character, which is a ';' character.
            this.stringBuilder.Remove(this.stringBuilder.Length - 1, 1);
            this.stringBuilder.Append(Environment.NewLine);
        }
    }
}
