/*
 * Serializable settings root combining a Paths and an Aplikacija instance, both created at
 * construction so neither starts null.
 */
using System;

namespace Misafen.Configuration
{
    [Serializable]
    public class Postavke
    {
 
        public Postavke()
       {
       }

        public Paths Paths { get => paths; set => paths = value; }
        Paths paths = new Paths();
        public Aplikacija Aplikacija { get => aplikacija; set => aplikacija = value; }
        Aplikacija aplikacija = new Aplikacija();
     
    }
}
