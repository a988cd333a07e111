/*
 * Holds one serializable string setting behind the REGC property, empty until it is set.
 */
using System;

namespace Misafen.Configuration
{
    [Serializable()]
    public class Reg
    {
        private string regC = "";

        public Reg()
        {
            
        }

        public string REGC
        {
            get { return regC; }
            set { regC = value; }
        }
    }
}
