/*
 * Gives entities a concrete int ID, marked as the LiteDB document key.
 */
using LiteDB;
using Echo.Contracts;

namespace Echo.Entities
{
	public abstract class EntityBase : EntityAbstract
	{
		protected EntityBase() : base()
		{
			
		}

		[BsonId]
		public override int ID { get; set; }
	}
}
