/*
 * Groups location settings for XML serialization: an array of web service entries plus four path
 * strings, each a get/set property over a private field.
 */
using System;
using System.Xml.Serialization;

namespace Misafen.Configuration
{
     [Serializable]
	public class Paths
	{
       
		public Paths()
		{
		}

         /// <summary>
         /// XmlElement makes XmlSerializer write each array item as its own repeated WebService
         /// element, with no wrapping array element.
         /// </summary>
         [XmlElement("WebService")]
         public string[] WebServices { get => webServices; set => webServices = value; }
         public string DBPath { get => dBPath; set => dBPath = value; }
         public string InFile1 { get => inFile1; set => inFile1 = value; }
         public string OutFile1 { get => outFile1; set => outFile1 = value; }
         public string InitialPath { get => initialPath; set => initialPath = value; }

         /// <summary>
         /// Unlike the strings, which start empty, the array starts null until set.
         /// </summary>
         private string[] webServices;
    

         private string initialPath="";
         private string dBPath ="";
         private string inFile1 ="";
         private string outFile1="";
      
	}
}
