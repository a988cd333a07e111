/*
 * Carries one named value as plain strings (name, type and value) plus an int length. These are
 * set through the four-argument constructor or the read-write properties, with no check on any of
 * them. A parameterless instance holds empty strings and a length of 0.
 */
using System;

namespace Misafen.Data
{
    public class Parameter
    {
        private string parameterName = "";
        private string parameterType = "";
        private string parameterValue = "";
        /// <summary>
        /// This field has no initializer, so it stays 0 until it is set.
        /// </summary>
        private int length;

        /// <summary>
        /// Klasa Parameter zna nam koristiti za prosledjivanje parametara klasi DataBase i ExecuteScalar
        /// </summary>
        /// <param name="parameterName">Ime parametra</param>
        /// <param name="parameterType">Tip parametra</param>
        /// <param name="length">Duzina</param>
        /// <param name="parameterValue">Sadrzaj</param>
        public Parameter() { }
        /// <summary>
        /// Copies the four arguments as given. A null argument replaces the empty-string default
        /// with null.
        /// </summary>
        public Parameter(String parameterName, String parameterType, int length, String parameterValue)
        {
            this.parameterName = parameterName;
            this.parameterType = parameterType;
            this.length = length;
            this.parameterValue = parameterValue;
        }

        public string Name
        {
            get { return parameterName; }
            set { parameterName = value; }
        }

        public string ParameterType
        {
            get { return parameterType; }
            set { parameterType = value; }
        }
        public int Length
        {
            get { return length; }
            set { length = value; }
        }

        public string Value
        {
            get { return parameterValue; }
            set { parameterValue = value; }
        }
    }
}
