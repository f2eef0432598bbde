/*
 * Carries five settable strings naming data stores, a VADS oid and a set type; the constructor
 * sets nothing.
 */
using System;

namespace UniversalMapper_05
{
	public class SourceData
	{
		public String Unmappedvaluedb {get;set;}
		
		public String Standarddb {get;set;}
		
		public String Vadsdb {get;set;}
		    
        public String Vadsoid { get; set; }

        public String GlblSetType { get; set; }  
		
		public SourceData()
		{
					 
			
		}
		
		
	}
}
