/*
 * Base entity that stamps each new instance with the local time, which cache checks later compare;
 * subclasses supply the ID.
 */
using System;
using Echo.Contracts;

namespace Echo.Entities
{
	public abstract class EntityAbstract : IEntityContract
	{
		protected EntityAbstract()
		{
			Timestamp = DateTime.Now;
		}

		public abstract int ID { get; set; }

		public DateTime Timestamp { get; set; }
	}
}
