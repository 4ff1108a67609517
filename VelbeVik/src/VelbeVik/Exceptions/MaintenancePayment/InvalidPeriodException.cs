/*
 * Exception type with only a parameterless constructor, so thrown instances carry no custom
 * message or inner exception.
 */
using System;

namespace VelbeVik.Exceptions.MaintenancePayment
{
    [Serializable]
	public class InvalidPeriodException : VelbeVikException
    {
		public InvalidPeriodException() : base() 
		{ 
			
		}
    }
}
